/*
 * Drives a hundred metres runner's animations from game and player state events. Awake looks up
 * the named clips. InitialiseAnimationManager must be called afterwards, with IsDummy already set,
 * because IsDummy chooses between the real player manager and the dummy player manager as the
 * event source. Countdown plays an intro followed by a ready loop. Running states freeze clip
 * speed so their frames are driven through SetAnimationTimePoint. Win and Lose finish by moving
 * the game on, and only the real player does this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HundredMetresEvent;
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;

public class HundredMetresAnimationManager : AnimationManagerBase {
	
	private IHundredMetresPlayerManager playerManager;
	private HundredMetresDummyPlayerManager dummyPlayerManager;
	private HundredMetresNetworkManager networkManager;
	private IGameManager gameManager;
	
	//Idle loop
	private AnimationState IdleAnimation;
	
	//Map to Countdown Prepare State
	private AnimationState IdleToReadyAnimation;
	
	//Countdown Ready State
	private AnimationState ReadyLoop;
	
	//Countdown Start State
	private AnimationState ReadyToSet;
	
	//Running State
	private AnimationState StartSprinting;
	private AnimationState RunLoop;
	private AnimationState CrossLine;
	
	//Running Finish State
	private AnimationState SlowDown;
	
	//Finish State
	private AnimationState Win;
	private AnimationState Lose;
	
	public bool IsDummy { get; set; }

	void Awake() {
		//Initialise the animations for the player - setting animation variables with names
		IdleAnimation = animation["idle"];
		
		IdleToReadyAnimation = animation["idle_to_ready"];
		
		ReadyLoop = animation["ready_loop"];
		
		ReadyToSet = animation["ready_to_set"];
		
		StartSprinting = animation["start_sprinting"];
		RunLoop = animation["run_loop"];
		CrossLine = animation["cross_line"];
		
		SlowDown = animation["slow_down"];
		
		Win = animation["win"];
		Lose = animation["lose"];
	}
	
	/// <summary>
	/// Subscribes to the game, player and pause events. CleanUpForDestruction undoes the game and
	/// player subscriptions.
	/// </summary>
	public void InitialiseAnimationManager () {
		gameManager = CommonSingletonManager.GetGameManager();
		gameManager.GameStateChanged += OnGameStateChanged;
		
		if(!IsDummy) {
			networkManager = SingletonManager.GetHundredMetresNetworkManager();		
			playerManager = SingletonManager.GetPlayerManager();
			playerManager.PlayerStateChanged += OnPlayerStateChanged;
		}
		else {
			dummyPlayerManager = SingletonManager.GetHundredMetresDummyPlayerManager();
			dummyPlayerManager.PlayerStateChanged += OnPlayerStateChanged;
		}
		
		PausedStateChanged += OnPauseStateChanged;
	}
	
	/// <summary>
	/// Pausing only freezes the idle-to-ready clip, and only during Countdown. Other clips keep
	/// their speed.
	/// </summary>
	void OnPauseStateChanged (bool paused) {
		if(gameManager.CurrentGameState == GameState.Countdown) {
			TogglePauseCurrentAnimation(IdleToReadyAnimation, paused);
		}
	}
	
	void TogglePauseCurrentAnimation (AnimationState aniState, bool paused) {
		if(paused) {
			aniState.speed = 0f;
		}
		else {
			aniState.speed = 1f;	
		}
	}
	
	void OnGameStateChanged(GameState gameState) {
		switch (gameState) {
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
				StartCoroutine(PlayStartAnimationsInSequence());
				break;
			case GameState.InGame:
				break;
			case GameState.PostGame:
				break;
			case GameState.EventSummary:
				break;
		}
	}
	
	/// <summary>
	/// For the real player the intro plays at 0.75 speed, and the wait is stretched by 1.33, close
	/// to 1/0.75. A 2 s clip waits 2.66 s against about 2.67 s of playback. The dummy waits the
	/// plain length.
	/// </summary>
	IEnumerator PlayStartAnimationsInSequence () {
		
		float length = IdleToReadyAnimation.length;
		if(!IsDummy) {
			IdleToReadyAnimation.speed = 0.75f;
			length *= 1.33f; //Our speed is 0.75x, so the animation plays for longer
		}
		
		animation.Play(IdleToReadyAnimation.name);
		
		yield return new WaitForSeconds(length);
		
		// After the intro, the ready loop replaces it and keeps looping. The flag then tells other
		// code that the start sequence is done.
		ReadyLoop.wrapMode = WrapMode.Loop;
		animation.clip = ReadyLoop.clip;
		animation.Play();
		
		StartingAnimationsFinished = true;
	}
	
	private bool startingAnimationsFinished = false;
	public bool StartingAnimationsFinished {
		get {
			return startingAnimationsFinished;
		}
		set {
			startingAnimationsFinished = value;
		}
	}
	
	internal void OnPlayerStateChanged(PlayerStateEnum playerState) {
		switch (playerState) {
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.ReadyToSet:
				animation.clip = ReadyToSet.clip;
				animation.Play();
				break;
			// Speed 0 stops Unity from advancing the clip. Its frame comes only from
			// SetAnimationTimePoint.
			case PlayerStateEnum.StartingToRun:
				ReadyToSet.weight = 0f;
				ReadyToSet.enabled = false;
				
				StartSprinting.weight = 1f;
				StartSprinting.enabled = true;
				StartSprinting.blendMode = AnimationBlendMode.Blend;
				StartSprinting.speed = 0f;
				break;
			case PlayerStateEnum.Running:
				StartSprinting.weight = 0f;
				StartSprinting.enabled = false;
				
				RunLoop.weight = 1f;
				RunLoop.enabled = true;
				RunLoop.blendMode = AnimationBlendMode.Blend;
				RunLoop.speed = 0f;
				break;
			case PlayerStateEnum.CrossLine:
				// CrossLine is blended over RunLoop by the base coroutine, and its speed stays 0
				// for the same reason.
				SetBlendingParameters(RunLoop, CrossLine);
				StartCoroutine(BlendAnimations());
				
				CrossLine.blendMode = AnimationBlendMode.Blend;
				CrossLine.speed = 0f; //This is NOT how we set the secondary animation as the speed is used as a modifier by the blending function
				break;
			case PlayerStateEnum.SlowDown:
				animation.clip = SlowDown.clip;
				animation.Play();
				break;
			case PlayerStateEnum.Win:
				StartCoroutine(PlayThenTransitionGameState(Win));
				break;
			case PlayerStateEnum.Lose:
				StartCoroutine(PlayThenTransitionGameState(Lose));
				break;
		}	
	}
	
	/// <summary>
	/// Waits for the clip to finish. In wifi multiplayer the player marks itself finished and
	/// notifies the other side, and only the server moves the game on, once both players are done.
	/// In other modes it moves on directly. Dummies never transition.
	/// </summary>
	IEnumerator PlayThenTransitionGameState(AnimationState state) {
		
		animation.clip = state.clip;
		animation.Play();
		yield return new WaitForSeconds(state.length);
		
		if(!IsDummy) {
			if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
				playerManager.HaveIFinishedEvent = true;
				networkManager.SendFinishedInGameMessage();
				
				if(gameManager.IsServer && playerManager.HaveTheyFinishedEvent) {
					gameManager.TransitionGameState();
				}
			}
			else {
				gameManager.TransitionGameState();
			}
		}
	}
	
	internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint) {
		
		// Wraps the value into one loop. For example, 1.25 becomes 0.25; C# keeps the sign, so
		// −0.25 stays −0.25.
		timePoint = timePoint %1;
		
		AnimationState state = GetAnimationStateForState(playerState);
		state.normalizedTime = timePoint;
	}
	
	/// <summary>
	/// Only StartingToRun, Running, CrossLine, SlowDown and Win map to a clip. None, ReadyToSet and
	/// Lose fall through to the exception.
	/// </summary>
	private AnimationState GetAnimationStateForState(PlayerStateEnum state) {
		switch (state) {
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.ReadyToSet:
				break;
			case PlayerStateEnum.StartingToRun:
				return StartSprinting;
			case PlayerStateEnum.Running:
				return RunLoop;
			case PlayerStateEnum.CrossLine:
				return CrossLine;
			case PlayerStateEnum.SlowDown:
				return SlowDown;
			case PlayerStateEnum.Win:
				return Win;
			case PlayerStateEnum.Lose:
				break;
		}
		
		throw new Exception("Invalid state when setting animation");
	}

	public void ResetToIdle () {
		IdleAnimation.wrapMode = WrapMode.Loop;
		animation.Play(IdleAnimation.name);
	}
	
	/// <summary>
	/// Uses IsDummy to find which manager it subscribed to, so IsDummy must not change after
	/// initialisation.
	/// </summary>
	public void CleanUpForDestruction () {
		gameManager.GameStateChanged -= OnGameStateChanged;
		
		if(!IsDummy) {
			playerManager.PlayerStateChanged -= OnPlayerStateChanged;
		}
		else {
			dummyPlayerManager.PlayerStateChanged -= OnPlayerStateChanged;
		}
	}
}
