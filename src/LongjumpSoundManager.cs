/*
 * Plays footstep, jump, landing, grunt and crowd sounds for the long jump. Awake creates three
 * audio sources on this object and subscribes to game and player state events. A caller passes the
 * current player state and a time point to UpdateCurvesounds, and the per-state counters make sure
 * each sound fires once per crossed threshold. Entering the InGame state resets those counters so
 * the sequence can play again on the next attempt. Landing and result sounds are also driven
 * directly by the PlayerStateChanged event.
 */
using UnityEngine;

using Common.InGame;
using Common.InGameInterfaces;
using LongjumpEvent;

public class LongjumpSoundManager : SoundManagerBase, ILongjumpSoundManager
{
    /// <summary>
    /// Both managers are fetched once in Awake, and their state events are what reset the counters
    /// and trigger the landing sounds.
    /// </summary>
    private IGameManager gameManager;
    private ILongjumpPlayerManager playerManager;

	/// <summary>
	/// Footsteps, whooshes and landings play here, while the grunt clips go to the secondary source
	/// so they can overlap them.
	/// </summary>
	private AudioSource playerSoundsAudioSource;
	private AudioSource playerSoundsAudioSource_secondary;
    /// <summary>
    /// Holds only crowd reactions, which are faded through the base-class coroutine.
    /// </summary>
    private AudioSource crowdAudioSource;

    #region Clips
    /// <summary>
    /// Public clip fields are assigned in the Unity Inspector; footstep1 and footstep2 alternate to
    /// form the running rhythm.
    /// </summary>
    public AudioClip footstep1,
   footstep2,
   jumpingAudioClip,
   landingAudioClip,
   cheerAudioClip,
   ooohAudioClip,
   jeerAudioClip,
   nojumpAudioClip;
	
	/// <summary>
	/// Male and female clip sets are chosen per call from GameModeSingleton's IsCharacterMale.
	/// </summary>
	public AudioClip maleGruntJumpSuccessAudioClip;
	public AudioClip maleGruntJumpAudioClip;
	public AudioClip maleFailGruntAudioClip;
	public AudioClip maleJumpEarlyGruntAudioClip;
	
	public AudioClip femaleGruntJumpSuccessAudioClip;
	public AudioClip femaleGruntJumpAudioClip;
	public AudioClip femaleFailGruntAudioClip;
	public AudioClip femaleJumpEarlyGruntAudioClip;
	#endregion 
	
    #region Curve state playing cache
    /// <summary>
    /// Each counter records how many threshold sounds of its state have already played, so repeated
    /// per-frame calls don't replay them.
    /// </summary>
    private int runningStartSoundsPlayed = 0;
    private int runningSoundsPlayed = 0;
    private int jumpEarlySoundsPlayed = 0;
    private int jumpingSoundsPlayed = 0;
    private bool landingSoundPlayed = false;
    private bool nojumpSoundPlayed = false;
    #endregion
	
    private void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();

        // The sources are created before base.Awake runs, but they are added to audioSourceList
        // only after it.
        playerSoundsAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        playerSoundsAudioSource.playOnAwake = false;
        playerSoundsAudioSource.loop = false;
		
        playerSoundsAudioSource_secondary = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        playerSoundsAudioSource_secondary.playOnAwake = false;
        playerSoundsAudioSource_secondary.loop = false;
		
        crowdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        crowdAudioSource.playOnAwake = false;

		base.Awake();
    
