/*
 * Drives the thrower's legacy Animation component from game-state, player-state, spin-input and
 * pause events. Awake caches ten named clips, looks up the managers and subscribes to their
 * events. Each player-state change blends from the current clip to the next with
 * SetBlendingParameters and the BlendAnimations coroutine. It then sets the target clip's speed to
 * zero, so that clip advances only when SetAnimationTimePoint writes its normalizedTime. Awake
 * must run before any of these events fire, and CleanUpForDestruction removes the three manager
 * subscriptions.
 */
using System;
using Common.InGameInterfaces;
using DiscusEvent;
using UnityEngine;
using Common.InGame;

public class DiscusAnimationManager : AnimationManagerBase
{
	/// <summary>
	/// These are filled in Awake from tag-based singleton lookups. Every handler below assumes they
	/// are set.
	/// </summary>
	private IDiscusPlayerManager playerManager;
    private IDiscusInputManager inputManager;
    private IGameManager gameManager;

    /// <summary>
    /// These are cached handles into this object's Animation, looked up by clip name in Awake. Each
    /// name must exist on the component, because later code uses the handles without checks.
    /// </summary>
    private AnimationState IdleAnimation;
    private AnimationState IdleToReady;
    private AnimationState ReadyLoop;
    private AnimationState SpinAnim;
    private AnimationState Throw;
    private AnimationState LookUp;
    private AnimationState SuccessfulThrow;
    private AnimationState EarlyThrow;
    private AnimationState LateThrow;
    private AnimationState FoulThrow;


	void Awake() {

        this.IdleAnimation = animation["idle"];
        this.IdleToReady = animation["idle_to_ready"];
        this.ReadyLoop = animation["ready_loop"];
        this.SpinAnim = animation["spin_anim"];
        this.Throw = animation["throw"];
        this.LookUp = animation["look_up"];
        this.SuccessfulThrow = animation["successful_throw"];
        this.EarlyThrow = animation["early_throw"];
        this.LateThrow = animation["late_throw"];
        this.FoulThrow = animation["foul_throw"];

        this.playerManager = SingletonManager.GetPlayerManager();
        this.gameManager = CommonSingletonManager.GetGameManager();
        this.inputManager = SingletonManager.GetDiscusInputManager();

        // The manager subscriptions are removed again in CleanUpForDestruction. A new delegate for
        // the same method removes the earlier one because delegates compare equal by target and
        // method.
        this.gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        this.playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
        this.inputManager.SpinInputPhaseChanged += new SpinInputPhaseChangedEventHandler(inputManager_SpinInputPhaseChanged);
        this.PausedStateChanged += new PausedStateChangedEventHandler(OnPauseStateChanged);

	}

