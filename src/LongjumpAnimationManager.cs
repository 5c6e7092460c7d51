/*
 * Drives the long jumper's legacy Animation component from game state and player state events.
 * Awake caches the named clip states and subscribes to both managers. The countdown plays
 * idle_to_ready; the ready, run and jump clips are frozen at speed zero and scrubbed through
 * SetAnimationTimePoint. Landing, early jump and no jump each play once and then advance the game
 * state. Blends between clips go through the base class's SetBlendingParameters and
 * BlendAnimations coroutine, and CleanUpForDestruction removes the two manager subscriptions.
 */
using UnityEngine;
using System.Collections;
using LongjumpEvent;
using Common.InGame;
using Common.InGameInterfaces;

/// <summary>
/// The longjump event is a little complex, with a few animations that need blending in and out
/// As such, there is a fair bit more logic here then usual for this type of thing.
/// </summary>
public class LongjumpAnimationManager : AnimationManagerBase
{
    ILongjumpPlayerManager playerManager;
    IGameManager gameManager;

    #region AnimationStates

    AnimationState IdleAnimation, IdleToReadyAnimation;

    AnimationState RunLoopAnimation;
    AnimationState JumpAnimation;
    AnimationState SuccessAnimation, FailAnimation;
    AnimationState JumpTooEarlyAnimation;
    AnimationState ReadyToRunAnimation;
    AnimationState LandAndTurnAnimation;
    AnimationState NoJumpAnimation;

    #endregion

    void Awake()
    {
        // Each state is looked up once by clip name; a name that is missing from the Animation
        // component gives null here and fails later when the state is used.
        IdleAnimation = animation["idle"];
        IdleToReadyAnimation = animation["idle_to_ready"];

        RunLoopAnimation = animation["run_loop"];
        JumpAnimation = animation["jump"];
        SuccessAnimation = animation["success"];
        FailAnimation = animation["fail"];
        JumpTooEarlyAnimation = animation["jump_too_early"];
        ReadyToRunAnimation = animation["ready_to_run"];
        LandAndTurnAnimation = animation["land_and_turn"];
        NoJumpAnimation = animation["no_jump"];

        playerManager = SingletonManager.GetPlayerManager();
        gameManager = CommonSingletonManager.GetGameManager();
        gameManager.GameStateChanged += OnGameStateChanged;

        playerManager.PlayerStateChanged += OnPlayerStateChanged;

        PausedStateChanged += OnPauseStateChanged;
    }

    #region Event handlers

    private void OnPauseStateChanged(bool paused)
    {
        // A speed of 0 freezes a clip where it is and 1 resumes normal playback.
        JumpTooEarlyAnimation.speed = (paused ? 0 : 1);
        IdleAnimation.speed = (paused ? 0 : 1);
        IdleToReadyAnimation.speed = (paused ? 0 : 1);
        SuccessAnimation.speed = (paused ? 0 : 1);
        FailAnimation.speed = (paused ? 0 : 1);
        JumpTooEarlyAnimation.speed = (paused ? 0 : 1);
        LandAndTurnAnimation.speed = (paused ? 0 : 1);
        NoJumpAnimation.speed = (paused ? 0 : 1);
    }

    private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
    {
        if (paused) {
            aniState.speed = 0;   
        } else {
            aniState.speed = 1;
        }
    }

    void OnGameStateChanged(GameState gameState)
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
                // WrapMode.Once plays idle_to_ready a single time when the countdown begins;
                // ReadyToRun later blends out of this clip.
                IdleToReadyAnimation.wrapMode = WrapMode.Once;
                animation.Play(IdleToReadyAnimation.name);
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

