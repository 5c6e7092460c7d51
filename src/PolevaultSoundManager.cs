/*
 * Plays pole vault player, crowd and bar sounds through four AudioSources that it adds to its own
 * GameObject and registers in the base audioSourceList. Footsteps follow normalized time points,
 * and a counter makes each step fire once when its threshold is passed; the counters are rearmed
 * on entering InGame. Player state events pick a male or female grunt plus a crowd reaction faded
 * through the base coroutine. Bar hits are throttled so one hit clip plays at a time.
 */
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;
using UnityEngine;
using System.Collections;

public class PolevaultSoundManager : SoundManagerBase, IPolevaultSoundManager
{
	private IGameManager gameManager;
	private IPolevaultPlayerManager playerManager;

	private AudioSource playerSoundsAudioSource;
	/// <summary>
	/// Grunts go through this secondary source, while effects and footsteps use the primary one.
	/// </summary>
	private AudioSource playerSoundsAudioSource_secondary;
	private AudioSource crowdAudioSource;
	private AudioSource barHitAudioSource;

	/// <summary>
	/// This clip's length also sets how long BarSoundFinishedTimer blocks further bar hits.
	/// </summary>
	public AudioClip playerHitBar;

	//player volume
	public AudioClip footstep1;
	public AudioClip footstep2;

	//Pole volume
	public AudioClip poleLandingAudioClip;
	public AudioClip jumpingAudioClip;
	public AudioClip SpinFingerClickAudioClip;
	public AudioClip landingAudioClip;
	
	//crowd volume
	public AudioClip cheerAudioClip;
	public AudioClip ooohAudioClip;
	public AudioClip jeerAudioClip;
	public AudioClip nojumpAudioClip;
	
	//grunt volume
	public AudioClip maleGruntJumpSuccessAudioClip;
	public AudioClip maleGruntJumpAudioClip;
	public AudioClip maleFailGruntAudioClip;
	public AudioClip maleJumpEarlyGruntAudioClip;

	public AudioClip femaleGruntJumpSuccessAudioClip;
	public AudioClip femaleGruntJumpAudioClip;
	public AudioClip femaleFailGruntAudioClip;
	public AudioClip femaleJumpEarlyGruntAudioClip;

	/// <summary>
	/// These counters record how many steps of each timed sequence have already played.
	/// </summary>
	private int runningStartSoundsPlayed = 0;
	private int runningSoundsPlayed = 0;	
	private int jumpEarlySoundsPlayed = 0;
	private int jumpingSoundsPlayed = 0;
	private bool landingSoundPlayed = false;
	private bool nojumpSoundPlayed = false;
    /// <summary>
    /// Stays true while a bar-hit clip is playing, so repeat collisions during it stay silent.
    /// </summary>
    private bool isPlayingBarCollision = false;

    #region unity hooks

    private void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		playerManager = SingletonManager.GetPlayerManager();

		// Each source starts silent; clips are fired later with PlayOneShot.
		playerSoundsAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource.playOnAwake = false;

		playerSoundsAudioSource_secondary = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource_secondary.playOnAwake = false;
		
		crowdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		crowdAudioSource.playOnAwake = false;
        barHitAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        barHitAudioSource.playOnAwake = false;
		
