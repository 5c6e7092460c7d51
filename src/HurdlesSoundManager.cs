/*
 * Plays the hurdles runner's sounds: footsteps paced by the player's path timer, jump, start and
 * success grunts, a hit noise, and a crowd cheer on a win. Footstep counters are zeroed when the
 * game enters InGame. UpdateCurvesounds then compares each phase's path progress against the next
 * step threshold, one step per call at most. State changes from the player manager trigger the
 * grunts and the cheer.
 */
using System;
using UnityEngine;
using Common.InGame;
using HurdlesEvent;
using Common.InGameInterfaces;
using Random = UnityEngine.Random;

public class HurdlesSoundManager : SoundManagerBase, IHurdlesSoundManager {

    // Useful objects
    private IGameManager gameManager;
    private IHurdlesPlayerManager playerManager;

    // Main audiosource for player related sounds
    private AudioSource playerSoundsAudioSource;
    private AudioSource crowdAudioSource;
    public AudioClip footstep1;
    public AudioClip footstep2;
    public AudioClip poleLandingAudioClip;
    public AudioClip cheerAudioClip;
    public AudioClip ooohAudioClip;
    public AudioClip jeerAudioClip;
    public AudioClip maleStartRunGrunt;
    public AudioClip maleSuccessGrunt;
    public AudioClip femaleStartRunGrunt;
    public AudioClip femaleSuccessGrunt;

    private int startRunningSoundsPlayed;
    private int runningSoundsPlayed;
    private int crossTransRunningSoundsPlayed;
    private int crossRunningSoundsPlayed;
    private int slowDownSoundsPlayed;

    void Awake ()
	{
		// Useful objects
		gameManager = CommonSingletonManager.GetGameManager();
		playerManager = SingletonManager.GetPlayerManager();		

        // Two sources are added so crowd audio can be faded on its own while player sounds keep
        // playing. Both are added to audioSourceList after base.Awake.
        playerSoundsAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        playerSoundsAudioSource.playOnAwake = false;
        crowdAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        crowdAudioSource.playOnAwake = false;


        base.Awake();
		gameManager.GameStateChanged += OnGameStateChanged;	
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
				
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(crowdAudioSource);
	}
	
	protected void OnGameStateChanged(GameState gameState)
	{
        if (gameState == GameState.InGame)
        {
            // These reset once per race. Each phase keeps its own counter because the player's
            // path timer restarts from 0 in every phase.
            startRunningSoundsPlayed = 0;
            runningSoundsPlayed = 0;
            crossTransRunningSoundsPlayed = 0;
            crossRunningSoundsPlayed = 0;
            slowDownSoundsPlayed = 0;
        }

        base.OnGameStateChanged(gameState);
	}
	
	public void PlayerHurdleHitNoise()
	{
		playerSoundsAudioSource.PlayOneShot(poleLandingAudioClip);
	}	
	
	public void PlayPlayerJumpHurdlesNoise()
	{
		if (GameModeSingleton.Instance.IsCharacterMale())
			playerSoundsAudioSource.PlayOneShot(maleStartRunGrunt);		
		else
			playerSoundsAudioSource.PlayOneShot(femaleStartRunGrunt);
	}

	public void UpdateCurvesounds(float timePoint, PlayerStateEnum playerState)
	{
        // For each phase, the counter records how many steps have played. The next step fires once
        // the path timer passes interval × (count + 1).
        if (playerState == PlayerStateEnum.StartingToRun && playRandomFootstep(0.45f, startRunningSoundsPlayed, timePoint))
            startRunningSoundsPlayed++;

        // With an interval of 0.041, steps fire past 0.041, 0.082 and so on up to 0.984, so a full
        // run gives 24 footsteps.
        if (playerState == PlayerStateEnum.Running && playRandomFootstep(0.041f, runningSoundsPlayed, timePoint))
            runningSoundsPlayed++;

        if (playerState == PlayerStateEnum.CrossLine && playRandomFootstep(0.4f, crossRunningSoundsPlayed, timePoint))
            crossRunningSoundsPlayed++;

        if (playerState == PlayerStateEnum.SlowDown)
        {
            // Slow-down uses five steps at fixed points, alternating clips. Only one can fire per
            // call, and the count stops advancing after 5.
            if (slowDownSoundsPlayed == 0 && timePoint > 0.15f)
            {
                slowDownSoundsPlayed++;               
                playerSoundsAudioSource.PlayOneShot(footstep1);
            }
            else if (slowDownSoundsPlayed == 1 && timePoint > 0.32f)
            {
                slowDownSoundsPlayed++;
                
                playerSoundsAudioSource.PlayOneShot(footstep2);
            }
            else if (slowDownSoundsPlayed == 2 && timePoint > 0.49f)
            {
                slowDownSoundsPlayed++;                
                playerSoundsAudioSource.PlayOneShot(footstep1);
            }
            else if (slowDownSoundsPlayed == 3 && timePoint > 0.66f)
            {
                slowDownSoundsPlayed++;
                
                playerSoundsAudioSource.PlayOneShot(footstep2);
            }
            else if (slowDownSoundsPlayed == 4 && timePoint > 0.83f)
            {
                slowDownSoundsPlayed++;
                
                playerSoundsAudioSource.PlayOneShot(footstep1);
            }
            
        }
	}

    /// <summary>
    /// Picks either footstep clip at random when the threshold is passed. For example, with
    /// interval 0.45 and progression 1, it plays only when timePoint exceeds 0.9.
    /// </summary>
    public bool playRandomFootstep(float interval, int progression, float timePoint)
    {        
        if (timePoint > interval * (progression + 1))
        {
            if (Random.value > 0.5)
                playerSoundsAudioSource.PlayOneShot(footstep2);
            else
                playerSoundsAudioSource.PlayOneShot(footstep1);
            return true;
        }

        return false;
    }

    public void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        if (playerState == PlayerStateEnum.Win)
        {
            if (GameModeSingleton.Instance.IsCharacterMale())
                playerSoundsAudioSource.PlayOneShot(maleSuccessGrunt);
            else
                playerSoundsAudioSource.PlayOneShot(femaleSuccessGrunt);

            // Then start the cheering
            StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip,2f));
        }
        else if (playerState == PlayerStateEnum.StartingToRun)
        {
            if (GameModeSingleton.Instance.IsCharacterMale())
                playerSoundsAudioSource.PlayOneShot(maleStartRunGrunt);
            else
                playerSoundsAudioSource.PlayOneShot(femaleStartRunGrunt);
        }
    }
}
