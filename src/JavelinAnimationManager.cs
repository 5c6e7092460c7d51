/*
 * Plays the javelin thrower's legacy Animation clips in response to game-state, player-state and
 * pause events. Awake caches each clip's AnimationState by name and subscribes to all three
 * events. CleanUpForDestruction removes the game and player subscriptions. One-shot clips run in
 * coroutines that wait for the clip's length and then advance either the player state or the game
 * state. Run-up and throw clips are blended in with speed 0, so SetAnimationTimePoint chooses
 * their frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Common.InGame;
using Common.InGameInterfaces;

using UnityEngine;

public class JavelinAnimationManager : AnimationManagerBase {
	
	
	private JavelinEvent.IJavelinPlayerManager playerManager;
	
	private IGameManager gameManager;
	
	AnimationState IdleAnimation;
	AnimationState IdleToReadyAnimation;
	AnimationState ReadyLoopAnimation;
	AnimationState RunUpAnimation;
	AnimationState ThrowNormalAnimation;
	AnimationState ThrowLateAnimation;
	AnimationState ThrowEarlyAnimation;
	AnimationState ThrowSuccessAnimation;
	AnimationState ThrowFailAnimation;
	AnimationState WaitingToLandAnimation;
	

	private void Awake(){
		// These names must match clips on this object's Animation component, because every later
		// Play and property access goes through the cached states.
		IdleAnimation = animation["javelin_idle"];
		IdleToReadyAnimation = animation["javelin_idle_ready"];
		ReadyLoopAnimation = animation["javelin_ready_loop"];
		RunUpAnimation = animation["javelin_run_up"];
		ThrowNormalAnimation = animation["javelin_throw_normal"];
		ThrowLateAnimation = animation["javelin_throw_late"];
		ThrowEarlyAnimation = animation["javelin_throw_early"];
		ThrowSuccessAnimation = animation["javelin_throw_success"];
		ThrowFailAnimation = animation["javelin_throw_fail"];	
		WaitingToLandAnimation = animation["javelin_watch_throw"];
		
		playerManager = JavelinEvent.SingletonManager.GetPlayerManager();
		gameManager  = Common.InGame.CommonSingletonManager.GetGameManager();
		
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		PausedStateChanged += OnPauseStateChanged;
			
	}
	
	
	/// <summary>
	/// Only the countdown case acts: it freezes or resumes the idle-to-ready clip. The in-game
	/// waiting case deliberately does nothing.
	/// </summary>
	private void OnPauseStateChanged(bool paused){
		if(gameManager.CurrentGameState == GameState.Countdown){
			TogglePauseCurrentAnimation(IdleToReadyAnimation,paused);
		}else if(gameManager.CurrentGameState == GameState.InGame 
				 && playerManager.PlayerState == JavelinEvent.PlayerStateEnum.Waiting  ){
				//Do Nothing
		}
	}
		
	
	/// <summary>
	/// Pausing sets playback speed to 0, and resuming always sets it to 1.
	/// </summary>
	private void TogglePauseCurrentAnimation(AnimationState aniState,bool paused){
		if(paused){
			aniState.speed = 0;
		}else{
			aniState.speed = 1;
		}
	}
	
	private void OnGameStateChanged(GameState gameState)
	{
		switch (gameState) {
		case GameState.None:
					break;
		case GameState.NewGame:
					break;
		case GameState.LoadGame:
					break;
		case GameState.PreGame:
					break;
		case GameState.Countdown:
				IdleAnimation.wrapMode = WrapMode.Loop;
				animation.Play(IdleAnimation.name);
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
	/// Plays the clip, waits its length in seconds, then assigns the given player state.
	/// IdelToReady uses this to move on to Waiting once its clip ends.
	/// </summary>
	private IEnumerator PlayThenTransitionPlayerState (AnimationState state,JavelinEvent.PlayerStateEnum playerstate){
					
				animation.Play(state.name);
				
				yield return new WaitForSeconds(state.length);
				
				playerManager.PlayerState = playerstate;
				
	}
	
	
	internal void OnPlayerStateChanged(JavelinEvent.PlayerStateEnum playerState)
	{
		switch (playerState) {
			
			case JavelinEvent.PlayerStateEnum.None:
					break;
			case JavelinEvent.PlayerStateEnum.IdelToReady:
 					 
					StartCoroutine(PlayThenTransitionPlayerState(IdleToReadyAnimation,
					                                               JavelinEvent.PlayerStateEnum.Waiting));
					
					break;
			case JavelinEvent.PlayerStateEnum.Waiting:
					ReadyLoopAnimation.wrapMode = WrapMode.Loop;
					animation.Play(ReadyLoopAnimation.name);
										
					break;
			case JavelinEvent.PlayerStateEnum.RunUp:
					// The run-up fades in from the ready loop through the base-class
					// SetBlendingParameters and BlendAnimations. Setting speed to 0 stops it
					// advancing by itself, so SetAnimationTimePoint drives its frame.
					SetBlendingParameters(ReadyLoopAnimation,RunUpAnimation);
					StartCoroutine(BlendAnimations());
			
					RunUpAnimation.blendMode = AnimationBlendMode.Blend;
					RunUpAnimation.speed = 0;
					
					break;
					
			case JavelinEvent.PlayerStateEnum.ThrowLate:
					SetBlendingParameters(RunUpAnimation,ThrowLateAnimation);
					StartCoroutine(BlendAnimations());

					ThrowLateAnimation.blendMode = AnimationBlendMode.Blend;
					ThrowLateAnimation.speed = 0;
					break;

			case JavelinEvent.PlayerStateEnum.ThrowFailure:
					// Failure, early throw and success each play once, then hand control to the
					// game-state flow.
					StartCoroutine(PlayThenTransitionGameState(ThrowFailAnimation));
					
					break;
			case JavelinEvent.PlayerStateEnum.ThrowEarly:
					
					StartCoroutine(PlayThenTransitionGameState(ThrowEarlyAnimation));
					break;
			case JavelinEvent.PlayerStateEnum.ThrowNormal:
					SetBlendingParameters(RunUpAnimation,ThrowNormalAnimation);
					StartCoroutine(BlendAnimations());
			

					ThrowNormalAnimation.blendMode = AnimationBlendMode.Blend;
					ThrowNormalAnimation.speed = 0;
					break;
			case JavelinEvent.PlayerStateEnum.ThrowSuccess:
					StartCoroutine(PlayThenTransitionGameState(ThrowSuccessAnimation));
					break;
			case JavelinEvent.PlayerStateEnum.WaitingToLand:
					// Once plays the watch clip a single time instead of looping it like the ready
					// and idle clips.
					WaitingToLandAnimation.wrapMode = WrapMode.Once;
					animation.Play(WaitingToLandAnimation.name);
					break;
			
		}
	}
	
	private IEnumerator PlayThenTransitionGameState(AnimationState state){
		state.wrapMode = WrapMode.Once;
		animation.Play(state.name);
				
		yield return new WaitForSeconds(state.length);
				
			// In Wi-Fi multiplayer only the server advances the game state. In every other mode
			// this device advances it.
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				gameManager.IsServer){
					gameManager.TransitionGameState();
			}
	}
	
	
	/// <summary>
	/// Starts the clip and returns its length in seconds.
	/// </summary>
	private float PlayerAnimationToLengthTest(AnimationState anim){
		animation.Play(anim.name);
		
		return anim.length;
	}


	internal void SetAnimationTimePoint(JavelinEvent.PlayerStateEnum playerState,float timePoint){
		//Number must be between 0 and 1
		timePoint %= 1;
		
		AnimationState currentAnimationState = GetAnimationStateForState(playerState);
		
		currentAnimationState.normalizedTime = timePoint;
	}
	
	/// <summary>
	/// Only RunUp and the three throw states have a scrubbable clip; any other state throws.
	/// </summary>
	private AnimationState GetAnimationStateForState(JavelinEvent.PlayerStateEnum state){
		switch (state) {
		case JavelinEvent.PlayerStateEnum.RunUp:
			return RunUpAnimation;
		case JavelinEvent.PlayerStateEnum.ThrowLate:
			return ThrowLateAnimation;
		case JavelinEvent.PlayerStateEnum.ThrowNormal:
			return ThrowNormalAnimation;
		case JavelinEvent.PlayerStateEnum.ThrowEarly:
			return ThrowEarlyAnimation ;

		default:
			throw new System.Exception("Invalid state when setting animation");

		}
	}


	/// <summary>
	/// Plays the looping idle clip, the same setup the countdown game state uses.
	/// </summary>
	public void ResetToIdle()
	{
			IdleAnimation.wrapMode = WrapMode.Loop;
			animation.Play(IdleAnimation.name);
	}

	public void CleanUpForDestruction()
	{
		gameManager.GameStateChanged -= OnGameStateChanged;
		playerManager.PlayerStateChanged -= OnPlayerStateChanged;
	}

}
