/*
 * Plays the shot put player's, the shot's and the crowd's sounds, driven by game-state and
 * player-state events and by calls to UpdateCurvesounds. Three audio sources are added at wake:
 * one for player sounds, a separate one for the release and foul grunts, and one for crowd
 * reactions, which are faded through the base's coroutine. A counter and flags let each timed
 * sound play once per attempt, and they are reset when the game state becomes InGame. Male or
 * female grunts are picked from the game mode's character.
 */
using UnityEngine;

public class ShotputSoundManager : SoundManagerBase, ShotputEvent.IShotputSoundManager
{
	//Components and Interfaces
	private Common.InGameInterfaces.IGameManager gameManager;
	private ShotputEvent.IShotputPlayerManager playerManager;
	
	//AudioSources	
	private AudioSource playerSoundsAudioSource;
	private AudioSource playerSoundsAudioSource_grunt;
	private AudioSource crowdAudioSource;
	
	//AudioClips - Footsteps
	public AudioClip footstep1;
	public AudioClip footstep2;
	
	//AudioClips - Various in-game sounds
	public AudioClip shotputThrowAudioClip;
	public AudioClip shotputLandingAudioClip;
	
	//AudioClips - Male grunts
	public AudioClip maleGruntSpinAudioClip;
	public AudioClip maleGruntReleaseAudioClip;
	public AudioClip maleGruntSuccessAudioClip;
	public AudioClip maleGruntFoulAudioClip;
	
	//AudioClips - Female grunts
	public AudioClip femaleGruntSpinAudioClip;
	public AudioClip femaleGruntReleaseAudioClip;
	public AudioClip femaleGruntSuccessAudioClip;
	public AudioClip femaleGruntFoulAudioClip;
	
	//AudioClips - SpinFingerClick
	public AudioClip SpinFingerClickAudioClip;
	
	//AudioClips - Reactions
	public AudioClip cheerAudioClip;
	public AudioClip jeerAudioClip;
	
	//Other variables
	private int spinningSoundsPlayed;
	private bool throwingSoundPlayed;
	private bool failedThrowSoundPlayed;
	private bool landingSoundPlayed;
	
	private void Awake ()
	{		
		//Set up components and interfaces
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		playerManager = ShotputEvent.SingletonManager.GetPlayerManager();
		//Set up audio contructs
		playerSoundsAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource.playOnAwake = false;
		playerSoundsAudioSource_grunt = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource_grunt.playOnAwake = false;
		crowdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		crowdAudioSource.playOnAwake = false;
		
		base.Awake();
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		// Only these two sources join the base's audioSourceList; the grunt source stays out of
		// it.
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(crowdAudioSource);
	}
	
	/// <summary>
	/// This hides the base handler with new. The subscription in Awake binds this version, which
	/// resets the attempt's sound state and then forwards to the base.
	/// </summary>
	protected new void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		if (gameState == Common.InGame.GameState.InGame)
		{
			// Without this reset the next attempt would stay silent, as every updater would find
			// its sound already played.
			spinningSoundsPlayed = 0;
			throwingSoundPlayed = false;
			failedThrowSoundPlayed = false;
			landingSoundPlayed = false;
		}
		
