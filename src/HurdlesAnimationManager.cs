/*
 * Drives one runner's `animation` component through a hurdles race. Awake caches the named clip
 * states, and InitialiseAnimationManager subscribes handlers to game-state, player-state and pause
 * events, so it must run after Awake and before those events fire. The handlers play, blend or
 * freeze clips as each event arrives. During the start, running and crossing phases, clips are
 * enabled at speed 0, and SetAnimationTimePoint positions them from normalised progress. A dummy
 * instance follows the dummy player manager and never reports finishing the race.
 */
using System.Collections;
using System;
using Common.InGame;
using UnityEngine;
using Common.InGameInterfaces;
using HurdlesEvent;


public class HurdlesAnimationManager : AnimationManagerBase
{
    #region member variables

    IHurdlesPlayerManager playerManager;
    HurdlesDummyPlayerManager dummyPlayerManager;
    HurdlesNetworkManager networkManager;
    IGameManager gameManager;

    /// <summary>
    /// Cached once in Awake so that later handlers need no lookups by clip name.
    /// </summary>
    AnimationState IdleAnimation;
    AnimationState IdleToReadyAnimation;
    AnimationState ReadyLoop;
    AnimationState ReadyToSet;
    AnimationState StartSprinting;
    AnimationState RunLoop;
    AnimationState CrossLine;
    AnimationState SlowDown;
    AnimationState Win;
    AnimationState Lose;

    AnimationState HurdleSuccess;
    AnimationState HurdleLate;
    AnimationState HurdleEarly;
    AnimationState HurdleMiss;

    /// <summary>
    /// Set true once the ready loop starts after the countdown intro; nothing in this class sets it
    /// back to false.
    /// </summary>
    bool startingAnimationsFinished;

    #endregion

    #region MonoBehaviour Methods

    void Awake()
    {
        IdleAnimation = animation["idle"];
        IdleToReadyAnimation = animation["idle_to_ready"];
        ReadyLoop = animation["ready_loop"];
        ReadyToSet = animation["ready_to_set"];
        StartSprinting = animation["start_sprinting"];
        RunLoop = animation["sprint_loop"];
        CrossLine = animation["cross_line"];
        SlowDown = animation["slow_down"];
        Win = animation["win"];
        Lose = animation["lose"];

        HurdleSuccess = animation["hurdle_success"];
        HurdleLate = animation["hurdle_late"];
        HurdleEarly = animation["hurdle_early"];
        HurdleMiss = animation["hurdle_miss"];
    }

    #endregion
    
    #region Member Properties

    /// <summary>
    /// Decides which player manager is subscribed to and whether finishing reports anything, so it
    /// must be set before InitialiseAnimationManager and left unchanged until
    /// CleanUpForDestruction.
    /// </summary>
    public bool IsDummy { get; set; }

    #endregion

    #region Public Methods

    public void InitialiseAnimationManager()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        gameManager.GameStateChanged += OnGameStateChanged;
        
        // For a dummy, networkManager and playerManager stay null, so later code reaches them only
        // behind an IsDummy check.
        if(!IsDummy)
        {
            networkManager = SingletonManager.GetHurdlesNetworkManager();
            playerManager = SingletonManager.GetPlayerManager();
            playerManager.PlayerStateChanged += OnPlayerStateChanged;
        }
        else
        {
            dummyPlayerManager = SingletonManager.GetHurdlesDummyPlayerManager();
            dummyPlayerManager.PlayerStateChanged += OnPlayerStateChanged;
        }