		base.Awake();

		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		// Adding the sources to the base list hands them to SoundManagerBase.
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(playerSoundsAudioSource_secondary);
		audioSourceList.Add(crowdAudioSource);
        audioSourceList.Add(barHitAudioSource);
	}

	#endregion
	
	#region Class Methods

	protected void OnGameStateChanged(GameState gameState)
	{
		// Entering InGame rearms every timed sequence for the new attempt; isPlayingBarCollision
		// is cleared only by its own timer.
		if (gameState == GameState.InGame)
		{
			runningStartSoundsPlayed = 0;
			runningSoundsPlayed = 0;	
			jumpEarlySoundsPlayed = 0;
			jumpingSoundsPlayed = 0;
			landingSoundPlayed = false;
			nojumpSoundPlayed = false;
		}

		base.OnGameStateChanged(gameState);
	}

	public void PlayDiscusLandedSound()
	{
		// Uses the primary player source with the pole landing clip.
		playerSoundsAudioSource.PlayOneShot(poleLandingAudioClip);
	}
	
	public void PlaySpinFingerClick()
	{
		playerSoundsAudioSource.PlayOneShot(SpinFingerClickAudioClip);
	}

    public void PlayerBarCollisionSound()
    {
        // Bar hits sound only during InGame, and only when no earlier hit clip is still within its
        // length.
        if (!isPlayingBarCollision && gameManager.CurrentGameState == GameState.InGame)
        {
            isPlayingBarCollision = true;
            barHitAudioSource.PlayOneShot(this.playerHitBar);
            // The coroutine clears the flag later, so the guard above opens only after the clip
            // ends.
            StartCoroutine(BarSoundFinishedTimer());
        }
    }

    IEnumerator BarSoundFinishedTimer()
    {
        // For example, a 0.8 second clip blocks repeat hits for 0.8 seconds.
        yield return new WaitForSeconds(playerHitBar.length);
        isPlayingBarCollision = false;
    }

	public void  UpdateCurvesounds (float timePoint, PlayerStateEnum playerState){
		// IdelToReady plays the three start steps and Running plays the eleven run steps; any
		// other state does nothing.
		if (playerState == PlayerStateEnum.IdelToReady)
		{
			UpdateRunningStartSounds(timePoint);
		}
		if (playerState == PlayerStateEnum.Running)
		{
			UpdateRunningSounds(timePoint);
		}
	}

	private void UpdateRunningStartSounds(float timePoint)
	{
		// The else-if chain lets at most one step fire per call. For example, if timePoint jumps
		// to 0.99 in a single call, only the first footstep plays and the other two follow on
		// later calls.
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
		// Eleven steps spaced 0.09 apart alternate footstep2 and footstep1, starting after 0.05.
		// After the eleventh step the counter is 11, no branch matches, and the run stays silent
		// until InGame resets it.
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
		else if (runningSoundsPlayed == 5 && timePoint > 0.5f)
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
		if (!nojumpSoundPlayed)
		{
			nojumpSoundPlayed = true;
			playerSoundsAudioSource.PlayOneShot(nojumpAudioClip);
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleFailGruntAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleFailGruntAudioClip);
			}
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2f));
		}
	}

	private void UpdateJumpingSounds(float timePoint)
	{
		if (jumpingSoundsPlayed == 0 && timePoint > 0.0f)
		{
			jumpingSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(jumpingAudioClip);
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpAudioClip);	
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpAudioClip);
			}
		}
		else if (jumpingSoundsPlayed == 1 && timePoint > 0.8)
		{
			jumpingSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(jumpingAudioClip);
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpAudioClip);
			}
		}
	}

	private void UpdateJumpEarlySounds(float timePoint)
	{
		if (jumpEarlySoundsPlayed == 0 && timePoint >= 0.0f)
		{
			jumpEarlySoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(jumpingAudioClip);
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleJumpEarlyGruntAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleJumpEarlyGruntAudioClip);
			}
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2f));
		}
		else if (jumpEarlySoundsPlayed == 1 && timePoint >= 0.3)
		{
			playerSoundsAudioSource.PlayOneShot(landingAudioClip);
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleJumpEarlyGruntAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleJumpEarlyGruntAudioClip);
			}
		}
	}

	private void UpdateLandingSound()
	{
		if (!landingSoundPlayed)
		{
			landingSoundPlayed = true;
		}
	}

	public void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		// JumpSuccess plays the success grunt and a cheer. JumpFail, JumpLate and JumpEarly share
		// the fail grunt and a jeer. StartJump only grunts, and any other state plays nothing.
		if (playerState == PlayerStateEnum.JumpSuccess)
		{
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpSuccessAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpSuccessAudioClip);
			}
			// The crowd reaction runs on its own source through the base fade coroutine, so it
			// overlaps the grunt on the secondary source.
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2f));
		}
		else if (playerState == PlayerStateEnum.JumpFail || playerState == PlayerStateEnum.JumpLate || playerState == PlayerStateEnum.JumpEarly)
		{
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleFailGruntAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleFailGruntAudioClip);
			}
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2f));
		}
		else if (playerState == PlayerStateEnum.StartJump)
		{
			if (GameModeSingleton.Instance.IsCharacterMale())
			{
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpAudioClip);
			}
			else
			{
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpAudioClip);
			}
		}
	}
	
	#endregion
}
