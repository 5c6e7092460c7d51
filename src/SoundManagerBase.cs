/*
 * Manages background music and a click sound on AudioSources that Awake adds to this object.
 * Volumes come from GameOptionsSingleton, and the sound and music toggles are followed from Start
 * until OnDestroy. On pause, every playing source in audioSourceList is paused, and exactly those
 * resume on unpause. Game state changes cross-fade the background source between the epic and
 * normal clips through one restartable coroutine. FadeInFadeOutSound is a coroutine helper for
 * subclasses that fades a sound in, holds it, then fades it out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.InGameInterfaces;
using Common.InGame;

public class SoundManagerBase : ManagerBase, ISoundManager
{
	protected AudioSource 		backgroundMusicAudioSource;
	public AudioClip 		epicBackgroundAudioClip;
	public AudioClip 		normalBackgroundAudioClip;
	private AudioClip		backgroundSoundToFadeTo; 

	/// <summary>
	/// Sources in this list get the sound volume in Start and on sound toggles and are paused with
	/// the game; it is protected, so subclasses can add their own.
	/// </summary>
	protected List<AudioSource> audioSourceList = new List<AudioSource>();



    private AudioSource     okClickAudioSource;
    public AudioClip        okClickAudioClip;

	/// <summary>
	/// Remembers which sources were playing at pause time, so unpausing doesn't start sources that
	/// were already stopped.
	/// </summary>
	private List<AudioSource>pausedList = new List<AudioSource>();

    protected SoundManagerBase()
    {
    }

    public void PlayClickSound()
    {
        if (GameOptionsSingleton.Instance.SoundEnabled)
        {
            okClickAudioSource.PlayOneShot(okClickAudioClip, GameOptionsSingleton.Instance.SoundVolume);
        }
            
    }

    protected float SoundVolume
    {
        get
        {
            // Reports 0 when sound is disabled, so a toggle silences sources through their volume
            // rather than stopping them.
            if (GameOptionsSingleton.Instance.SoundEnabled)
                return GameOptionsSingleton.Instance.SoundVolume;
            else return 0.0f;
        }
    }

    protected float MusicVolume
    {
        get
        {
            if (GameOptionsSingleton.Instance.MusicEnabled)
                return GameOptionsSingleton.Instance.MusicVolume;
            else return 0.0f;
        }
    }

    protected void Awake()
    {
        backgroundMusicAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        backgroundMusicAudioSource.playOnAwake = false;
        backgroundMusicAudioSource.loop = true;

        okClickAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        okClickAudioSource.playOnAwake = false;
        okClickAudioSource.loop = false;

        audioSourceList.Add(backgroundMusicAudioSource);
        audioSourceList.Add(okClickAudioSource);

        PausedStateChanged += OnPausedStateChanged;
    }

	private void OnPausedStateChanged(bool paused)
	{
		if (paused)
		{
			foreach(AudioSource s in audioSourceList)
			{
				if (s.isPlaying)
				{
					s.Pause();
					pausedList.Add(s);
				}
			}
		}
		else
		{
			foreach(AudioSource s in pausedList)
			{
				s.Play();
			}
			pausedList.Clear();
		}
	}

    protected void Start()
    {
        foreach(AudioSource s in audioSourceList)
        {
            s.volume = SoundVolume;
        }
        // The loop above also gives the music source the sound volume, so this line must come
        // after it to set the music volume.
        backgroundMusicAudioSource.volume = MusicVolume;
        GameOptionsSingleton.Instance.MusicEnabledChanged += OnMusicEnabledChanged;
        GameOptionsSingleton.Instance.SoundEnabledChanged += OnSoundEnabledChanged;
    }

    protected void OnDestroy()
    {
        GameOptionsSingleton.Instance.MusicEnabledChanged -= OnMusicEnabledChanged;
        GameOptionsSingleton.Instance.SoundEnabledChanged -= OnSoundEnabledChanged;
    }

    private void OnLevelLoaded()
    {
    }

    private void OnSoundEnabledChanged(bool enabled)
    {
        foreach (AudioSource s in audioSourceList)
        {
            s.volume = SoundVolume;
        }
        // Same order as Start: after the loop sets the music source to the sound volume,
        // MusicVolume is applied to it again.
        backgroundMusicAudioSource.volume = MusicVolume;
    }

    private void OnMusicEnabledChanged(bool enabled)
    {
        backgroundMusicAudioSource.volume = MusicVolume;
    }

    protected void OnGameStateChanged(GameState gameState)
    {


		if (gameState == GameState.PreGame)
		{
			// Stopping by name before starting keeps one fade running; the coroutine reads
			// backgroundSoundToFadeTo once when it begins.
			StopCoroutine("FadeBackgroundToAudioClip");
			backgroundSoundToFadeTo = epicBackgroundAudioClip;
			StartCoroutine("FadeBackgroundToAudioClip");
		}
		else if (gameState == GameState.Selection && 
		         backgroundMusicAudioSource.clip != normalBackgroundAudioClip)
		{
			
			// Selection switches only when the normal clip isn't already loaded, while PreGame
			// restarts the fade even if the epic clip is playing.
			StopCoroutine("FadeBackgroundToAudioClip");
			backgroundSoundToFadeTo = normalBackgroundAudioClip;
			StartCoroutine("FadeBackgroundToAudioClip");
		}
    }

	private IEnumerator FadeBackgroundToAudioClip()
	{
		AudioClip clip = backgroundSoundToFadeTo;
		// Fades down at 1.5 volume per second, so a fade from 1.0 takes about two thirds of a
		// second; then the clip is swapped and fades back up.
		while (backgroundMusicAudioSource.volume > 0)
		{
			backgroundMusicAudioSource.volume -= (1.5f * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		backgroundMusicAudioSource.Stop();
		backgroundMusicAudioSource.clip = clip;
		backgroundMusicAudioSource.Play();
		// If MusicVolume is 0 this loop is skipped and the new clip plays silently.
		while (backgroundMusicAudioSource.volume < MusicVolume)
		{
			backgroundMusicAudioSource.volume += (1.5f * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}

    protected IEnumerator FadeInFadeOutSound(AudioSource audioSource, AudioClip clip, float middleTimeLength)
    {
        audioSource.volume = 0;
        audioSource.clip = clip;
        audioSource.Play();
        // Fades in at 1 per second up to SoundVolume, holds for middleTimeLength seconds, then
        // fades out at 0.5 per second. With SoundVolume 1, that is 1 second in and 2 seconds out.
        while (audioSource.volume < SoundVolume)
        {
            audioSource.volume += (1.0f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(middleTimeLength);
        while (audioSource.volume > 0)
        {
            audioSource.volume -= (0.5f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }


}
