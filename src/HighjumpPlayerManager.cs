/*
 * Moves one jumper through run-up, jump and landing as a chain of states. Each state runs a shared
 * timer from 0 toward 1, and the timer picks both the animation frame and the point on a
 * footpath-manager curve. Assigning PlayerState raises PlayerStateChanged. Its handler here resets
 * the timer and places the curves, and on a wifi server the setter also broadcasts the new state.
 * In wifi play only the server advances the timer or changes state, while clients copy the
 * interpolated timer and score and receive states from the network manager. Game-state events
 * rebuild the character and swap input handlers.
 */
using Common.InGame;
using Common.InGameInterfaces;
using HighjumpEvent;
using UnityEngine;

public class HighjumpPlayerManager : ManagerBase, IHighjumpPlayerManager
{
    private const float NumberOfCurveSegments = 4f;
    private const float RealTimePerSegment = 0.5f;
    private const float CurveTimePerSegment = 0.25f;
    private const float OneOverRealTimePerSegment = 2f;
    /// <summary>
    /// Example: at 60 fps (deltaTime about 0.0167) the bar timer first exceeds 0.25 on the 16th
    /// frame, at about 0.267, so a bumped bar's pose goes out roughly four times a second.
    /// </summary>
    public const float BarPositionUpdateTimerThreshold = 0.25f;

    private IGameManager gameManager;
    private IHighjumpInputManager inputManager;
    private IFootpathManager footpathManager;
    private IEquipmentManager equipmentManager;
    /// <summary>
    /// These two references are only assigned in MultiplayerWifi mode, and every use of them in
    /// this class sits behind that mode check.
    /// </summary>
    private NetworkInterpolationBase networkInterp;
    private HighjumpNetworkManager networkManager;
    private IHighjumpSoundManager soundManager;
    /// <summary>
    /// This is assigned by CreateCharaacter, so it is valid only after the Selection game state has
    /// reset the player.
    /// </summary>
    private HighjumpAnimationManager playerAnimationManager;
    private CharacterFactory characterFactory;
    private Vector3 nextPosition = Vector3.zero;
    private Vector3 currentDirection = Vector3.zero;
    /// <summary>
    /// Holds the heading toward the mat centre captured when the jump is pressed, or the heading
    /// received from the server. The jump curves are repositioned along it.
    /// </summary>
    private Vector3 DirectionWhenRunningModeTransitioned = Vector3.zero;
    private HighjumpPlayerStatManager playerStatManager;
    /// <summary>
    /// JumpingUp raises the curve by this amount and Falling lowers it again, so the net change is
    /// zero.
    /// </summary>
    private float DistanceToRaiseJumpCurve;

    public event PlayerStateChangedEventHandler PlayerStateChanged;
    private PlayerStateEnum playerState;

	private Vector3 startingPosition;
    private Quaternion startingRotation;
    /// <summary>
    /// Holds the run speed (ScoreTotal times PlayerRunSpeedMaximum) frozen at the jump or crash. It
    /// sets the pace of the early crash and early-jump curves.
    /// </summary>
    private float speedWhenRunningModeTransitioned;
    private float playerPathTimer;
	
	private bool hasRunIntoMat = false;
	private bool hasLandedOnMat = false;
	private bool hasJumped = false;

	// modes ******************************************************

