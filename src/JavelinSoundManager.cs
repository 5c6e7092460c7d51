/*
 * Plays the javelin event's player and crowd audio on four AudioSource components that it adds to
 * its own GameObject in Awake. Per-frame calls to UpdateCurvesounds pick a helper by player state:
 * footsteps, throw or landing. A counter and flags make each of those sounds play only once per
 * attempt, and they are cleared when the game state becomes InGame. Player state events add the
 * success or failure grunt and a faded crowd cheer or jeer, with male or female clips chosen
 * through GameModeSingleton.
 */
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;
using JavelinEvent;

public class JavelinSoundManager : SoundManagerBase, IJavelinSoundManager
{
    private IGameManager gameManager;
    private IJavelinPlayerManager playerManager;

    private AudioSource playerSoundsAudioSource;
    private AudioSource playerSoundsAudioSource_secondary;       //Sound that may be played at the same time as main sound source
    private AudioSource playerSoundsAudioSource_grunt;      //Seperate source for grunt noises
    private AudioSource crowdAudioSource;

    public AudioClip footstep1;
    public AudioClip footstep2;

    public AudioClip poleLandingAudioClip;
    public AudioClip jumpingAudioClip;
    public AudioClip SpinFingerClickAudioClip;
    public AudioClip landingAudioClip;
    public AudioClip cheerAudioClip;
    public AudioClip ooohAudioClip;
    public AudioClip jeerAudioClip;
    public AudioClip javelinFlyAudioClip;
    public AudioClip javelinThrowAudioClip;

    public AudioClip maleGruntSuccessAudioClip;
    public AudioClip maleGruntReleaseAudioClip;
    public AudioClip maleGruntFailAudioClip;

    public AudioClip femaleGruntSuccessAudioClip;
    public AudioClip femaleGruntReleaseAudioClip;
    public AudioClip femaleGruntFailAudioClip;

    //its a bit ugly to track this but its working well
    private int runningSoundsPlayed;
    /// <summary>
    /// These latches make the throw and landing sounds play once per attempt. Like
    /// runningSoundsPlayed, they are reset only in OnGameStateChanged on InGame.
    /// </summary>
    private bool throwingSoundsPlayed;
    private bool gruntFailPlayed;
    private bool landingSoundPlayed;

    #region MonoBehaviours
    // Use this for initialization
    private void Awake()
    {
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();

        // Each sound group gets its own source, so the landing helper can Stop the secondary
        // source, which carries the javelin flight sound, without silencing clips on the others.
        // playOnAwake is off so nothing plays before a clip is requested.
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

        audioSourceList.Add(playerSoundsAudioSource_grunt);
        audioSourceList.Add(playerSoundsAudioSource_secondary);
        audioSourceList.Add(playerSoundsAudioSource);
        audioSourceList.Add(crowdAudioSource);
    }

    #endregion

    //*********************************************************EVENTS

    protected void OnGameStateChanged(GameState gameState)
    {
        // Entering InGame starts a fresh attempt, so the footstep counter and latches return to
        // their starting values before the base handler runs.
        if (gameState == GameState.InGame)
        {
            runningSoundsPlayed = 0;
            throwingSoundsPlayed = false;
            gruntFailPlayed = false;
            landingSoundPlayed = false;
        }

        base.OnGameStateChanged(gameState);
    }

    //********************************INTERFACE

    public void PlayDiscusLandedSound()
    {
    }

    public void PlaySpinFingerClick()
    {
        playerSoundsAudioSource.PlayOneShot(SpinFingerClickAudioClip);
    }

