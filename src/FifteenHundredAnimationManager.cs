/*
 * Drives a runner's legacy Animation component in the FifteenHundred event. Awake caches the named
 * AnimationStates. InitialiseAnimationManager, called once IsDummy is set, subscribes to the game
 * manager and to either the real or the dummy player manager. Countdown starts the idle-to-ready
 * then ready-loop sequence. Player states then either play whole clips or enable a frozen state
 * whose frame comes from SetAnimationTimePoint, and Win or Lose ends by advancing the game state
 * for the non-dummy runner.
 */
using Common.InGameInterfaces;
using Common.InGame;
using System.Collections;
using UnityEngine;

public class FifteenHundredAnimationManager : AnimationManagerBase 
{	
	//Components and Interfaces
	private FifteenHundredEvent.IFifteenHundredPlayerManager playerManager;
	private IGameManager gameManager;
	
	private FifteenHundredDummyPlayerManager dummyPlayerManager;
	private FifteenHundredNetworkManager networkManager;
	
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
	/// PlayStartAnimationsInSequence sets this true once the ready loop starts; nothing in this
	/// class sets it back to false.
	/// </summary>
	private bool startingAnimationsFinished;
	
	/// <summary>
	/// This must be assigned before InitialiseAnimationManager and keep its value until
	/// CleanUpForDestruction, because both pick the player manager from it.
	/// </summary>
	private bool isDummy;
	public bool IsDummy { 
		get { return isDummy; }
		set { isDummy = value; }
	}
	