	public PlayerStateEnum PlayerState {
        get { return playerState; }
        set {
			
			// Assigning the current state does nothing: no event fires and no message is sent.
			if (playerState != value) {
				
	        	playerState = value;
	
	        	if (PlayerStateChanged != null) {
	        		PlayerStateChanged(playerState);
	        	}
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer)
                {
                    networkManager.SendPlayerStateUpdateMessage(PlayerState, this.transform.position, DirectionWhenRunningModeTransitioned, DistanceToRaiseJumpCurve);
                }
			}
        }
    }
    
	/// <summary>
	/// OnPlayerStateChanged is subscribed here, so it runs on every later state change. The
	/// starting pose is kept for ResetPlayer.
	/// </summary>
	private void Awake()
	{
		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
        gameManager = CommonSingletonManager.GetGameManager();
        inputManager = SingletonManager.GetInputManager();
        footpathManager = SingletonManager.GetFootpathManager();
        equipmentManager = SingletonManager.GetEquipmentManager();
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            networkManager = SingletonManager.GetHighjumpNetworkManager();
            networkInterp = CommonSingletonManager.GetNetworkInterpolationBase();
        }
        soundManager = SingletonManager.GetSoundManager();
        playerStatManager = HighjumpPlayerStatManager.Instance;
        gameManager.GameStateChanged += OnGameStateChanged;
		
        PlayerStateChanged += OnPlayerStateChanged;
		
		startingPosition = transform.position;
        startingRotation = transform.rotation;
	}

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
		// Every state measures its progress from 0 on this one timer.
		PlayerPathTimer = 0;
        
        switch (PlayerState) {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.Starting:
                transform.position = footpathManager.GetPositionAtTime(0, PlayerStateEnum.Running);
                break;
            case PlayerStateEnum.Running:
                break;
            case PlayerStateEnum.ReadyToJump:
                footpathManager.RepositionCurve(this.transform.position, PlayerState, DirectionWhenRunningModeTransitioned);
                break;
            case PlayerStateEnum.JumpingUp:
                // A client skips this step and uses the distance that
                // SetParametersBeforeNetworkPlayerState stored just before the state arrived.
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
					DistanceToRaiseJumpCurve = playerStatManager.GetJumpHeightValue();  
                }
                footpathManager.AdjustHeightOfCurve(DistanceToRaiseJumpCurve, PlayerState);
                footpathManager.RepositionCurve(this.transform.position, PlayerState, DirectionWhenRunningModeTransitioned);
                break;
            case PlayerStateEnum.Flipping:
                footpathManager.RepositionCurve(this.transform.position, PlayerState, DirectionWhenRunningModeTransitioned);
                break;
            case PlayerStateEnum.Falling:
                footpathManager.AdjustHeightOfCurve(-DistanceToRaiseJumpCurve, PlayerState);
                footpathManager.RepositionCurve(this.transform.position, PlayerState, DirectionWhenRunningModeTransitioned);
                break;
            case PlayerStateEnum.Landing:
                footpathManager.RepositionCurve(this.transform.position, PlayerState, DirectionWhenRunningModeTransitioned);
                break;
            case PlayerStateEnum.LandSuccess:
                equipmentManager.LockBarPosition();
                footpathManager.RepositionCurve(this.transform.position, PlayerState, DirectionWhenRunningModeTransitioned);
                break;
            case PlayerStateEnum.EarlyJump:
                // An early jump turns along the last running direction instead of toward the mat.
                footpathManager.RepositionCurve(this.transform.position, PlayerState, currentDirection);
                break;
			case PlayerStateEnum.Crashing:
				// This state is reached from Running when the timer hits 1 without a jump, so the
				// speed is captured here in the same way OnNewJumpInput captures it.
				speedWhenRunningModeTransitioned = playerStatManager.ScoreTotal * HighjumpConstants.PlayerRunSpeedMaximum;
				break;
            case PlayerStateEnum.Finished:
                // Server only
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    gameManager.TransitionGameState();
                }
				break;
            default:
                break;
        }
    }

    public float BarPositionUpdateTimer { get; set; }

	protected override void MyUpdate()
	{
		if (gameManager.CurrentGameState == GameState.InGame) {
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                if (gameManager.IsServer)
                {
                    networkManager.SendPlayerPathTimerUpdate(playerState, PlayerPathTimer, playerStatManager.ScoreTotal, playerStatManager.EventEndurance, playerStatManager.GameEndurance);
                    if (equipmentManager.BarHasBeenTouchedByPlayer)
                    {//only send bar position if it has been 'bumped'
                        // This timer only accumulates while the bar has been touched.
                        BarPositionUpdateTimer += Time.deltaTime;
                        if (BarPositionUpdateTimer > BarPositionUpdateTimerThreshold)
                        {
                            networkManager.SendBarPositionMessage(equipmentManager.BarPosition, equipmentManager.BarRotation);
                            BarPositionUpdateTimer = 0;
                        }
                    }
                }
                else
                {
                    // A client never advances the timer. The branches below only animate and place
                    // the player from the copied values.
                    networkInterp.UpdateValues();
                    playerStatManager.ScoreTotal = networkInterp.ScoreTotal;
                    PlayerPathTimer = networkInterp.PlayerPathTimer;
                }
            }
		    soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);

            if (PlayerState == PlayerStateEnum.Waiting)
			{
				// Wait for first stroke.
				
            } else if (PlayerState == PlayerStateEnum.Running) {

                playerStatManager.UpdatePerformanceStats();
				
									
				// Check for crash...
				if (PlayerPathTimer >= 1) 
				{
				    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				    {
				        PlayerState = PlayerStateEnum.Crashing;   
				    }
				} else
				{
				    playerAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
				    nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
					// The direction runs from the current position to the next one, taken before
					// the move, and an early jump later turns along it.
					currentDirection = nextPosition - transform.position;
					currentDirection.Normalize(); // Must be normalised, otherwise velocity is affected by how close the dots are
				    transform.position = nextPosition;
				    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				    {
                        // Example: if PlayerRunSpeedMaximum times ScoreTotal is 0.5, the run-up
                        // lasts 2 seconds unless the player jumps.
                        PlayerPathTimer += Time.deltaTime * (HighjumpConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotal);                  
				    }
				}
			} else if (PlayerState == PlayerStateEnum.Crashing)
				{
					// Crashing - Slow Down Transition
				    if (playerPathTimer > 1) 
				    {
				        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				        {
				            PlayerState = PlayerStateEnum.Finished;
				        }
				    } else {
				        playerAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
					// This 0.15 is the same window in which OnNewJumpInput still accepts a jump
					// during a crash.
					if (PlayerPathTimer < 0.15f) {
						playerStatManager.UpdatePerformanceStats();
					}
                    // For the first quarter of the timer the player moves along the crash curve at
                    // the frozen speed. After that the player stays in place while the timer runs
                    // at a fixed rate.
                    if (playerPathTimer < 0.25f)
				    {
						nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer * HighjumpConstants.SpeedAtWhichTheRunningPartOfTheCrashCurveIsPlayed, PlayerState);
				        transform.position = nextPosition;
				        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				        {
				            playerPathTimer += Time.deltaTime * (speedWhenRunningModeTransitioned);
				        }
				    } else
				    {
				        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				        {
                            playerPathTimer += Time.deltaTime * HighjumpConstants.SpeedTheFallingDownPoleCrashAnimIsPlayed;
				        }
				    }
				}
			} else if (PlayerState == PlayerStateEnum.EarlyJump)
				{

					// EarlyJump - Slow Down Transition
				if (playerPathTimer > 1) 
				{
				    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				    {
				        gameManager.TransitionGameState();
				    }
				} else {
				    playerAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    if (playerPathTimer < 0.33f)
				    {
						// The factor 3 maps timer 0 to 0.33 onto curve time 0 to about 1; for
						// example, timer 0.2 gives curve time 0.6.
						nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer * 3f, PlayerState);
				        transform.position = nextPosition;
				        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				        {
				            PlayerPathTimer += Time.deltaTime * speedWhenRunningModeTransitioned * HighjumpConstants.SpeedThatThePlayerJumpsWhenJumpingEarly;
				        }
				    } else
				    {
				        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
				        {
				           PlayerPathTimer += Time.deltaTime * HighjumpConstants.SpeedThatTheTurnAroundPartOfJumpEarlyPlays;
				        }
				    }
				}
			} else if (PlayerState == PlayerStateEnum.ReadyToJump) {
                // The jump chain runs ReadyToJump, JumpingUp, Flipping, Falling, Landing, then
                // LandSuccess or LandFailure, then Finished.
                UpdateLoopForState(PlayerStateEnum.JumpingUp, 1f, HighjumpConstants.SpeedThatTheReadyToJumpAnimationPlays);

			} else if (PlayerState == PlayerStateEnum.JumpingUp) {
                UpdateLoopForState(PlayerStateEnum.Flipping, 1f, HighjumpConstants.SpeedThatTheJumpingUpAnimationPlays);
            }else if (PlayerState == PlayerStateEnum.Flipping) {
                UpdateLoopForState(PlayerStateEnum.Falling, 1f, HighjumpConstants.SpeedThatTheFlippingAnimationPlays);
            } else if (PlayerState == PlayerStateEnum.Falling) {
                UpdateLoopForState(PlayerStateEnum.Landing, 1f, HighjumpConstants.SpeedThatTheFallingpAnimationPlays);
            } else if (PlayerState == PlayerStateEnum.Landing) {			
				// The landing outcome is checked again each frame until the timer reaches 1.
				if (BarHasFallenOff || HasRunIntoMat) {
                    UpdateLoopForState(PlayerStateEnum.LandFailure, 0.7f, HighjumpConstants.SpeedThatTheLandingAnimationPlays);
				} else {
				    UpdateLoopForState(PlayerStateEnum.LandSuccess, 0.7f, HighjumpConstants.SpeedThatTheLandingAnimationPlays);
                }
			} else if (PlayerState == PlayerStateEnum.LandSuccess) {
                UpdateLoopForState(PlayerStateEnum.Finished, 0.9f, HighjumpConstants.SpeedThatTheLandSuccessAnimationPlays);
			} else if (PlayerState == PlayerStateEnum.LandFailure) {
                UpdateLoopForState(PlayerStateEnum.Finished, 0f, HighjumpConstants.SpeedThatTheLandFailureAnimationPlays);
			}
		}
	}

	/// <summary>
	/// At timer 1 the server or an offline game moves to nextState. Before that, the position
	/// follows the curve only below movePositionThreshold, so 0.7 plays the last 30% in place. The
	/// timer grows by deltaTime times timeMultiplier, so a multiplier of 2 makes the state last
	/// half a second.
	/// </summary>
	private void UpdateLoopForState(PlayerStateEnum nextState, float movePositionThreshold, float timeMultiplier)
	{
		if (PlayerPathTimer >= 1) {
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
			{
				PlayerState = nextState;
			}
		} else {
			playerAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
			if (PlayerPathTimer < movePositionThreshold) {
				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
				transform.position = Vector3.Lerp(this.transform.position, nextPosition, 1f);
			}

			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
			{
				PlayerPathTimer += Time.deltaTime * timeMultiplier;
			}
		}
	}

	// Debugging **************************************************
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "/Bezier/BezierWaypoint.png", true);
	}
	
	public Transform PlayerTransform {
		get {
			return transform;
		}
	}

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
        // The cases clear both characters before a game, rebuild the character at Selection, hook
        // input at InGame and unhook it at PostGame. Removing a handler that was never added does
        // nothing on a C# event.
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.PreGame:
                DestroyAllCharacter();
                break;
            case GameState.Selection:
                ResetPlayer();
                break;
            case GameState.Countdown:
                //Nothing yet
                break;
            case GameState.InGame:
				// If the state differs, the change handler resets the timer.
				PlayerState = PlayerStateEnum.Waiting;
                inputManager.NewSwipeInput += OnNewSwipeInput;
                break;
            case GameState.PostGame:
                inputManager.NewSwipeInput -= OnNewSwipeInput;
                inputManager.NewStrokeInput -= OnNewStrokeInput;
                inputManager.NewJumpInput -= OnNewJumpInput;
                
                break;
            default:
                break;
        }
    }
	
	private void DestroyAllCharacter()
	{
        DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
        DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
	}
	
	private void ResetPlayer()
	{

        // Single player recreates the one character. Local and wifi multiplayer remove the other
        // player's character and create the current player's.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
        {
            DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
            CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
        }
        else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal || GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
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
		
		transform.position = startingPosition;
		transform.rotation = startingRotation;
		PlayerPathTimer = 0;
		footpathManager.ResetHeight();
        playerStatManager.Reset();

        playerAnimationManager.ResetToIdle();
		
		HasRunIntoMat = false;
		HasLandedOnMat = false;
		HasJumped = false;
	}
	
	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
	{
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
        GameObject player = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
        // The enum name lets DestroyCharacter find this object with GameObject.Find.
        player.name = currentPlayerEnum.ToString();
        // Parenting at the local origin makes the character move with this transform.
        player.transform.parent = gameObject.transform;
        player.transform.localPosition = new Vector3(0,0,0);
        player.AddComponent(typeof(HighjumpAnimationManager));
        playerAnimationManager = player.GetComponentInChildren(typeof(HighjumpAnimationManager)) as HighjumpAnimationManager;
	}
	
	private void DestroyCharacter(string characterName)
	{
        GameObject characterGameObject = GameObject.Find(characterName);
        // GameObject.Find returns null when no object has that name.
        if (characterGameObject != null)
        {
            (characterGameObject.GetComponentInChildren(typeof(HighjumpAnimationManager)) as HighjumpAnimationManager).CleanUpForDestruction();
        }
		Destroy(characterGameObject);
	}
	
    private void OnNewSwipeInput()
    {
        // The run can only start from Waiting. The swipe handler then detaches so later swipes are
        // ignored.
        if (gameManager.CurrentGameState == GameState.InGame && PlayerState == PlayerStateEnum.Waiting)
        {
            inputManager.NewSwipeInput -= OnNewSwipeInput;
            inputManager.NewStrokeInput += OnNewStrokeInput;
            inputManager.NewJumpInput += OnNewJumpInput;
            PlayerState = PlayerStateEnum.Starting;
        }
    }

    private void OnNewJumpInput()
    {
        if (gameManager.CurrentGameState == GameState.InGame)
        {
        	// A jump counts during the run-up or in the first 0.15 of a crash, and HasJumped lets
        	// only the first jump count.
        	if (PlayerState == PlayerStateEnum.Running || (PlayerState == PlayerStateEnum.Crashing && PlayerPathTimer < 0.15f))
        	{
				if (!HasJumped)
				{
					// The bonus is added before the speed is frozen, so a sweet-spot jump also
					// carries into the jump at a higher speed.
					AddBonusForJumpSweetSpot();
					
					speedWhenRunningModeTransitioned = playerStatManager.ScoreTotal * HighjumpConstants.PlayerRunSpeedMaximum;
		            DirectionWhenRunningModeTransitioned = footpathManager.GetVectorToCentreOfMat(this.transform.position);
				
				    // Only a run-up jump can be early; a jump made during a crash always goes to
				    // ReadyToJump.
				    if (PlayerState == PlayerStateEnum.Running && PlayerPathTimer < HighjumpConstants.MinimumPointThatJumpIsValidOnRunup)
				    {
				        PlayerState = PlayerStateEnum.EarlyJump;
				        
				    } else
				    {
				        PlayerState = PlayerStateEnum.ReadyToJump;

				    }
				    
				    HasJumped = true;
				     // Stroke and jump input stay detached until the next swipe from Waiting hooks
				     // them again.
				     inputManager.NewStrokeInput -= OnNewStrokeInput;
				     inputManager.NewJumpInput -= OnNewJumpInput;
				} 

        	}
        }
    }
    
	private void AddBonusForJumpSweetSpot()
	{
		// The state is still Running or Crashing here, so a jump late in the run-up or early in a
		// crash earns the same bonus.
		if (playerState == PlayerStateEnum.Running && PlayerPathTimer > HighjumpConstants.JumpSweetSpotMarkerCutOffRunningSide)
		{
			playerStatManager.ScoreTotal += HighjumpConstants.JumpSweepSpotBonus;
			
		} else if (playerState == PlayerStateEnum.Crashing && PlayerPathTimer < HighjumpConstants.JumpSweetSpotMarkerCutOffCrashingSude)
		{
			playerStatManager.ScoreTotal += HighjumpConstants.JumpSweepSpotBonus;
		}
	}

    public void OnNewStrokeInput(float distance, float time)
    {
        playerStatManager.OnNewStrokeInput(distance, time);
    }

	private void LandedOnMatMessageReceiver()
	{
		HasLandedOnMat = true;
	}
	
	public bool BarHasFallenOff
	{
	    get
	    {
	        return equipmentManager.HasBarFallenOff();
	    }
	}
	
	private void CrashedIntoMatColliderMessageReceiver()
	{
		// Running into the mat only counts when the player has not already landed on it, and it
		// sends Landing to LandFailure.
		if (!HasLandedOnMat) {
			HasRunIntoMat = true;
		}
	}

	public bool HasRunIntoMat
	{
		get
		{
			return hasRunIntoMat;
		}
		set
		{
			hasRunIntoMat = value;
		}
	}

	public bool HasLandedOnMat
	{
		get
		{
			return hasLandedOnMat;
		}
		set
		{
			hasLandedOnMat = value;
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

	public float StrokeLengthPercentage {
	    get {
	        return playerStatManager.StrokeLengthPercentage;
	    }
	}
	public float StrokeSpeedAverage {
	    get {
	        return playerStatManager.StrokeSpeedAverage;
	    }
	}
	public float StrokeIntervalAverage {
	    get {
	        return playerStatManager.StrokeIntervalAverage;
	    }
	}
	public float ScoreTotal {
	    get
	    {
	        return playerStatManager.ScoreTotal;
	    }
	}

    public void SetParametersBeforeNetworkPlayerState(Vector3 newPosition, Vector3 directinWhenRunningModeTransition, float distanceToRaiseCurve)
    {
        // The network manager calls this just before assigning PlayerState, so the change handler
        // uses these values.
        transform.position = newPosition;
        DirectionWhenRunningModeTransitioned = directinWhenRunningModeTransition;
        DistanceToRaiseJumpCurve = distanceToRaiseCurve;
    }


}