    /// <summary>
    /// Called during an update with the timepoint of the current state,
    /// plays the sounds that belong to that state.
    /// </summary>
    /// <param name="timePoint"></param>
    /// <param name="playerState"></param>
    public void UpdateCurvesounds(float timePoint, PlayerStateEnum playerState)
    {
        // Each state matches at most one of these checks, so one call runs at most one helper; any
        // state other than RunUp, the three throw states and AfterLand plays nothing here.
        if (playerState == PlayerStateEnum.RunUp)
        {
            UpdateRunningSounds(timePoint);
        }
        if (playerState == PlayerStateEnum.ThrowNormal || playerState == PlayerStateEnum.ThrowEarly || playerState == PlayerStateEnum.ThrowLate)
        {
            UpdateThrowingSounds(playerState);
        }
        if (playerState == PlayerStateEnum.AfterLand)
        {
            UpdateLandingSound();
        }
    }

    #region Private Sound Helper Methods

    /// <summary>
    /// Rough handling of footsteps, played at fixed timepoints of the run up.
    /// </summary>
    /// <param name="timePoint"></param>
    private void UpdateRunningSounds(float timePoint)
    {
        // The counter is a step index. Each call plays at most one footstep, the next threshold
        // (0.33, 0.46, 0.60, 0.75, 0.85) is tested only after the step before it has played, and
        // the clips alternate footstep1 and footstep2. If timePoint jumps from 0.2 to 0.9 in one
        // frame, step one plays now and steps two to five follow on the next four calls. After
        // five steps nothing more plays until the reset.
        if (runningSoundsPlayed == 0 && timePoint > 0.33)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 1 && timePoint > 0.46)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 2 && timePoint > 0.60)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
        else if (runningSoundsPlayed == 3 && timePoint > 0.75)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep2);
        }
        else if (runningSoundsPlayed == 4 && timePoint > 0.85)
        {
            runningSoundsPlayed++;
            playerSoundsAudioSource.PlayOneShot(footstep1);
        }
    }

    private void UpdateThrowingSounds(PlayerStateEnum playerState)
    {
        // The first call in any throw state sets the latch, so later throw-state updates in the
        // same attempt add no second flight sound or release grunt. A late throw skips the flight
        // sound but still grunts.
        if (!throwingSoundsPlayed)
        {
            throwingSoundsPlayed = true;
            if (playerState != PlayerStateEnum.ThrowLate)
            {
                playerSoundsAudioSource_secondary.PlayOneShot(javelinFlyAudioClip);
            }
            if (GameModeSingleton.Instance.IsCharacterMale())
            {
                playerSoundsAudioSource_grunt.PlayOneShot(maleGruntReleaseAudioClip);
            }
            else
            {
                playerSoundsAudioSource_grunt.PlayOneShot(femaleGruntReleaseAudioClip);
            }
        }
    }

    private void UpdateLandingSound()
    {
        if (!landingSoundPlayed)
        {
            landingSoundPlayed = true;
            // The flight sound was started on the secondary source, so stopping that source cuts
            // it off at landing before the impact clip plays on the main source.
            playerSoundsAudioSource_secondary.Stop();
            playerSoundsAudioSource.PlayOneShot(poleLandingAudioClip);
        }
    }

    #endregion

    #region Gui Event handlers

    /// <summary>
    /// On ThrowSuccess the grunt goes to the secondary source and the crowd cheers. On ThrowFailure
    /// the crowd jeers and the grunt goes to the main source. Both crowd clips go through the base
    /// fade coroutine with a 2 second argument, and any other state plays nothing here.
    /// </summary>
    public void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        if (playerState == PlayerStateEnum.ThrowSuccess)
        {
            if(GameModeSingleton.Instance.IsCharacterMale()) {
                playerSoundsAudioSource_secondary.PlayOneShot(maleGruntSuccessAudioClip);
            } else {
                playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntSuccessAudioClip);
            }
            
            StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2f));
        }
        else if(playerState == PlayerStateEnum.ThrowFailure) {
            StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2f));

            if (GameModeSingleton.Instance.IsCharacterMale())
            {
                playerSoundsAudioSource.PlayOneShot(maleGruntFailAudioClip);
            }
            else
            {
                playerSoundsAudioSource.PlayOneShot(femaleGruntFailAudioClip);
            }
        }
    }

    #endregion

}
