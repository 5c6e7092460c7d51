/*
 * Plays the discus event's player, throw and crowd sounds. Awake creates four AudioSources on this
 * object and subscribes to game and player state events, and entering InGame resets the spin
 * counter and once-only flags. Calls to UpdateCurvesounds pass a time point and player state,
 * which are routed to per-state methods that each fire at most once per game. ThrowSuccess and
 * ThrowFailure events instead play a result grunt and a crowd clip through the base fade
 * coroutine.
 */
using UnityEngine;

public class DiscusSoundManager : SoundManagerBase, DiscusEvent.IDiscusSoundManager
{
	//Components and Interfaces
	private Common.InGameInterfaces.IGameManager gameManager;
	private DiscusEvent.IDiscusPlayerManager playerManager;
	
	//AudioSources	
	private AudioSource playerSoundsAudioSource;
	private AudioSource playerSoundsAudioSource_secondary;
	private AudioSource playerSoundsAudioSource_grunt;
	private AudioSource crowdAudioSource;
	
	//AudioClips - Footsteps
	public AudioClip footstep1;
	public AudioClip footstep2;
	
	//AudioClips - Various in-game sounds
	public AudioClip discusThrowAudioClip;
	public AudioClip discusFlyingAudioClip;
	public AudioClip poleLandingAudioClip;
	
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
	public AudioClip landingAudioClip;
	public AudioClip cheerAudioClip;
	public AudioClip ooohAudioClip;
	public AudioClip jeerAudioClip;
	
	//Other variables
	private int spinningSoundsPlayed;
	private bool throwingSoundPlayed;
	private bool gruntDirectionPlayed;
	private bool failedThrowSoundPlayed;
	private bool landingSoundPlayed;
	
	private void Awake ()
	{		
		//Set up components and interfaces
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		playerManager = DiscusEvent.SingletonManager.GetPlayerManager();
		//Set up audio contructs
		playerSoundsAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource.playOnAwake = false;
		playerSoundsAudioSource_secondary = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource_secondary.playOnAwake = false;
		playerSoundsAudioSource_grunt = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource_grunt.playOnAwake = false;
		crowdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		crowdAudioSource.playOnAwake = false;
		
		base.Awake();
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		// Only the main player source and the crowd source go into the base audioSourceList; the
		// secondary and grunt sources stay out of it.
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(crowdAudioSource);
	}
	
	/// <summary>
	/// Hides the base handler with new, and the Awake subscription binds to this version. It resets
	/// per-game state on InGame, then forwards every state to the base handler.
	/// </summary>
	protected new void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch (gameState)
		{
			case Common.InGame.GameState.None:
			break;
			case Common.InGame.GameState.Countdown:
			break;
			case Common.InGame.GameState.InGame:
				// Clearing these lets the next attempt replay its spin, throw, foul and landing
				// sounds; otherwise each would sound once per object lifetime.
				spinningSoundsPlayed = 0;
				throwingSoundPlayed = false;
				gruntDirectionPlayed = false;
				failedThrowSoundPlayed = false;
				landingSoundPlayed = false;
			break;
			case Common.InGame.GameState.PostGame:
			break;
			default:
			break;
		}
		
