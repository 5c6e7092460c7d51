/*
 * Drives the pole-vault character's legacy Animation component from game and player state events.
 * Awake looks up each clip state by name and subscribes to those events. Each player-state change
 * blends from the preceding clip into the next one and freezes the new clip at speed 0. Its
 * position is then set from outside through SetAnimationTimePoint, which maps the player state to
 * its clip and writes a normalized time. CleanUpForDestruction removes the subscriptions made in
 * Awake.
 */
using UnityEngine;
using System.Collections;

using PolevaultEvent;
using Common.InGame;
using Common.InGameInterfaces;

/// <summary>
/// Class that manages animaitons in the polevault event
/// It is capable of manging transitions for the previous state and the next animation to play 
/// </summary>
public class PolevaultAnimationManager : AnimationManagerBase
{
    /// <summary>
    /// Both managers are fetched in Awake, and the handlers subscribed to them are removed again in
    /// CleanUpForDestruction.
    /// </summary>
    private IPolevaultPlayerManager playerManager;
    private IGameManager gameManager;

    #region Animation states
    /// <summary>
    /// Cached AnimationState handles, so playing and seeking don't repeat the string lookups.
    /// </summary>
    private AnimationState IdleAnimation;
    private AnimationState IdleToStartAnimation;
    private AnimationState RunningAnimation;
    private AnimationState LowerPoleAnimation;
    private AnimationState RunningPoleAnimation;
    private AnimationState JumpEarlyAnimation;
    private AnimationState JumpLateAnimation;
    private AnimationState StartJumpAnimation;
    private AnimationState JumpOverAnimation;
    private AnimationState JumpSuccessAnimation;
    private AnimationState JumpFailAnimation;
    #endregion

    private void Awake()
    {
        // Each state is looked up by clip name on the legacy Animation component, so these strings
        // must match the clip names on the model.
        IdleAnimation = animation["pv_idle"];
        IdleToStartAnimation = animation["pv_idle_to_start"];
        RunningAnimation = animation["pv_run_loop"];
        LowerPoleAnimation = animation["pv_lower_pole"];
        RunningPoleAnimation = animation["pv_pole_down_loop"];
        JumpEarlyAnimation = animation["pv_jump_early"];
        JumpLateAnimation = animation["pv_jump_late"];
        StartJumpAnimation = animation["pv_start_jump"];
        JumpOverAnimation = animation["pv_jump_over"];
        JumpSuccessAnimation = animation["pv_jump_success"];
        JumpFailAnimation = animation["pv_jump_fail"];

        playerManager = SingletonManager.GetPlayerManager();
        gameManager = CommonSingletonManager.GetGameManager();

        // Every subscription here has a matching unsubscription in CleanUpForDestruction, which
        // must be called before destruction.
        gameManager.GameStateChanged += this.OnGameStateChanged;
        playerManager.PlayerStateChanged += this.OnPlayerStateChanged;

        PausedStateChanged += this.OnPauseStateChanged;
    }

    private void OnPauseStateChanged(bool paused)
    {
    }

    /// <summary>
    /// A speed of 0 freezes the given state where it is, and 1 resumes normal playback.
    /// </summary>
    private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
    {
        if (paused)
            aniState.speed = 0f;
        else
            aniState.speed = 1f;
    }