        // Subscribing after the sources exist means a handler can't reach a null source.
        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(playerSoundsAudioSource_secondary);
		audioSourceList.Add(crowdAudioSource);
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        // Starting a new InGame round clears every counter, so the run-up, jump and result sounds
        // can play again.
        if (gameState == GameState.InGame)
        {
            runningStartSoundsPlayed = 0;
            runningSoundsPlayed = 0;
            jumpEarlySoundsPlayed = 0;
            jumpingSoundsPlayed = 0;
            landingSoundPlayed = false;
            nojumpSoundPlayed = false;
        }
		// Always forwarded to the base class, whether or not the counters were reset.
		base.OnGameStateChanged(gameState);
    }

    public void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        // Unlike the curve-driven sounds, this path has no counter, so each Landing event plays
        // the landing sound, a success grunt and a cheer.
        if (playerState == PlayerStateEnum.Landing)
        {
            PlayLandingSound();
			
			if (GameModeSingleton.Instance.IsCharacterMale())
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpSuccessAudioClip);
			else 				
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpSuccessAudioClip);
			
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2f));
		}
    }

    /// <summary>
    /// Dispatches on the player state; the states are mutually exclusive, so at most one update
    /// runs per call, and states not listed play nothing.
    /// </summary>
    public void UpdateCurvesounds(float timePoint, PlayerStateEnum playerState)
    {
        if (playerState == PlayerStateEnum.ReadyToRun)
        {
            UpdateRunningStartSounds(timePoint);
        }
        if (playerState == PlayerStateEnum.Running)
        {
            UpdateRunningSounds(timePoint);
        }
        if (playerState == PlayerStateEnum.NoJump)
        {
            UpdateNoJumpSound(timePoint);
        }
        if (playerState == PlayerStateEnum.Jumping)
        {
            UpdateJumpingSounds(timePoint);
        }
        if (playerState == PlayerStateEnum.JumpEarly)
        {
            UpdateJumpEarlySounds(timePoint);
        }
    }

    private void UpdateRunningStartSounds(float timePoint)
    {
        // The else-if chain advances at most one step per call, so with timePoint 0.8 the first
        // call plays footstep1 (0.8 > 0.6) and the next call plays footstep2 (0.8 > 0.75).
        if (runningStartSoundsPlayed == 0 && timePoint > 0.6f)
        {
            runningStartSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningStartSoundsPlayed == 1 && timePoint > 0.75f)
        {
            runningStartSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningStartSoundsPlayed == 2 && timePoint > 0.96f)
        {
            runningStartSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
    }

    private void UpdateRunningSounds(float timePoint)
    {
        // Eleven steps 0.09 apart, from 0.05 to 0.95, alternate footstep2 and footstep1.
        if (runningSoundsPlayed == 0 && timePoint > 0.05f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 1 && timePoint > 0.14f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 2 && timePoint > 0.23f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 3 && timePoint > 0.32f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 4 && timePoint > 0.41f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 5 && timePoint > 0.50f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 6 && timePoint > 0.59f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 7 && timePoint > 0.68f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 8 && timePoint > 0.77f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 9 && timePoint > 0.86f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 10 && timePoint > 0.95f)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
    }

    private void UpdateNoJumpSound(float timePoint)
    {
        // The timePoint is ignored, and the flag limits the fail sound, grunt and jeer to one play
        // per round.
        if (!nojumpSoundPlayed)
        {
            nojumpSoundPlayed = true;
            playerSoundsAudioSource.PlayOneShot(nojumpAudioClip);
			
			if (GameModeSingleton.Instance.IsCharacterMale())
				playerSoundsAudioSource_secondary.PlayOneShot(maleFailGruntAudioClip);
			else 
				playerSoundsAudioSource_secondary.PlayOneShot(femaleFailGruntAudioClip);
            
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource,  jeerAudioClip, 2f));
        }
    }
	
    private void UpdateJumpingSounds(float timePoint)
    {
        // The comparison is strict, so a call with timePoint exactly 0 plays nothing and the jump
        // sound waits for the next positive value.
        if (jumpingSoundsPlayed == 0 && timePoint > 0.0f)
        {
            jumpingSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(jumpingAudioClip);
			
			//START JUMP
            if (GameModeSingleton.Instance.IsCharacterMale())
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpAudioClip);
			else 
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpAudioClip);
        }
    }

    private void UpdateJumpEarlySounds(float timePoint)
    {
        // Uses >= 0, so it fires on the very first call; the second stage plays the landing clip
        // and another grunt once timePoint reaches 0.30.
        if (jumpEarlySoundsPlayed == 0 && timePoint >= 0.0f)
        {
            jumpEarlySoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(jumpingAudioClip);
			
            if (GameModeSingleton.Instance.IsCharacterMale())
                playerSoundsAudioSource_secondary.PlayOneShot(maleJumpEarlyGruntAudioClip);
            else
                playerSoundsAudioSource_secondary.PlayOneShot(femaleJumpEarlyGruntAudioClip);

			StartCoroutine(FadeInFadeOutSound(crowdAudioSource,  jeerAudioClip, 2f));
        }
        else if (jumpEarlySoundsPlayed == 1 && timePoint >= 0.30)
        {
            jumpEarlySoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(landingAudioClip);
			
            if (GameModeSingleton.Instance.IsCharacterMale())
                playerSoundsAudioSource_secondary.PlayOneShot(maleJumpEarlyGruntAudioClip);
            else
                playerSoundsAudioSource_secondary.PlayOneShot(femaleJumpEarlyGruntAudioClip);
        }
    }
    #region Functions for state change

    private void PlayLandingSound()
    {
        #region display of message
        // Writes to the Unity console on every landing.
        print("playing landing noise");
        #endregion
        playerSoundsAudioSource.PlayOneShot(landingAudioClip);
    }
    #endregion
}