        PausedStateChanged += OnPauseStateChanged;
    }


    private void OnPauseStateChanged(bool paused)
    {
        // Only the countdown intro is frozen; pausing in any other game state leaves clip speeds
        // untouched here.
        if(gameManager.CurrentGameState == GameState.Countdown)
            TogglePauseCurrentAnimation(IdleToReadyAnimation, paused);

    }

    private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
    {
        // Resuming sets speed to 1, whatever speed the clip had before the pause.
        if(paused)
            aniState.speed = 0.0f;
        else
            aniState.speed = 1.0f;
    }

    #endregion

    #region Private Methods

    private void OnGameStateChanged(GameState gameState)
    {
        switch(gameState)
        {
            case GameState.Countdown:
                StartCoroutine(PlayStartAnimationsInSequence());
                break;
            
        }
    }


    /// <summary>
    /// Non-dummies play the intro at 0.75 speed, so the wait is stretched by 1.33, roughly 1/0.75;
    /// for example, a 2 s clip gives a wait of 2.66 s before the ready loop starts.
    /// </summary>
    IEnumerator PlayStartAnimationsInSequence()
    {
        var length = IdleToReadyAnimation.length;
        if(!IsDummy)
        {
            IdleToReadyAnimation.speed = 0.75f;
            length *= 1.33f;
        }

        animation.Play(IdleToReadyAnimation.name);
        yield return new WaitForSeconds(length);
        // Looping is set before playing so the ready pose repeats until the ReadyToSet player
        // state arrives.
        ReadyLoop.wrapMode = WrapMode.Loop;
        animation.clip = ReadyLoop.clip;
        animation.Play();
        
        StartingAnimationsFinished = true;
    }

    public bool StartingAnimationsFinished
    {
        get { return startingAnimationsFinished;}
        set { startingAnimationsFinished = value; }
    }

    /// <summary>
    /// ReadyToSet and SlowDown simply play their clip. StartingToRun, Running and CrossLine each
    /// disable the previous state and enable the next at full weight with speed 0, so that clip
    /// advances only through SetAnimationTimePoint.
    /// </summary>
    internal void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch(playerState)
        {
            case PlayerStateEnum.ReadyToSet:
                animation.clip = ReadyToSet.clip;
                animation.Play();
                break;

            case PlayerStateEnum.StartingToRun:
                ReadyToSet.weight = 0;
                ReadyToSet.enabled = false;
                StartSprinting.weight = 1;
                StartSprinting.enabled = true;
                StartSprinting.blendMode = AnimationBlendMode.Blend;
                StartSprinting.speed = 0;
                break;

            case PlayerStateEnum.Running:
                StartSprinting.weight = 0;
                StartSprinting.enabled = false;
                RunLoop.weight = 1;
                RunLoop.enabled = true;
                RunLoop.blendMode = AnimationBlendMode.Blend;
                RunLoop.speed = 0;
                break;

            case PlayerStateEnum.CrossLine:
                RunLoop.weight = 0;
                RunLoop.enabled = false;
                CrossLine.weight = 1;
                CrossLine.enabled = true;
                CrossLine.blendMode = AnimationBlendMode.Blend;
                CrossLine.speed = 0;
                break;

            case PlayerStateEnum.SlowDown:
                animation.clip = SlowDown.clip;
                animation.Play();
                break;

            case PlayerStateEnum.Win:
                // Win and Lose run as coroutines because the game-state transition has to wait for
                // the clip to end.
                StartCoroutine(PlayThenTransitionGameState(Win));
                break;

            case PlayerStateEnum.Lose:
                StartCoroutine(PlayThenTransitionGameState(Lose));
                break;

        }
    }

    /// <summary>
    /// Jumping blends from the run loop into the hurdle clip, and any other jumping state blends
    /// back. The target clip is frozen at speed 0 so SetAnimationTimePoint with the Running player
    /// state can drive it.
    /// </summary>
    internal void OnPlayerJumpingStateChanged(PlayerJumpingStateEnum playerJumpingStateEnum)
    {
        if(playerJumpingStateEnum == PlayerJumpingStateEnum.Jumping)
        {
            SetBlendingParameters(RunLoop, HurdleSuccess);
            StartCoroutine(BlendAnimations());
            HurdleSuccess.blendMode = AnimationBlendMode.Blend;
            HurdleSuccess.speed = 0.0f;
        }
        else
        {
            SetBlendingParameters(HurdleSuccess, RunLoop);
            StartCoroutine(BlendAnimations());
            RunLoop.blendMode = AnimationBlendMode.Blend;
            RunLoop.speed = 0.0f;
        }
    }

    /// <summary>
    /// After the clip's full length, a non-dummy reports that it has finished. In wifi multiplayer
    /// it marks itself finished and sends a message, and only the server, once the other player has
    /// also finished, transitions the game. In other modes the transition happens at once.
    /// </summary>
    private IEnumerator PlayThenTransitionGameState(AnimationState state)
    {
        animation.clip = state.clip;
        animation.Play();
        yield return new WaitForSeconds(state.length);
        
        if(!IsDummy)
        {
            if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                playerManager.HaveIFinishedEvent = true;
                networkManager.SendFinishedInGameMessage();

                if (gameManager.IsServer && playerManager.HaveTheyFinishedEvent)
                {
                    gameManager.TransitionGameState();
                }
            }
            else
            {
                gameManager.TransitionGameState();
            }
        }
    }

    internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint)
    {
        // the time point should be in the range 0 - 1
        timePoint %= 1;
        var state = GetAnimationStateForState(playerState);

        state.normalizedTime = timePoint;
    }

    /// <summary>
    /// Throws for ReadyToSet, and for Running when the jumping state is neither Running nor
    /// Jumping; every other listed state maps directly to its cached clip.
    /// </summary>
    private AnimationState GetAnimationStateForState(PlayerStateEnum state)
    {
        switch(state)
        {
            case PlayerStateEnum.ReadyToSet:
                break;

            case PlayerStateEnum.StartingToRun:
                return StartSprinting;
                
            case PlayerStateEnum.Running:
                // The jumping state is read from whichever manager IsDummy selects, which matches
                // the one subscribed in InitialiseAnimationManager.
                if(!IsDummy)
                {
                    if(playerManager.PlayerJumpingState == PlayerJumpingStateEnum.Running)
                        return RunLoop;
                    if(playerManager.PlayerJumpingState == PlayerJumpingStateEnum.Jumping)
                        return HurdleSuccess;
                }
                else
                {
                    if(dummyPlayerManager.PlayerJumpingState == PlayerJumpingStateEnum.Running)
                        return RunLoop;
                    if(dummyPlayerManager.PlayerJumpingState == PlayerJumpingStateEnum.Jumping)
                        return HurdleSuccess;
                }
                break;

            case PlayerStateEnum.CrossLine:
                return CrossLine;

            case PlayerStateEnum.SlowDown:
                return SlowDown;

            case PlayerStateEnum.Win:
                return Win;

            case PlayerStateEnum.Lose:
                return Lose;
        }

        throw new Exception("Invalid state when setting animation");
    }

    public void ResetToIdle()
    {
        // Idle is set to loop so the runner keeps idling until the next countdown.
        IdleAnimation.wrapMode = WrapMode.Loop;
        animation.Play(IdleAnimation.name);
    }

    /// <summary>
    /// Picks the manager to detach from by IsDummy, so the flag must still hold the value it had at
    /// initialisation.
    /// </summary>
    public void CleanUpForDestruction()
    {
        gameManager.GameStateChanged -= OnGameStateChanged;
        
        if(!IsDummy)
        {
            playerManager.PlayerStateChanged -= OnPlayerStateChanged;
        }
        else
        {
            dummyPlayerManager.PlayerStateChanged -= OnPlayerStateChanged;
        }
    }

    #endregion
}
