/*
 * Runs the long jump player as a state machine from Waiting through ReadyToRun, Running and
 * Jumping to an end state. PlayerPathTimer is the 0 to 1 progress through the current state. The
 * input manager calls the New…Input methods, and MyUpdate advances the timer, moves the transform
 * along the footpath manager's curve and switches state when the timer reaches 1. Every state
 * change raises PlayerStateChanged, and this class's own handler resets the timer. In Wi-Fi
 * multiplayer only the server advances the timer, changes state and sends updates; a client copies
 * interpolated values.
 */
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using LongjumpEvent;

public class LongjumpPlayerManager : ManagerBase , ILongjumpPlayerManager
{
    public event PlayerStateChangedEventHandler PlayerStateChanged;

	private CharacterFactory characterFactory;
	private IGameManager gameManager;
	private ILongjumpFootpathManager footpathManager;
	private ILongjumpSoundManager soundManager;
	
	/// <summary>
	/// Fetched only in MultiplayerWifi mode, along with networkManager; every use below sits behind
	/// a MultiplayerWifi check.
	/// </summary>
	private NetworkInterpolationBase networkInterp;
	
	private LongJumpNetworkManager networkManager; //do for multiplayer
	
	private LongjumpPlayerStatManager playerStatManager;
	private LongjumpAnimationManager animationManager;
	
	private Vector3 nextPosition = Vector3.zero;
	/// <summary>
	/// Added to path positions to place the transform; OnValidJump subtracts it again to get back
	/// to the path point.
	/// </summary>
	private Vector3 animationPositionOffset = new Vector3(-1.2f, -0.95f, 0f);
	private PlayerModel playerModel;
	
	private Transform startOfSandPit;
	
	private Vector3 startingPosition;
	
	private float distanceAttempt;
	private bool hasJumped;
	private float playerPathTimeNetworkUpdateCounter;
	private float playerPathTimeNetworkUpdateFrequency = 0.1f;
	