    internal void OnPlayerStateChanged(PlayerStateEnum playerState) {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.ReadyToRun:
                // The blend starts from IdleToReady, so it follows on from the countdown clip; the
                // target clip is then frozen so it can be scrubbed.
                SetBlendingParameters(IdleToReadyAnimation, ReadyToRunAnimation);
                StartCoroutine(BlendAnimations());
                ReadyToRunAnimation.blendMode = AnimationBlendMode.Blend;
                ReadyToRunAnimation.speed = 0; //Setting to zero so that we can control the normalised time when we update during update loop
                break;
            case PlayerStateEnum.Running:
                // Running switches to run_loop outright instead of blending: ready_to_run is
                // disabled at zero weight and run_loop takes full weight before it is frozen for
                // scrubbing.
                ReadyToRunAnimation.weight = 0f;
                ReadyToRunAnimation.enabled = false;
                RunLoopAnimation.weight = 1f;
                RunLoopAnimation.enabled = true;
                RunLoopAnimation.blendMode = AnimationBlendMode.Blend;
                RunLoopAnimation.speed = 0; //Setting to zero so that we can control the normalised time when we update during update loop   
                break;
            case PlayerStateEnum.Jumping:
                // The jump blends out of run_loop, and the jump clip is then frozen so it can be
                // scrubbed.
                SetBlendingParameters(RunLoopAnimation, JumpAnimation);
                StartCoroutine(BlendAnimations());
                JumpAnimation.blendMode = AnimationBlendMode.Blend;
                JumpAnimation.speed = 0; //Setting to zero so that we can control the normalised time when we update during update loop
                break;
            case PlayerStateEnum.Landing:
                StartCoroutine(LandingSequenceCoroutine());
                break;
            case PlayerStateEnum.LandSuccess:
                break;
            case PlayerStateEnum.LandFail:
                break;
            case PlayerStateEnum.JumpEarly:
                StartCoroutine(PlayThenTransitionGameState(JumpTooEarlyAnimation));
                break;
            case PlayerStateEnum.NoJump:
                StartCoroutine(PlayThenTransitionGameState(NoJumpAnimation));
                break;
            default:
                break;
        }
    }

    IEnumerator PlayThenTransitionGameState(AnimationState state)
    {
        state.wrapMode = WrapMode.Once;
        animation.Play(state.name);
        yield return new WaitForSeconds(state.length);
        // Outside wifi multiplayer the local game advances itself; in wifi multiplayer only the
        // server calls TransitionGameState.
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
        {
            gameManager.TransitionGameState();
        }
    }

    /// <summary>
    /// land_and_turn plays to its end, then the success clip starts, and the game state advances at
    /// once without waiting for that clip to finish.
    /// </summary>
    IEnumerator LandingSequenceCoroutine()
    {
        LandAndTurnAnimation.wrapMode = WrapMode.Once;
        animation.Play(LandAndTurnAnimation.name);
        yield return new WaitForSeconds(LandAndTurnAnimation.length);
        SuccessAnimation.wrapMode = WrapMode.Once;
        animation.Play(SuccessAnimation.name);

        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
        {
            gameManager.TransitionGameState();
        }
    }

    float PlayerAnimationToLengthTest(AnimationState anim) {
        animation.Play(anim.name);
        return anim.length;
    }

    internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint)
    {
        // Only the fractional part is kept: 1.25 becomes 0.25 and 2.0 becomes 0. A negative input
        // stays negative, because C# % keeps the sign of the dividend.
        timePoint = timePoint % 1;
        AnimationState anim = GetAnimationStateForState(playerState);
        anim.normalizedTime = timePoint;
    }

    private AnimationState GetAnimationStateForState(PlayerStateEnum state)
    {
        // Only the three scrubbed states have a clip; every other state, including landing and
        // early jump, falls through to the exception.
        switch (state)
        {
            case PlayerStateEnum.ReadyToRun:
                return ReadyToRunAnimation;
            case PlayerStateEnum.Running:
                return RunLoopAnimation;
            case PlayerStateEnum.Jumping:
                return JumpAnimation;
            case PlayerStateEnum.Landing:
            case PlayerStateEnum.LandSuccess:
            case PlayerStateEnum.LandFail:
            case PlayerStateEnum.JumpEarly:
            case PlayerStateEnum.NoJump:
            default:
                break;
        }
        throw new System.Exception("Invalid state when setting animation");

    }
    #endregion

    public void ResetToIdle()
    {
        // The idle clip loops until another Play call replaces it.
        IdleAnimation.wrapMode = WrapMode.Loop;
        animation.Play(IdleAnimation.name);
    }

    public void CleanUpForDestruction()
    {
        // Removes the game manager and player manager subscriptions, so those managers stop
        // calling into this component once it is gone.
        gameManager.GameStateChanged -= OnGameStateChanged;
        playerManager.PlayerStateChanged -= OnPlayerStateChanged;
    }
}
