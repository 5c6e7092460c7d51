/*
 * Drives a runner model's legacy Animation component through the 400 m race. Awake caches the
 * named AnimationStates. InitialiseAnimationManager subscribes to game-state, pause and
 * player-state events, and those events pick which clip plays or which state is enabled at full
 * weight and frozen. In the running states speed is set to zero, so the owner scrubs the pose
 * through SetAnimationTimePoint and the clips never advance on their own. IsDummy must be set
 * before InitialiseAnimationManager, because it picks the player-state source and whether
 * finishing is reported.
 */
using UnityEngine;
using System.Collections;

public class FourHundredAnimationManager : AnimationManagerBase 
{
	private FourHundredEvent.IFourHundredPlayerManager playerManager;
	private Common.InGameInterfaces.IGameManager gameManager;
	private FourHundredDummyPlayerManager dummyPlayerManager;
	private FourHundredNetworkManager networkManager;

	/// <summary>
	/// Read by InitialiseAnimationManager, PlayStartAnimationsInSequence,
	/// PlayThenTransitionGameState and CleanUpForDestruction. When true, this instance follows the
	/// dummy player manager, skips the slowed countdown and skips all finish reporting.
	/// </summary>
	public bool IsDummy { get; set; }


	// Animation boys
	private AnimationState IdleAnimation;
	private AnimationState IdleToReadyAnimation;
	private AnimationState ReadyLoop;
	private AnimationState ReadyToSet;
	private AnimationState StartSprinting;
	private AnimationState RunLoop;
	private AnimationState CrossLine;
	private AnimationState SlowDown;
	private AnimationState Win;
	private AnimationState Lose;

	/// <summary>
	/// Becomes true only after the idle-to-ready wait ends and the ready loop has started.
	/// </summary>
	private bool startingAnimationsFinished;


	// Use this for initialization
	void Awake () 
	{

		// Each state is looked up by clip name, so these names must match clips present on the
		// model's Animation component.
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

	public void InitialiseAnimationManager()
	{
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		// The subscriptions are made here rather than in Awake, after the creator has assigned
		// IsDummy, so the player-state source below can depend on it.
		gameManager.GameStateChanged += OnGameStateChanged;

		if(!IsDummy)
		{
			networkManager = FourHundredEvent.SingletonManager.GetFourHundredNetworkManager();
			playerManager = FourHundredEvent.SingletonManager.GetPlayerManager();	
			playerManager.PlayerStateChanged += OnPlayerStateChanged;
		}
		else
		{
			dummyPlayerManager = FourHundredEvent.SingletonManager.GetFourHundredDummyPlayerManager();
			dummyPlayerManager.PlayerStateChanged += OnPlayerStateChanged;
		}

		// PausedStateChanged comes from the base class.
		PausedStateChanged += OnPauseStateChanged;
	}

	void OnPauseStateChanged(bool paused)
	{
		// Only the countdown clip is frozen or resumed; pausing in any other game state leaves
		// animation speeds untouched.
		if(gameManager.CurrentGameState == Common.InGame.GameState.Countdown)
		{
			TogglePauseCurrentAnimation(IdleToReadyAnimation, paused);
		}
	}


	/// <summary>
	/// Resuming always sets speed to 1. A 0.75 countdown speed set earlier is therefore replaced by
	/// normal speed after an unpause.
	/// </summary>
	private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
	{
		if(paused)
		{
			aniState.speed = 0;
		}
		else
		{
			aniState.speed = 1f;
		}
	}

	void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch(gameState)
		{
		case Common.InGame.GameState.InGame:
			break;


		case Common.InGame.GameState.Countdown:
			// The countdown runs idle -> ready -> ready loop as a coroutine; no other game state
			// does anything here.
			StartCoroutine(PlayStartAnimationsInSequence());

			break;
		}
	}

	IEnumerator PlayStartAnimationsInSequence()
	{
		// Example: for a 2 s clip, the non-dummy path plays at speed 0.75 and waits 2 × 1.33 =
		// 2.66 s, which is close to the 2.67 s the slowed clip actually takes (2 / 0.75).
		float length = IdleToReadyAnimation.length;

		// Night hack - multiplayer fix while we need to stall for network error checking
		if(!IsDummy)
		{
			IdleToReadyAnimation.speed = 0.75f;

			length *= 1.33f;
		}

		animation.Play(IdleToReadyAnimation.name);

		yield return new WaitForSeconds ((length));
		
		// Looping keeps the runner in the ready pose until a ReadyToSet player state swaps in its
		// own clip.
		ReadyLoop.wrapMode = WrapMode.Loop;
		animation.clip = ReadyLoop.clip;
		animation.Play ();

		// The flag is set only after the wait, so it stays false for the whole idle-to-ready clip.
		StartingAnimationsFinished = true;
	}	

	// Night hack to fix animation skipping in multiplayer
	public bool StartingAnimationsFinished
	{
		get{return startingAnimationsFinished;}
		set{startingAnimationsFinished = value;}
	}