	/// <summary>
	/// Draws an editor icon at the player's position in the Scene view.
	/// </summary>
	private void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "/Bezier/BezierControlPoint.png");
    }
	
	public Transform PlayerTransform
	{
		get
		{
			return transform;
		}
	}
	
	public Transform ActualPlayerModel
	{
		get
		{
			// Available only after CreateCharaacter has found the footsteps bone and added
			// PlayerModel to it.
			return playerModel.transform;
		}
	}
	
	public float DistanceAttempt
	{
		get
		{
			return distanceAttempt;
		}
		set
		{
			distanceAttempt = value;
		}
	}
	
	public string DistanceAttemptString
	{
		get
		{
			// Invalid attempts read as Foul; valid ones as metres with two decimals, for example
			// 6.4 gives 6.40m.
			if (ValidJump)
			return string.Format("{0:0.00}m", DistanceAttempt);
			else return "Foul";
		}
	}
	
	public bool HasJumped
	{
		get
		{
			return hasJumped;
		}
		set
		{
			hasJumped = value;
		}
	}
	
	private void Start()
	{
		
	}
	
	private void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		footpathManager = SingletonManager.GetLongjumpFootpathManager();
		soundManager = SingletonManager.GetLongjumpSoundManager();
		
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			networkManager = SingletonManager.GetLongJumpNetworkManager();
			networkInterp = CommonSingletonManager.GetNetworkInterpolationBase();
		}
		
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerStatManager = LongjumpPlayerStatManager.Instance;
		GameModeSingleton.Instance.CurrentEvent = EventEnum.Longjump;
		
		PausedStateChanged += OnPauseStateChanged;
		
		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
		// Subscribing to its own event makes every state change reset playerPathTimer through
		// OnPlayerStateChanged.
		PlayerStateChanged += OnPlayerStateChanged;
		
		// Saved so ResetPlayer can return the transform here before each attempt.
		startingPosition = transform.position;
		
		// Requires a scene object named StartOfSandPit; the distance of an attempt is measured
		// from it.
		startOfSandPit = GameObject.Find("StartOfSandPit").transform;
		
		// AverageDeltaTime only holds this first frame's delta; the timer itself advances with
		// GetDeltaTime.
		UpdateAverageDeltaTime(Time.deltaTime);	
	}
	
	private void OnPauseStateChanged(bool paused)
	{
	}

	public Vector3 AnimationPositionOffset
	{
		get
		{
			return animationPositionOffset;
		}
	}
	
	protected override void MyUpdate()
	{	
		if (gameManager.CurrentGameState != GameState.InGame)
			return;
		
		//Multiplayer
		if (PlayerState == PlayerStateEnum.ReadyToRun || PlayerState == PlayerStateEnum.Running || PlayerState == PlayerStateEnum.Jumping)
		{
			// Sync runs only in the moving states. The server sends timer, score and endurance
			// every frame; a client replaces its own timer and score with interpolated values
			// before the switch below uses them.
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				if (gameManager.IsServer)
				{
					networkManager.SendPlayerPathTimerUpdate(playerState, PlayerPathTimer, playerStatManager.ScoreTotal,
						playerStatManager.EventEndurance, playerStatManager.GameEndurance);	
				}
				else
				{
					networkInterp.UpdateValues();	
				
					playerStatManager.ScoreTotal = networkInterp.ScoreTotal;
					PlayerPathTimer = networkInterp.PlayerPathTimer;	
				}	
			}
		}
		
		soundManager.UpdateCurvesounds(playerPathTimer, PlayerState);

		switch(PlayerState)
		{
		case PlayerStateEnum.None:
			break;
		
		case PlayerStateEnum.Waiting:
			break;
		
		case PlayerStateEnum.ReadyToRun:
			
			// A Wi-Fi client never updates stats, advances the timer or changes state here; it
			// follows the server's values.
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				gameManager.IsServer)
			{
				playerStatManager.UpdatePerformanceStats();
			}
			
			// Past 1.0 the run proper starts, and the state change resets the timer to 0 through
			// OnPlayerStateChanged.
			if (playerPathTimer > 1.0f)
			{
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
					gameManager.IsServer)
				{
					PlayerState = PlayerStateEnum.Running;
				}
			}
			else
			{
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
				
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
					gameManager.IsServer)
				{
					// Before the PointThatReadyToRunStartsRunning mark the timer moves at 0.4 per
					// second. After it the rate scales with ScoreTotal: ScoreTotal 1.0 gives 0.4 *
					// 1.0 * 1.30 = 0.52 per second.
					if (PlayerPathTimer < LongjumpConstants.PointThatReadyToRunStartsRunning)
					{
						PlayerPathTimer += GetDeltaTime() * 0.4f;
					}
					else
					{
						PlayerPathTimer += GetDeltaTime() * (0.4f * playerStatManager.ScoreTotal) * 1.30f;
					}
				}
			}
			break;
			
		case PlayerStateEnum.Running:
			
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				gameManager.IsServer)
			{
				playerStatManager.UpdatePerformanceStats();
			}
			
			// Reaching the end of the run-up without a jump ends the attempt as NoJump.
			if (PlayerPathTimer >= 1.0f)
			{
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
					gameManager.IsServer)
				{
					PlayerState = PlayerStateEnum.NoJump;
				}
			}
			else
			{
				// The run animation is sampled at six times the path timer.
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer * 6f);
				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
				transform.position = nextPosition + AnimationPositionOffset;

				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
					gameManager.IsServer)
				{
					// With ScoreTotal 1.0 this is 0.32 per second, about 3.1 seconds for the whole
					// run-up; a higher ScoreTotal covers it faster.
					PlayerPathTimer += GetDeltaTime() * (0.4f * playerStatManager.ScoreTotal) * 0.80f;
				}
			}
			break;
		 
		case PlayerStateEnum.Jumping:
			
			// Jumping advances at a fixed 0.4 per second, so the flight along the curve takes 2.5
			// seconds before Landing.
			if (PlayerPathTimer >= 1.0f)
			{
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
					gameManager.IsServer)
				{
					PlayerState = PlayerStateEnum.Landing;
				}
			}
			else
			{
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
				transform.position = nextPosition + AnimationPositionOffset;

				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
					gameManager.IsServer)
				{
					PlayerPathTimer += GetDeltaTime() * 0.4f;
				}
			}

			break;
			
		case PlayerStateEnum.Landing:
			break;
			
		case PlayerStateEnum.LandSuccess:
			break;
			
		case PlayerStateEnum.LandFail:
			break;
		case PlayerStateEnum.JumpEarly:
			break;
		case PlayerStateEnum.NoJump:
			break;
		}
	}
	
	private PlayerStateEnum playerState;
	public PlayerStateEnum PlayerState
	{
		get
		{
			return playerState;
		}
		set
		{
			// Assigning the current state again does nothing: no event and no network message.
			if (playerState != value)
			{
				print ("Changing Player State to " + value);

				playerState = value;
				// Subscribers, including this class's own handler that zeroes the timer, run
				// before the server sends the new state.
				if (PlayerStateChanged != null)
				{
					PlayerStateChanged(playerState);
				}
				if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi &&
				gameManager.IsServer)
				{
					networkManager.SendPlayerStateUpdateMessage(PlayerState);
				}
			}
		}
	}
	
	private float playerPathTimer;
	public float PlayerPathTimer
	{
		get
		{
			return playerPathTimer;
		}
		set
		{
			playerPathTimer = value;
		}
	}
	
	protected void OnGameStateChanged(GameState gameState)
	{
		switch(gameState)
		{
		case GameState.None:
			break;
		case GameState.NewGame:
			break;
		case GameState.LoadGame:
			break;
		case GameState.PreGame:
			// PreGame removes both players' characters by object name.
			DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
			DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
			break;
		case GameState.Selection:
			ResetPlayer();
			break;
		case GameState.Countdown:
			break;
		case GameState.InGame:
			PlayerState = PlayerStateEnum.Waiting;
			break;
		case GameState.PostGame:
			break;
		case GameState.EventSummary:
			break;
		}
	}
	
	private void CalculateAttemptScore()
	{
		DistanceAttempt = Vector3.Distance(startOfSandPit.position, ActualPlayerModel.position);
	}
	
	private void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		// Every new state starts its timer from zero, including the Jumping state entered from
		// OnValidJump.
		playerPathTimer = 0.0f;
		switch(playerState)
		{
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.Waiting:
			break;
		case PlayerStateEnum.ReadyToRun:
			// ValidJump is cleared at the start of each run-up and set again only by OnValidJump.
			ValidJump = false;
			break;
		case PlayerStateEnum.Running:
			// Snaps the transform to the path start so the run begins at timer 0.
			Vector3 pos = footpathManager.GetPositionAtTime(0.0f, PlayerStateEnum.Running);
			transform.position = pos + AnimationPositionOffset;
			break;
		case PlayerStateEnum.Jumping:
			break;	
		case PlayerStateEnum.Landing:
			break;
		case PlayerStateEnum.LandSuccess:
			break;
		case PlayerStateEnum.LandFail:
			break;
		case PlayerStateEnum.JumpEarly:
			break;
		case PlayerStateEnum.NoJump:
			break;
		}
	}
	
	public void NewSwipeInput()
	{
		// Only the server, or a game that is not Wi-Fi, acts here; a swipe starts the run-up only
		// from Waiting while in game.
		if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				gameManager.IsServer)
		{
			if ((gameManager.CurrentGameState == GameState.InGame) && (PlayerState == PlayerStateEnum.Waiting))
			{
				PlayerState = PlayerStateEnum.ReadyToRun;
			}
		}
	}
	
	public void NewStrokeInput(float distance, float time)
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				gameManager.IsServer)
		{
			// Strokes are passed to the stat manager only during ReadyToRun or Running.
			if ((PlayerState == PlayerStateEnum.ReadyToRun) || (PlayerState == PlayerStateEnum.Running))
			{
				playerStatManager.OnNewStrokeInput(distance, time);
			}	
		}
	}
	
	public void NewJumpInput(float angleOfJump)
	{
		
		
		if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				gameManager.IsServer)
		{
			// HasJumped allows one jump input per attempt. It is set whether the jump was early or
			// valid, and cleared only by ResetPlayer.
			if (gameManager.CurrentGameState == GameState.InGame && (PlayerState == PlayerStateEnum.Running) && !HasJumped)
			{
				//Jumped too early
				if (PlayerState == PlayerStateEnum.Running && PlayerPathTimer < LongjumpConstants.MinimumPointThatJumpIsValidOnRunup)
				{
					// A jump before MinimumPointThatJumpIsValidOnRunup is a foul: JumpEarly leaves
					// ValidJump false.
					PlayerState = PlayerStateEnum.JumpEarly;
				}
				else
				{
					float valueOfJump = playerStatManager.GetLongjumpJumpFactor();
					OnValidJump(angleOfJump, valueOfJump);
				}
			    HasJumped = true;
			}	
		}
	}
	
	public void OnValidJump(float angleOfJump, float valueOfJump)
	{
		// Marks the attempt so GetAttempt and DistanceAttemptString report a distance instead of a
		// foul.
		ValidJump = true;
		
		footpathManager.CreateLongjumpCurve(angleOfJump, valueOfJump);
		// The state change zeroes the timer, so MyUpdate then moves the player along the new curve
		// from its start.
		PlayerState = PlayerStateEnum.Jumping;
		
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi &&
				gameManager.IsServer)
		{
			networkManager.SendNewJumpInputMessage(angleOfJump, valueOfJump);	
		}
		
		// Moves the curve to start at the current path point: the transform minus the offset that
		// MyUpdate added.
		footpathManager.RepositionCurve(transform.position - AnimationPositionOffset, PlayerStateEnum.Jumping, true);
	}
	
	private void ResetPlayer()
	{
		DistanceAttempt = 0f;
		
		// Single player always rebuilds PlayerOne. In local or Wi-Fi multiplayer the other
		// player's character is removed and the current player's is created from that player's
		// stats.
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
		{
			DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
			CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
		}
		else
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
			GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			if (gameManager.CurrentPlayer == CurrentPlayerEnum.PlayerOne)
			{
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
			}
			else
			{
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
			}
		}
		
		//reset position
		transform.position = startingPosition;
		
		// Timer, curve height, stats and animation are reset after the character exists, since
		// animationManager belongs to the new character.
		PlayerPathTimer = 0f;
		footpathManager.ResetHeight();
		playerStatManager.Reset();
		animationManager.ResetToIdle();
		HasJumped = false;
	}
	
	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
	{
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
		GameObject charGameObject = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
		charGameObject.name = currentPlayerEnum.ToString();
		charGameObject.transform.parent = transform;
		charGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		charGameObject.transform.localRotation = Quaternion.identity;
		
		// The animation manager is added to the new character and then fetched, so
		// animationManager always points at the current character.
		charGameObject.AddComponent(typeof(LongjumpAnimationManager));
		animationManager = charGameObject.GetComponentInChildren(typeof(LongjumpAnimationManager))
			as LongjumpAnimationManager;

		// Searches every child transform for the footsteps bone and puts PlayerModel on it;
		// ActualPlayerModel and the attempt distance read that object.
		foreach(Component component in charGameObject.GetComponentsInChildren(typeof(Transform)))
		{
			Transform trans = component as Transform;
			if (trans.name == "Bip01 Footsteps01")
			{
				trans.gameObject.AddComponent(typeof(PlayerModel));
				playerModel = charGameObject.GetComponentInChildren(typeof(PlayerModel))
					as PlayerModel;
				break;
			}
		}
	}
	
	private void DestroyCharacter(string characterName)
	{
		// Looks the character up by name anywhere in the scene and cleans up its animation manager
		// before destroying it.
		GameObject child = GameObject.Find(characterName);
		if (child != null)
		{
			(child.GetComponentInChildren(typeof(LongjumpAnimationManager))
				as LongjumpAnimationManager).CleanUpForDestruction();
		}
		Destroy(child);
	}
	
	private bool validJump;
	public bool ValidJump
	{
		set
		{
			validJump = value;
		}
		get
		{
			return validJump;
		}

	}
	public ValueSuccessAttempt GetAttempt()
	{
		if (ValidJump)
		{
			CalculateAttemptScore();
			return new ValueSuccessAttempt(DistanceAttempt, true);
		}
		else
		{
			return new ValueSuccessAttempt(0.0f, false);	
		}
	}
	
	public float PlayerScore
	{
		get
		{
			return playerStatManager.ScoreTotal;
		}
	}
	
	private void UpdateAverageDeltaTime(float deltaTime)
	{
		AverageDeltaTime = deltaTime;
	}
	
	private float AverageDeltaTimeTotal { get; set; }
	
	private int AverageDeltaTimeCount { get; set; }
	
	public float AverageDeltaTime { get; set; }
	
	public float GetDeltaTime()
	{
		// Returns the raw frame delta; AverageDeltaTime is not consulted.
		return Time.deltaTime;
	}
}