	private void Awake()
	{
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
	/// On a dummy, networkManager and playerManager stay null. The code that uses them checks
	/// IsDummy first.
	/// </summary>
	public void InitialiseAnimationManager()
	{
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		gameManager.GameStateChanged += OnGameStateChanged;
		
		if (IsDummy == false)
		{
			networkManager = FifteenHundredEvent.SingletonManager.GetFifteenHundredNetworkManager ();
			playerManager = FifteenHundredEvent.SingletonManager.GetPlayerManager();
			playerManager.PlayerStateChanged += OnPlayerStateChanged;
		}
		else
		{
			dummyPlayerManager = FifteenHundredEvent.SingletonManager.GetFifteenHundredDummyPlayerManager();	
			dummyPlayerManager.PlayerStateChanged += OnPlayerStateChanged;
		}
		
		PausedStateChanged += OnPauseStateChanged;
	}
	
	/// <summary>
	/// Pausing affects only the idle-to-ready clip, and only during Countdown: speed 0 freezes it
	/// and speed 1 resumes it.
	/// </summary>
	void OnPauseStateChanged(bool paused)
	{
		if (gameManager.CurrentGameState == GameState.Countdown)
		{
			TogglePauseCurrentAnimation(IdleToReadyAnimation, paused);
		}
		
	}
    private void TogglePauseCurrentAnimation(AnimationState aniState, bool paused)
    {
        if (paused == true)
        {
            aniState.speed = 0f;
        }
        else
        {
            aniState.speed = 1f;
        }
    }
	
	private void OnGameStateChanged(Common.InGame.GameState gameState)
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
				StartCoroutine(PlayStartAnimationsInSequence());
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
	/// A non-dummy plays IdleToReady at 0.75 speed and waits 1.33 times its length. For a 2 s clip
	/// that is a 2.66 s wait against about 2.67 s of playback. A dummy keeps the current speed and
	/// waits the plain length.
	/// </summary>
	private IEnumerator PlayStartAnimationsInSequence()
	{
		// The IdleToReadyAnimation is too fast for us, so we slow it down and lengthen the wait to match
		float length = IdleToReadyAnimation.length;
	
		if (IsDummy == false)
		{
			IdleToReadyAnimation.speed = 0.75f;
			length *= 1.33f;
		}
		
		animation.Play(IdleToReadyAnimation.name);

		yield return new WaitForSeconds(length);
		
		//Play the ReadyLoop
		ReadyLoop.wrapMode = WrapMode.PingPong;
		
		// Setting the default clip and calling Play() with no name plays ReadyLoop, which
		// ping-pongs until another state replaces it.
		animation.clip = ReadyLoop.clip;
		
		animation.Play();
		
		StartingAnimationsFinished = true;
	}
	
	public bool StartingAnimationsFinished 
	{
		get { return startingAnimationsFinished; }
		set { startingAnimationsFinished = value; }
	}
	
	internal void OnPlayerStateChanged(FifteenHundredEvent.PlayerStateEnum playerState)
	{
		switch (playerState)
		{
			case FifteenHundredEvent.PlayerStateEnum.None:
				break;
			case FifteenHundredEvent.PlayerStateEnum.ReadyToSet:
				animation.clip = ReadyToSet.clip;
				animation.Play();
				break;
			case FifteenHundredEvent.PlayerStateEnum.StartingToRun:
				// At speed 0, StartSprinting stays frozen at full weight, so only
				// SetAnimationTimePoint moves its frame. Running and CrossLine use the same frozen
				// setup.
				ReadyToSet.weight = 0f;
				ReadyToSet.enabled = false;
				
				StartSprinting.weight = 1f;
				StartSprinting.enabled = true;
				StartSprinting.blendMode = AnimationBlendMode.Blend;
				StartSprinting.speed = 0;
				break;
			case FifteenHundredEvent.PlayerStateEnum.Running:
				StartSprinting.weight = 0f;
				StartSprinting.enabled = false;
				
				RunLoop.weight = 1f;
				RunLoop.enabled = true;
				RunLoop.blendMode = AnimationBlendMode.Blend;
				RunLoop.speed = 0;
				break;
			case FifteenHundredEvent.PlayerStateEnum.CrossLine:
				SetBlendingParameters(RunLoop, CrossLine);
				StartCoroutine(BlendAnimations());
				
				CrossLine.blendMode = AnimationBlendMode.Blend;
				CrossLine.speed = 0;
				break;
			case FifteenHundredEvent.PlayerStateEnum.SlowDown:				
				animation.clip = SlowDown.clip;
				animation.Play();
				break;
			case FifteenHundredEvent.PlayerStateEnum.Win:
				StartCoroutine(PlayThenTransitionGameState(Win));
				break;
			case FifteenHundredEvent.PlayerStateEnum.Lose:
				StartCoroutine(PlayThenTransitionGameState(Lose));
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// In wifi multiplayer the local runner marks itself finished and sends a message. Only the
	/// server transitions, and only if the other runner has already finished. Other modes
	/// transition at once, and a dummy never transitions.
	/// </summary>
	private IEnumerator PlayThenTransitionGameState(AnimationState state)
	{
		animation.clip = state.clip;
		animation.Play();
		
		yield return new WaitForSeconds(state.length);
		
		// Quick hack because the animation doesnt know who the player is
		if (IsDummy == false)
		{
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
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
	
	/// <summary>
	/// Wraps the time point into one cycle: 2.3 becomes about 0.3, but C# keeps the dividend's
	/// sign, so -0.25 stays -0.25.
	/// </summary>
	internal void SetAnimationTimePoint (FifteenHundredEvent.PlayerStateEnum playerState, float timePoint)
	{
		timePoint %= 1f;
		
		AnimationState animState = GetAnimationStateForState(playerState);
		animState.normalizedTime = timePoint;
	}
	
	/// <summary>
	/// None, ReadyToSet and any unlisted state reach the exception below.
	/// </summary>
	private AnimationState GetAnimationStateForState(FifteenHundredEvent.PlayerStateEnum state)
	{
		switch (state)
		{
			case FifteenHundredEvent.PlayerStateEnum.None:
				break;
			case FifteenHundredEvent.PlayerStateEnum.ReadyToSet:
				break;

			case FifteenHundredEvent.PlayerStateEnum.StartingToRun:								
				return StartSprinting;
			
			case FifteenHundredEvent.PlayerStateEnum.Running:					
				return RunLoop;

			case FifteenHundredEvent.PlayerStateEnum.CrossLine:
				return CrossLine;

			case FifteenHundredEvent.PlayerStateEnum.SlowDown:
				return SlowDown;
			
			case FifteenHundredEvent.PlayerStateEnum.Win:
				return Win;
			
			case FifteenHundredEvent.PlayerStateEnum.Lose:
				return Lose;
			
			default:
				break;
		}
		
		throw new System.Exception("Invalid state when setting animation");
	}
	
	public void ResetToIdle()
	{
		IdleAnimation.wrapMode = WrapMode.PingPong;
		
		animation.Play(IdleAnimation.name);
	}
	
	/// <summary>
	/// Mirrors InitialiseAnimationManager's subscriptions, so it relies on IsDummy still holding
	/// the value it had then.
	/// </summary>
	public void CleanUpForDestruction()
	{
		gameManager.GameStateChanged -= OnGameStateChanged;
		
		if (IsDummy == false)
		{
			playerManager.PlayerStateChanged -= OnPlayerStateChanged;	
		}
		else
		{
			dummyPlayerManager.PlayerStateChanged -= OnPlayerStateChanged;	
		}
	}
}