	/// <summary>
	/// StartingToRun and Running enable their state at weight 1 with speed 0, so the frame shown is
	/// whatever SetAnimationTimePoint last set. ReadyToSet, SlowDown, Win and Lose instead assign a
	/// clip and play it normally.
	/// </summary>
	internal void OnPlayerStateChanged(FourHundredEvent.PlayerStateEnum playerState)
	{
		switch(playerState)
		{
			// Waiting for user to find line
		case FourHundredEvent.PlayerStateEnum.None:
			break;
		case FourHundredEvent.PlayerStateEnum.ReadyToSet:

			animation.clip = ReadyToSet.clip;
			animation.Play ();

			break;
		case FourHundredEvent.PlayerStateEnum.StartingToRun:

			ReadyToSet.weight = 0;
			ReadyToSet.enabled = false;

			StartSprinting.weight = 1f;
			StartSprinting.enabled = true;
			StartSprinting.blendMode = AnimationBlendMode.Blend;
			StartSprinting.speed = 0f;


			break;
		case FourHundredEvent.PlayerStateEnum.Running:

			StartSprinting.weight = 0;
			StartSprinting.enabled = false;

			RunLoop.weight = 1f;
			RunLoop.enabled = true;
			RunLoop.blendMode = AnimationBlendMode.Blend;
			RunLoop.speed = 0;

			break;
		case FourHundredEvent.PlayerStateEnum.CrossLine:

			// Run loop to cross-line blending is done by base-class members. CrossLine is then
			// frozen like the other scrubbed states, so only normalizedTime moves it.
			SetBlendingParameters(RunLoop, CrossLine);
			StartCoroutine(BlendAnimations());


			// Prevent the animation syncing with other animations
			CrossLine.blendMode = AnimationBlendMode.Blend;
			CrossLine.speed = 0;

			break;
		case FourHundredEvent.PlayerStateEnum.SlowDown:

			animation.clip = SlowDown.clip;
			animation.Play ();
			break;
		case FourHundredEvent.PlayerStateEnum.Win:

			StartCoroutine(PlayThenTransitionGameState(Win));

			break;
		case FourHundredEvent.PlayerStateEnum.Lose:

			StartCoroutine(PlayThenTransitionGameState(Lose));

			break;

		}
	}

	/// <summary>
	/// Plays the result clip and waits its length. In Wi-Fi multiplayer the real player then marks
	/// itself finished and notifies the other side. In other modes it transitions the game state
	/// directly. Dummies only play the clip.
	/// </summary>
	IEnumerator PlayThenTransitionGameState(AnimationState state)
	{
		animation.clip = state.clip;
		animation.Play ();

		yield return new WaitForSeconds(state.length);


		if(!IsDummy)
		{		
			if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{

				playerManager.HaveIFinishedEvent = true;
				networkManager.SendFinishedInGameMessage();
				
				// Only the server transitions, and only if the other player has already finished.
				// If the server finishes first, this coroutine ends without a transition.
				if(gameManager.IsServer && playerManager.HaveTheyFinishedEvent)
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

	/// <summary>
	/// % 1 keeps only the fractional part. The dummy's Running call passes PlayerPathTimer × 12,
	/// which loops the cycle 12 times over the path: 0.25 gives 3.0, which wraps to 0.0, and 0.3
	/// gives 3.6, which wraps to 0.6.
	/// </summary>
	internal void SetAnimationTimePoint(FourHundredEvent.PlayerStateEnum playerState, float timePoint)
	{
		timePoint = timePoint % 1;
		AnimationState currentState = GetAnimationStateForState(playerState);
		currentState.normalizedTime = timePoint;

	}

	/// <summary>
	/// Only StartingToRun through Lose have states. None, ReadyToSet and any state without a case
	/// reach the exception.
	/// </summary>
	private AnimationState GetAnimationStateForState(FourHundredEvent.PlayerStateEnum state)
	{
		switch(state)
		{
		case FourHundredEvent.PlayerStateEnum.None:
			break;
		case FourHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FourHundredEvent.PlayerStateEnum.StartingToRun:
			return StartSprinting;
		case FourHundredEvent.PlayerStateEnum.Running:
			return RunLoop;
		case FourHundredEvent.PlayerStateEnum.CrossLine:
			return CrossLine;
		case FourHundredEvent.PlayerStateEnum.SlowDown:
			return SlowDown;
		case FourHundredEvent.PlayerStateEnum.Win:
			return Win;
		case FourHundredEvent.PlayerStateEnum.Lose:
			return Lose;
		}

		throw new System.Exception("Invalid state when setting animation");
	}	


	/// <summary>
	/// Called by the dummy manager's ResetPlayer to put a freshly built character into a looping
	/// idle.
	/// </summary>
	public void ResetToIdle()
	{
		IdleAnimation.wrapMode = WrapMode.Loop;
		animation.Play(IdleAnimation.name);
	}
	
	
	/// <summary>
	/// Unsubscribes from the same player-state source chosen at initialisation, so IsDummy must not
	/// change in between. The PausedStateChanged handler stays subscribed.
	/// </summary>
	public void CleanUpForDestruction ()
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
}