		base.OnGameStateChanged(gameState);
	}
	
	public void PlayShotputLandedSound()
	{
		playerSoundsAudioSource.PlayOneShot(shotputLandingAudioClip);
	}
	
	public void PlaySpinFingerClick()
	{
		playerSoundsAudioSource.PlayOneShot(SpinFingerClickAudioClip);
	}
	
	/// <summary>
	/// timePoint is used only while Spinning. The other three states go to once-only updaters, and
	/// any other state plays nothing.
	/// </summary>
	public void UpdateCurvesounds(float timePoint, ShotputEvent.PlayerStateEnum playerState)
	{
		if (playerState == ShotputEvent.PlayerStateEnum.Spinning)
			{ UpdateSpinningSounds(timePoint); }
		if (playerState == ShotputEvent.PlayerStateEnum.Throwing)
			{ UpdateThrowingSounds(); }
		if (playerState == ShotputEvent.PlayerStateEnum.ThrowFailure)
			{ UpdateFailedThrowSound(); }
		if (playerState == ShotputEvent.PlayerStateEnum.AfterLand)
			{ UpdateLandingSound(); }
	}
	
	/// <summary>
	/// A step counter keeps the grunt and the two footsteps in order, at the starts of the third
	/// spin phase, the pre-throw and the release window; each frame advances it by at most one step.
	/// </summary>
	private void UpdateSpinningSounds(float timePoint)
	{
		//Spinning grunt
		if ((spinningSoundsPlayed == 0) && (timePoint > 0.635f))
		{
			// The chain is else-if, so a jump from 0.5 to 0.95 in one frame plays only the grunt;
			// footstep1 and footstep2 follow on the next two frames.
			spinningSoundsPlayed++;
			if (GameModeSingleton.Instance.IsCharacterMale())
			{ playerSoundsAudioSource.PlayOneShot(maleGruntSpinAudioClip); }
			else
			{ playerSoundsAudioSource.PlayOneShot(femaleGruntSpinAudioClip); }
		} else if ((spinningSoundsPlayed == 1) && (timePoint > 0.8f))
		{
			spinningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		} else if ((spinningSoundsPlayed == 2) && (timePoint > 0.9f))
		{
			spinningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
	}
	
	private void UpdateThrowingSounds()
	{
		// The Throwing state lasts many frames, and this flag keeps the throw clip and release
		// grunt to one play per attempt.
		if (throwingSoundPlayed == false)
		{
			throwingSoundPlayed = true;
			playerSoundsAudioSource.PlayOneShot(shotputThrowAudioClip);
			
			if (GameModeSingleton.Instance.IsCharacterMale())
			{ playerSoundsAudioSource_grunt.PlayOneShot(maleGruntReleaseAudioClip); }
			else
			{ playerSoundsAudioSource_grunt.PlayOneShot(femaleGruntReleaseAudioClip); }
		}
	}
	
	private void UpdateFailedThrowSound()
	{
		if (failedThrowSoundPlayed == false)
		{
			// Only the foul grunt plays here; the jeer comes from OnPlayerStateChanged.
			failedThrowSoundPlayed = true;
			if (GameModeSingleton.Instance.IsCharacterMale())
			{ playerSoundsAudioSource_grunt.PlayOneShot(maleGruntFoulAudioClip); }
			else
			{ playerSoundsAudioSource_grunt.PlayOneShot(femaleGruntFoulAudioClip); }
		}
	}
	
	private void UpdateLandingSound()
	{
		if (landingSoundPlayed == false)
		{
			landingSoundPlayed = true;
			PlayShotputLandedSound();
		}
	}
	
	/// <summary>
	/// It runs once per state change rather than every frame, so no played flag is kept.
	/// ThrowFailure reaches both this jeer and the foul grunt in UpdateFailedThrowSound.
	/// </summary>
	public void OnPlayerStateChanged(ShotputEvent.PlayerStateEnum playerState)
	{
		switch (playerState)
		{
			case ShotputEvent.PlayerStateEnum.ThrowSuccess:
				if (GameModeSingleton.Instance.IsCharacterMale())
				{ playerSoundsAudioSource.PlayOneShot(maleGruntSuccessAudioClip); }
				else
				{ playerSoundsAudioSource.PlayOneShot(femaleGruntSuccessAudioClip); }
				
				// The cheer goes on the crowd source, with 2.0f passed to the base's
				// FadeInFadeOutSound.
				StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2.0f));
				break;
			case ShotputEvent.PlayerStateEnum.ThrowFailure:
				StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2.0f));
				break;
			default:
				break;
		}
	}
}
