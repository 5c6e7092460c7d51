/*
 * Plays looping menu music on an AudioSource that it adds to its own object in Awake. Start
 * applies the saved volume and enabled flag, then follows later changes through
 * GameOptionsSingleton events until RemoveEventHandlers unsubscribes.
 */
using UnityEngine;

public class MainMenuSoundManager : MonoBehaviour {
	
	AudioSource backgroundMusicAudioSource;
	public AudioClip normalBackgroundAudioClip;
	
	void Awake () {
		backgroundMusicAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		backgroundMusicAudioSource.playOnAwake = false;
		backgroundMusicAudioSource.loop = true;
		// The clip is copied from the field in Awake, so it must be assigned before then; later
		// changes to the field don't reach the source.
		backgroundMusicAudioSource.clip = normalBackgroundAudioClip;
		backgroundMusicAudioSource.volume = 1f;
	}
	
	public void RemoveEventHandlers()
	{
		GameOptionsSingleton.Instance.MusicEnabledChanged -= OnMusicEnabledChanged;
		GameOptionsSingleton.Instance.MusicVolumeChanged -= OnMusicVolumeChanged;
	}
	
	void OnMusicVolumeChanged(float volume)
	{
		backgroundMusicAudioSource.volume = volume;
	}
	
	void OnMusicEnabledChanged(bool enabled)
	{
		if(enabled)
			backgroundMusicAudioSource.Play();
		else
			backgroundMusicAudioSource.Pause();
	}
	
	void Start ()
	{
		GameOptionsSingleton.Instance.MusicEnabledChanged += OnMusicEnabledChanged;
		GameOptionsSingleton.Instance.MusicVolumeChanged += OnMusicVolumeChanged;
		backgroundMusicAudioSource.volume = GameOptionsSingleton.Instance.MusicVolume;
		if(GameOptionsSingleton.Instance.MusicEnabled)
			backgroundMusicAudioSource.Play();
	}

}
