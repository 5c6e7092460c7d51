/*
 * Drives the shotput thrower's legacy Animation states from game, player and pause events. Awake
 * caches the named clips and subscribes to the events. Countdown plays the idle-to-ready clip once
 * and Waiting loops the ready clip. Each throw stage blends from the previous clip into the next
 * at speed 0, and SetAnimationTimePoint then scrubs that state's normalizedTime. Pausing freezes
 * or resumes only the clip tied to the current phase, and CleanUpForDestruction detaches the game,
 * player and input handlers.
 */
using Common.InGame;
using Common.InGameInterfaces;
using ShotputEvent;
using System;
using UnityEngine;

public class ShotputAnimationManager : AnimationManagerBase
{
    private IShotputPlayerManager playerManager;
    private IShotputInputManager inputManager;
    private IGameManager gameManager;

    // Player animations
    AnimationState IdleAnimation;
    AnimationState IdleToReady;
    AnimationState ReadyLoop;
    AnimationState SpinAnim;
    AnimationState Throw;
    AnimationState LookUp;
    AnimationState SuccessfulThrow;
    AnimationState EarlyThrow;
    AnimationState LateThrow;
    AnimationState FoulThrow;

    #region Unity Lifetime

    void Awake()
    {
        // These lookups use clip names on the attached Animation component, and every handler
        // below reads the cached fields.
        IdleAnimation = animation["shotput_idle_loop"];
        IdleToReady = animation["shotput_idle_ready"];
        ReadyLoop = animation["shotput_ready_loop"];
        SpinAnim = animation["shotput_spin"];
        Throw = animation["shotput_throw_look_up"];
        LookUp = animation["shotput_watch_throw"];
        SuccessfulThrow = animation["shotput_throw_success"];
        EarlyThrow = animation["shotput_throw_early"];
        LateThrow = animation["shotput_throw_late"];
        FoulThrow = animation["shotput_throw_fail"];

        this.playerManager = SingletonManager.GetPlayerManager();
        this.gameManager = CommonSingletonManager.GetGameManager();

        this.inputManager = SingletonManager.GetShotputInputManager();

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        inputManager.SpinInputPhaseChanged += inputManager_SpinInputPhaseChanged;
        // PausedStateChanged is routed to OnPauseStateChanged.
        PausedStateChanged += OnPauseStateChanged;
    }

    void inputManager_SpinInputPhaseChanged(SpinInputPhase phase)
    {
        switch (phase)
        {
            case SpinInputPhase.MoveToStart:
                break;
            case SpinInputPhase.Phase1:
                break;
            case SpinInputPhase.Phase2:
                break;
            case SpinInputPhase.Phase3:
                break;
            case SpinInputPhase.PreThrow:
                break;
            case SpinInputPhase.TooFar:
                break;
            default:
                break;
        }
    }

    #endregion

    #region Class methods

    private void OnPauseStateChanged(bool paused)
    {
        // Only two phases respond to pause: the countdown's idle-to-ready clip, and the ready loop
        // while the player waits in game. In any other phase, pausing changes no animation speed.
        if (gameManager.CurrentGameState == GameState.Countdown)
        {
            TogglePauseCurrentAnimation(IdleToReady, paused);
        }
        else if (gameManager.CurrentGameState == GameState.InGame && playerManager.PlayerState == PlayerStateEnum.Waiting)
        {
            TogglePauseCurrentAnimation(ReadyLoop, paused);
        }
    }

    private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
    {
        // Speed 0 holds the current frame, and 1 restores normal playback rate.
        if (paused)
        {
            aniState.speed = 0.0f;
        }
        else
        {
            aniState.speed = 1.0f;
        }
    }