		base.OnGameStateChanged(gameState);
	}
	
	public void PlayDiscusLandedSound()
	{	
	}
	
	public void PlaySpinFingerClick()
	{
	}
	
	/// <summary>
	/// All four checks test one value, so at most one update method runs per call, and other states
	/// do nothing.
	/// </summary>
	public void UpdateCurvesounds(float timePoint, DiscusEvent.PlayerStateEnum playerState)
	{
		if (playerState == DiscusEvent.PlayerStateEnum.Spinning)
			{ UpdateSpinningSounds(timePoint); }
		if (playerState == DiscusEvent.PlayerStateEnum.Throwing)
			{ UpdateThrowingSounds(); }
		if (playerState == DiscusEvent.PlayerStateEnum.ThrowFailure)
			{ UpdateFailedThrowSound(); }
		if (playerState == DiscusEvent.PlayerStateEnum.AfterLand)
			{ UpdateLandingSound(); }
	}
	
	/// <summary>
	/// The counter picks the next stage, and the else-if chain fires only that stage once timePoint
	/// passes its threshold: grunts above 0.33 and 0.51, then footsteps above 0.711, 0.75, 0.829
	/// and 0.901. At most one stage plays per call. If the first call already has 0.95, only the
	/// first grunt plays, and the rest follow one per later call. After stage 6 nothing more plays
	/// until InGame.
	/// </summary>
	private void UpdateSpinningSounds(float timePoint)
	{
		//Spinning grunt
		if ((spinningSoundsPlayed == 0) && (timePoint > 0.33))
		{
			spinningSoundsPlayed++;
			if (GameModeSingleton.Instance.IsCharacterMale())
			{ playerSoundsAudioSource.PlayOneShot(maleGruntSpinAudioClip); }
			else
			{ playerSoundsAudioSource.PlayOneShot(femaleGruntSpinAudioClip); }
		} else if ((spinningSoundsPlayed == 1) && (timePoint > 0.51))
		{
			spinningSoundsPlayed++;
			if (GameModeSingleton.Instance.IsCharacterMale())
			{ playerSoundsAudioSource.PlayOneShot(maleGruntSpinAudioClip); }
			else
			{ playerSoundsAudioSource.PlayOneShot(femaleGruntSpinAudioClip); }
		} else if ((spinningSoundsPlayed == 2) && (timePoint > 0.711f))
		{
			spinningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		} else if ((spinningSoundsPlayed == 3) && (timePoint > 0.75f))
		{
			spinningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		} else if ((spinningSoundsPlayed == 4) && (timePoint > 0.829f))
		{
			spinningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		} else if ((spinningSoundsPlayed == 5) && (timePoint > 0.901f))
		{
			spinningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
	}
	
	/// <summary>
	/// Starts three clips on three different sources. The flag limits this to the first Throwing
	/// call of each game.
	/// </summary>
	private void UpdateThrowingSounds()
	{
		if (throwingSoundPlayed == false)
		{
			throwingSoundPlayed = true;
			playerSoundsAudioSource.PlayOneShot(discusThrowAudioClip);
			playerSoundsAudioSource_secondary.PlayOneShot(discusFlyingAudioClip);
			
			if (GameModeSingleton.Instance.IsCharacterMale())
			{ playerSoundsAudioSource_grunt.PlayOneShot(maleGruntReleaseAudioClip); }
			else
			{ playerSoundsAudioSource_grunt.PlayOneShot(femaleGruntReleaseAudioClip); }
		}
	}
	
	/// <summary>
	/// This plays the foul grunt on the grunt source once per game. OnPlayerStateChanged separately
	/// plays one on the main source on every ThrowFailure event.
	/// </summary>
	private void UpdateFailedThrowSound()
	{
		if (failedThrowSoundPlayed == false)
		{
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
			playerSoundsAudioSource.PlayOneShot(poleLandingAudioClip);
		}
	}
	
	/// <summary>
	/// There is no once-only guard here, so each ThrowSuccess or ThrowFailure event plays its grunt
	/// and starts a new crowd coroutine.
	/// </summary>
	public void OnPlayerStateChanged(DiscusEvent.PlayerStateEnum playerState)
	{
		switch (playerState)
		{
			case DiscusEvent.PlayerStateEnum.ThrowSuccess:
				if (GameModeSingleton.Instance.IsCharacterMale())
				{ playerSoundsAudioSource.PlayOneShot(maleGruntSuccessAudioClip); }
				else
				{ playerSoundsAudioSource.PlayOneShot(femaleGruntSuccessAudioClip); }
				
				// FadeInFadeOutSound comes from the base class and receives the crowd source, the
				// clip and 2.0f.
				StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2.0f));
				break;
			case DiscusEvent.PlayerStateEnum.ThrowFailure:
				if (GameModeSingleton.Instance.IsCharacterMale())
				{ playerSoundsAudioSource.PlayOneShot(maleGruntFoulAudioClip); }
				else
				{ playerSoundsAudioSource.PlayOneShot(femaleGruntFoulAudioClip); }
				
				StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2.0f));
				break;
			default:
				break;
		}
	}
}