    private void OnGameStateChanged(GameState gameState)
    {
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
                // Only the Countdown state causes an animation action here, and every other game
                // state is ignored.
                StartCoroutine(StartAnimationsAndSetVisibleFlag());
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

    private IEnumerator StartAnimationsAndSetVisibleFlag()
    {
        // Plays idle once, then after the frame ends turns off animateOnlyIfVisible so the
        // character keeps animating even when it is off screen.
        IdleAnimation.wrapMode = WrapMode.Once;
        animation.Play(IdleAnimation.name);
        yield return new WaitForEndOfFrame();
        animation.animateOnlyIfVisible = false;
    }

    internal void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.IdelToReady:
                // StartCoroutine runs BlendAnimations up to its first yield before the next two
                // lines, so the target's blend mode and zero speed are set afterwards. The zero
                // speed stops the clip advancing on its own, leaving its frame to
                // SetAnimationTimePoint.
                SetBlendingParameters(IdleAnimation, IdleToStartAnimation);
                StartCoroutine(BlendAnimations());
                IdleToStartAnimation.blendMode = AnimationBlendMode.Blend;
                IdleToStartAnimation.speed = 0f;
                break;
            case PlayerStateEnum.Running:
                SetBlendingParameters(IdleToStartAnimation, RunningAnimation);
                StartCoroutine(BlendAnimations());
                RunningAnimation.blendMode = AnimationBlendMode.Blend;
                RunningAnimation.speed = 0f;
                break;
            case PlayerStateEnum.LowerPole:
                SetBlendingParameters(RunningAnimation, LowerPoleAnimation);
                StartCoroutine(BlendAnimations());
                LowerPoleAnimation.blendMode = AnimationBlendMode.Blend;
                LowerPoleAnimation.speed = 0f;
                break;
            case PlayerStateEnum.RunningPole:
                SetBlendingParameters(LowerPoleAnimation, RunningPoleAnimation);
                StartCoroutine(BlendAnimations());
                RunningPoleAnimation.blendMode = AnimationBlendMode.Blend;
                RunningPoleAnimation.speed = 0f;
                break;
            case PlayerStateEnum.JumpEarly:
                // JumpEarly, JumpLate and StartJump all blend out of the running-with-pole clip,
                // whereas JumpSuccess and JumpFail blend out of JumpOver.
                SetBlendingParameters(RunningPoleAnimation, JumpEarlyAnimation);
                StartCoroutine(BlendAnimations());
                JumpEarlyAnimation.blendMode = AnimationBlendMode.Blend;
                JumpEarlyAnimation.speed = 0f;
                break;
            case PlayerStateEnum.JumpLate:
                SetBlendingParameters(RunningPoleAnimation, JumpLateAnimation);
                StartCoroutine(BlendAnimations());
                JumpLateAnimation.blendMode = AnimationBlendMode.Blend;
                JumpLateAnimation.speed = 0f;
                break;
            case PlayerStateEnum.StartJump:
                SetBlendingParameters(RunningPoleAnimation, StartJumpAnimation);
                StartCoroutine(BlendAnimations());
                StartJumpAnimation.blendMode = AnimationBlendMode.Blend;
                StartJumpAnimation.speed = 0f;
                break;
            case PlayerStateEnum.JumpOver:
                SetBlendingParameters(StartJumpAnimation, JumpOverAnimation);
                StartCoroutine(BlendAnimations());
                JumpOverAnimation.blendMode = AnimationBlendMode.Blend;
                JumpOverAnimation.speed = 0f;
                break;
            case PlayerStateEnum.JumpSuccess:
                SetBlendingParameters(JumpOverAnimation, JumpSuccessAnimation);
                StartCoroutine(BlendAnimations());
                JumpSuccessAnimation.blendMode = AnimationBlendMode.Blend;
                JumpSuccessAnimation.speed = 0f;
                break;
            case PlayerStateEnum.JumpFail:
                SetBlendingParameters(JumpOverAnimation, JumpFailAnimation);
                StartCoroutine(BlendAnimations());
                JumpFailAnimation.blendMode = AnimationBlendMode.Blend;
                JumpFailAnimation.speed = 0f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits the clip's length in seconds, which matches its playing time only at speed 1, and then
    /// advances the game state.
    /// </summary>
    private IEnumerator PlayThenTransitionGameState(AnimationState state)
    {
        state.wrapMode = WrapMode.Once;
        animation.Play(state.name);

        yield return new WaitForSeconds(state.length);
        gameManager.TransitionGameState();
    }

    #region functions for normalized time setting
    /// <summary>
    /// Starts the clip and returns its length in seconds.
    /// </summary>
    private float PlayerAnimationToLengthTest(AnimationState anim)
    {
        animation.Play(anim.name);
        return anim.length;
    }
    #endregion

    #region Check functions

    internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint)
    {
        // Wraps the time into one cycle, so 1.25 becomes 0.25 and 1.0 becomes 0. C# remainder
        // keeps the sign, so a negative input stays negative.
        timePoint %= 1.0f;
        AnimationState animState = GetAnimationStateForState(playerState);
        animState.normalizedTime = timePoint;
    }

    #endregion

    #region utilities

    /// <summary>
    /// Maps a player state to its cached clip. None, and any state without a case, reaches the
    /// throw below.
    /// </summary>
    private AnimationState GetAnimationStateForState(PlayerStateEnum state)
    {
        switch (state)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Idle:
                return IdleAnimation;
            case PlayerStateEnum.IdelToReady:
                return IdleToStartAnimation;
            case PlayerStateEnum.Running:
                return RunningAnimation;
            case PlayerStateEnum.LowerPole:
                return LowerPoleAnimation;
            case PlayerStateEnum.RunningPole:
                return RunningPoleAnimation;
            case PlayerStateEnum.JumpEarly:
                return JumpEarlyAnimation;
            case PlayerStateEnum.JumpLate:
                return JumpLateAnimation;
            case PlayerStateEnum.StartJump:
                return StartJumpAnimation;
            case PlayerStateEnum.JumpOver:
                return JumpOverAnimation;
            case PlayerStateEnum.JumpSuccess:
                return JumpSuccessAnimation;
            case PlayerStateEnum.JumpFail:
                return JumpFailAnimation;
            default:
                break;
        }
        throw new System.Exception("Invalid state when setting animation");
    }

    /// <summary>
    /// Plays the idle animation after removing any blending
    /// </summary>
    public void ResetToIdle()
    {
        // Looping idle is played with Animation.Play, which by default stops the other animations
        // on the same layer.
        IdleAnimation.wrapMode = WrapMode.Loop;
        animation.Play(IdleAnimation.name);
    }

    #endregion

    public void CleanUpForDestruction()
    {
        // Removes the three handlers added in Awake, so the managers' events no longer call into
        // this component after it is gone.
        gameManager.GameStateChanged -= this.OnGameStateChanged;
        playerManager.PlayerStateChanged -= this.OnPlayerStateChanged;

        PausedStateChanged -= this.OnPauseStateChanged;
    }
}