    /// <summary>
    /// Only the Throw phase acts here, with the same spin-to-throw blend as the Throwing player
    /// state. Every other phase does nothing.
    /// </summary>
    private void inputManager_SpinInputPhaseChanged(SpinInputPhase phase)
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
                case SpinInputPhase.Throw:
                    // The from/to pair is set before the coroutine starts, the same order used for
                    // every transition in this class.
                    SetBlendingParameters( this.SpinAnim, this.Throw);
                    StartCoroutine(BlendAnimations());
                    this.Throw.blendMode = AnimationBlendMode.Blend;
                    // Speed zero freezes the throw clip so its position comes only from
                    // SetAnimationTimePoint.
                    this.Throw.speed = 0;
                    break;
                case SpinInputPhase.TooFar:
                    break;
                default:
                    break;
            }
    }

    
    /// <summary>
    /// Pause affects only two clips: IdleToReady during Countdown, and ReadyLoop while InGame with
    /// the player Waiting. In any other state, pausing leaves the animations running.
    /// </summary>
    private void OnPauseStateChanged(bool paused)
    {
        if (this.gameManager.CurrentGameState == GameState.Countdown)
        {
            TogglePauseCurrentAnimation(IdleToReady, paused);
        }
        else if (this.gameManager.CurrentGameState == GameState.InGame && this.playerManager.PlayerState == PlayerStateEnum.Waiting)
        {
            TogglePauseCurrentAnimation(ReadyLoop, paused);
        }
    }

    /// <summary>
    /// Pausing sets speed 0 and resuming always sets speed 1, whatever speed the clip had before.
    /// </summary>
    private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
    {
        if (paused)
        {
            aniState.speed = 0f;
        }
        else
        {
            aniState.speed = 1f;
        }
    }

	private void OnGameStateChanged (GameState gameState)
    {
        switch (gameState)
        {
            case GameState.Countdown:
                // Countdown is the only game state that starts playback, and WrapMode.Once plays
                // the intro a single time.
                this.IdleToReady.wrapMode = WrapMode.Once;
                
                this.animation.Play(this.IdleToReady.name);
                break;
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

    /// <summary>
    /// Each state blends from the clip of the state before it. ThrowSuccess and ThrowFailure both
    /// start from LookUp, while ThrowEarly and ThrowLate start from SpinAnim and skip Throw.
    /// </summary>
    internal void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                // Waiting plays the ready loop directly rather than blending, and Play stops other
                // clips on the same layer.
                this.ReadyLoop.wrapMode = WrapMode.Loop;
                this.animation.Play(this.ReadyLoop.name);
                break;
            case PlayerStateEnum.Spinning:
                SetBlendingParameters(this.ReadyLoop, this.SpinAnim);
                StartCoroutine(BlendAnimations());
                this.SpinAnim.blendMode = AnimationBlendMode.Blend;
                this.SpinAnim.speed = 0;
                
                break;
            case PlayerStateEnum.Throwing:
                SetBlendingParameters(this.SpinAnim, this.Throw);
                StartCoroutine(BlendAnimations());
                this.Throw.blendMode = AnimationBlendMode.Blend;
                this.Throw.speed = 0;
                break;
            case PlayerStateEnum.AfterThrow:
                SetBlendingParameters(this.Throw, this.LookUp);
                StartCoroutine(BlendAnimations());
                this.LookUp.blendMode = AnimationBlendMode.Blend;
                this.LookUp.speed = 0;
                break;
            case PlayerStateEnum.ThrowSuccess:
                SetBlendingParameters(this.LookUp, this.SuccessfulThrow);
                StartCoroutine(BlendAnimations());
                this.SuccessfulThrow.blendMode = AnimationBlendMode.Blend;
                this.SuccessfulThrow.speed = 0;
                break;
            case PlayerStateEnum.ThrowFailure:
                SetBlendingParameters(this.LookUp, this.FoulThrow);
                StartCoroutine(BlendAnimations());
                this.FoulThrow.blendMode = AnimationBlendMode.Blend;
                this.FoulThrow.speed = 0;
                break;
            case PlayerStateEnum.ThrowEarly:
                SetBlendingParameters(this.SpinAnim, this.EarlyThrow);
                StartCoroutine(BlendAnimations());
                this.EarlyThrow.blendMode = AnimationBlendMode.Blend;
                this.EarlyThrow.speed = 0;
                break;
            case PlayerStateEnum.ThrowLate:
                SetBlendingParameters(this.SpinAnim, this.LateThrow);
                StartCoroutine(BlendAnimations());
                this.LateThrow.blendMode = AnimationBlendMode.Blend;
                this.LateThrow.speed = 0;
                break;
            case PlayerStateEnum.Finished:
                break;
            default:
                break;
        }
    }
    		
	
	internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint)
    {
        // Only the upper bound is clamped, so 1.3 becomes 1 and negative values pass through
        // unchanged.
        timePoint = (timePoint > 1f) ? 1f : timePoint;

        // This throws for Finished or for any state without a case in GetAnimationStateForState.
        var animationState = this.GetAnimationStateForState(playerState);
        animationState.normalizedTime =  timePoint;
	}


    private AnimationState GetAnimationStateForState(PlayerStateEnum state)
    {
        switch (state)
        {
            case PlayerStateEnum.None:
                return this.IdleAnimation;
            case PlayerStateEnum.Waiting:
                return this.ReadyLoop;
            case PlayerStateEnum.Spinning:
                // Once spin input reaches the Throw phase, the throw clip is the one blended in,
                // so scrubbing targets Throw instead of SpinAnim.
                if (this.inputManager.SpinPhase == SpinInputPhase.Throw)
                {
                    return this.Throw;
                }
                else
                {
                    return this.SpinAnim;
                }
            case PlayerStateEnum.Throwing:
                return this.Throw;
            case PlayerStateEnum.AfterThrow:
                return this.LookUp;
            case PlayerStateEnum.ThrowSuccess:
                return this.SuccessfulThrow;
            case PlayerStateEnum.ThrowFailure:
                return this.FoulThrow;
            case PlayerStateEnum.ThrowEarly:
                return this.EarlyThrow;
            case PlayerStateEnum.ThrowLate:
                return this.LateThrow;
            // Finished has no case here, so setting a time point in that state throws.
            default:
                throw new System.Exception("Invalid state when setting animation");
        }
    }

    /// <summary>
    /// Call this before destroying the object so the managers stop holding references to it. The
    /// pause subscription is on this object's own event and is left in place.
    /// </summary>
    public void CleanUpForDestruction()
    {
        this.gameManager.GameStateChanged -= new GameStateChangedEventHandler(OnGameStateChanged);
        this.playerManager.PlayerStateChanged -= new PlayerStateChangedEventHandler(OnPlayerStateChanged);
        this.inputManager.SpinInputPhaseChanged -= new SpinInputPhaseChangedEventHandler(inputManager_SpinInputPhaseChanged);
    }

   
}