    void OnGameStateChanged(GameState gameState)
    {
        // Only Countdown acts here, by setting IdleToReady to play once and starting it; every
        // other game state leaves animation untouched.
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.NewGame:
                break;
            case GameState.LoadGame:
                break;
            case GameState.PreGame:
                break;
            case GameState.Selection:
                break;
            case GameState.Countdown:
                this.IdleToReady.wrapMode = WrapMode.Once;
                animation.Play(IdleToReady.name);
                break;
            case GameState.InGame:
                break;
            case GameState.PostGame:
                break;
            case GameState.EventSummary:
                break;
            default:
                break;
        }
    }

    internal void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                this.ReadyLoop.wrapMode = WrapMode.Loop;
                // Play in its default mode stops other clips in the same layer, so the ready loop
                // replaces what was playing.
                animation.Play(ReadyLoop.name);
                break;
            case PlayerStateEnum.Spinning:
                // Each throw stage gives the outgoing and incoming states to the base blend
                // coroutine. It then sets the incoming state to blend mode at speed 0, so the
                // state does not advance on its own and moves only through SetAnimationTimePoint.
                SetBlendingParameters(ReadyLoop, SpinAnim);
                StartCoroutine(BlendAnimations());
                SpinAnim.blendMode = AnimationBlendMode.Blend;
                SpinAnim.speed = 0.0f;
                break;
            case PlayerStateEnum.Throwing:
                SetBlendingParameters(SpinAnim, Throw);
                StartCoroutine(BlendAnimations());
                Throw.blendMode = AnimationBlendMode.Blend;
                Throw.speed = 0.0f;
                break;
            case PlayerStateEnum.AfterThrow:
                SetBlendingParameters(Throw, LookUp);
                StartCoroutine(BlendAnimations());
                LookUp.blendMode = AnimationBlendMode.Blend;
                LookUp.speed = 0.0f;
                break;
            case PlayerStateEnum.ThrowSuccess:
                SetBlendingParameters(LookUp, SuccessfulThrow);
                StartCoroutine(BlendAnimations());
                SuccessfulThrow.blendMode = AnimationBlendMode.Blend;
                SuccessfulThrow.speed = 0.0f;
                break;
            case PlayerStateEnum.ThrowFailure:
                SetBlendingParameters(LookUp, FoulThrow);
                StartCoroutine(BlendAnimations());
                FoulThrow.blendMode = AnimationBlendMode.Blend;
                FoulThrow.speed = 0.0f;
                break;
            case PlayerStateEnum.ThrowEarly:
                // Early and late throws blend straight out of the spin and skip Throw and LookUp,
                // while success and failure blend out of LookUp.
                SetBlendingParameters(SpinAnim, EarlyThrow);
                StartCoroutine(BlendAnimations());
                EarlyThrow.blendMode = AnimationBlendMode.Blend;
                EarlyThrow.speed = 0.0f;
                break;
            case PlayerStateEnum.ThrowLate:
                SetBlendingParameters(SpinAnim, LateThrow);
                StartCoroutine(BlendAnimations());
                LateThrow.blendMode = AnimationBlendMode.Blend;
                LateThrow.speed = 0.0f;
                break;
            case PlayerStateEnum.Finished:
                break;
            default:
                break;
        }
    }

    internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint)
    {
        // Values above 1 are clamped so the clip holds its last frame. For example, 1.3 becomes 1,
        // while values below 0 pass through unchanged.
        timePoint = (timePoint > 1) ? 1 : timePoint;
        // GetAnimationStateForState throws for Finished or any unmapped state, so callers may only
        // pass states that own a clip.
        AnimationState aniState = GetAnimationStateForState(playerState);
        aniState.normalizedTime = timePoint;
    }

    private AnimationState GetAnimationStateForState(PlayerStateEnum state)
    {
        switch (state)
        {
            case PlayerStateEnum.None:
                // None maps to the idle clip, even though OnPlayerStateChanged plays nothing for
                // it.
                return IdleAnimation;
            case PlayerStateEnum.Waiting:
                return ReadyLoop;
            case PlayerStateEnum.Spinning:
                return SpinAnim;
            case PlayerStateEnum.Throwing:
                return Throw;
            case PlayerStateEnum.AfterThrow:
                return LookUp;
            case PlayerStateEnum.ThrowSuccess:
                return SuccessfulThrow;
            case PlayerStateEnum.ThrowFailure:
                return FoulThrow;
            case PlayerStateEnum.ThrowEarly:
                return EarlyThrow;
            case PlayerStateEnum.ThrowLate:
                return LateThrow;
            default:
                break;
        }

        throw new Exception("Invalid state when setting animation");
    }

    #endregion


    public void CleanUpForDestruction()
    {
        // Unsubscribing stops the shared managers from calling into this object after it is
        // destroyed.
        gameManager.GameStateChanged -= OnGameStateChanged;
        playerManager.PlayerStateChanged -= OnPlayerStateChanged;
        inputManager.SpinInputPhaseChanged -= inputManager_SpinInputPhaseChanged;
        
    }
}
