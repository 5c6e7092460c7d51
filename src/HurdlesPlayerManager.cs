/*
 * Drives one hurdles runner through a per-frame state machine: a countdown, the start, running and
 * jumping along the footpath, crossing the line, slowing down, and a win or loss. MyUpdate runs
 * only while the game is in the InGame state. Each state advances a path timer from 0 to past 1,
 * and that timer positions the character through the footpath manager and drives the animation
 * time. Every PlayerState change resets the path timer through OnPlayerStateChanged, so each phase
 * starts at 0. Game-state changes rebuild the character, reset the timing fields, and attach or
 * detach the swipe and stroke input handlers. In wifi mode, only the server (or a non-wifi game)
 * advances the clocks, and the state is sent over the network.
 */
using UnityEngine;
using Common.InGame;
using HurdlesEvent;
using Common.InGameInterfaces;

public class HurdlesPlayerManager : ManagerBase, IHurdlesPlayerManager {
	
	#region Private member variables
	
	private CharacterFactory characterFactory;
	private IGameManager gameManager;
	private IHurdlesInputManager inputManager;
	private HurdlesCameraManager cameraManager;
	private IHurdlesSoundManager soundManager;
	private IScoreManager scoreManager;
	private IHurdlesFootpathManager footpathManager;
	private HurdlesGuiManager guiManager;
	private HurdlesNetworkManager networkManager;
	private HurdlesPlayerStatManager playerStatManager;
	private HurdlesAnimationManager animationManager;
	private PlayerModel playerModel;
	private Vector3 startingPosition;
	private float raceTime;
	private float startingTimer;
	private PlayerJumpingStateEnum playerJumpingState;
	private bool instructionsStage1;
	private bool instructionsStage2;
	private PlayerStateEnum playerState;
	private float playerPathTimer;
	private float playerPathJumpingTimer;
	private float playerPathRunLoopTimer;
	private Vector3 nextPosition = Vector3.zero;
	
	#endregion
	
	#region Public Events
	
	// Interface implentations	
	public event PlayerStateChangedEventHandler PlayerStateChanged;
	
	/// <summary>
	/// Draws an icon at the player's position in the Unity editor scene view.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position, "/Bezier/BezierControlPoint.png");

	}
	
	#endregion
	
	#region Public member variables
	
	public Transform PlayerTransform { get { return transform; } }
	/// <summary>
	/// Valid only after CreateCharaacter has found the footsteps bone and attached a PlayerModel.
	/// </summary>
	public Transform ActualPlayerModel { get { return playerModel.transform; } }
	public float RaceTime { 
		
		get { return raceTime;}
		set { this.raceTime = value; } 
	}

	
	private float JumpingStartPenalty { get; set; }
	public float TimeWhenFinished { get; set; }
	public float TimeWhenOtherPlayerFinished { get; set; }

	public float StartingTimer { 
		
		get { return startingTimer;}
		set { this.startingTimer = value; } 
	}
	
	public Vector3 MultiplayerPositionOffset { get; set; }
	
	/// <summary>
	/// While the runner is on the track, the string shows the live clock plus any start penalty. In
	/// every other state it shows the stored attempt, which reads "0.00s" right after ResetPlayer.
	/// </summary>
	public string RaceAttemptString {
		
		get {
			
			if (PlayerState == PlayerStateEnum.WaitingToStart || 
			    PlayerState == PlayerStateEnum.StartingToRun || 
			    PlayerState == PlayerStateEnum.Running) {
				
				return string.Format("{0:0.00}s", (RaceTime + JumpingStartPenalty));
			} else {
				return string.Format("{0:0.00}s", GetAttempt());
			}
		
		}
	}
	
	public bool HaveIFinishedEvent { get; set; }
	public bool HaveTheyFinishedEvent { get; set; }
	
	public PlayerJumpingStateEnum PlayerJumpingState { 
		
		get { 
			return this.playerJumpingState; 
		} 
		
		// The animation manager is told only on a real change, so setting Jumping again mid-jump
		// does not restart the jump animation.
		set { 
		
			if (playerJumpingState != value) {
				playerJumpingState = value;
				this.animationManager.OnPlayerJumpingStateChanged(this.playerJumpingState);
			}
		}
	}
	
	#endregion

	#region Use to kick off the game logic
	
	void Start () {		
	}
	
	void Awake () {		
		cameraManager = SingletonManager.GetHurdlesCameraManager();
		inputManager = SingletonManager.GetHurdlesInputManager();
		gameManager = CommonSingletonManager.GetGameManager();
		soundManager = SingletonManager.GetHurdlesSoundManager();
		footpathManager = SingletonManager.GetHurdlesFootpathManager();
		scoreManager = CommonSingletonManager.GetScoreManager();
		guiManager = SingletonManager.GetHurdlesGuiManager();
		
		// The network manager is fetched only in wifi mode, and every use of it below is guarded
		// by the same mode check.
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
			networkManager = SingletonManager.GetHurdlesNetworkManager();
		}
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerStatManager = HurdlesPlayerStatManager.Instance;
		
		GameModeSingleton.Instance.CurrentEvent = EventEnum.Hurdles;
		
		PausedStateChanged += this.OnPauseStateChanged;
		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
		
		PlayerStateChanged += this.OnPlayerStateChanged;
		
		// A wifi client is shifted 2 units along negative x so the two runners don't overlap.
		// Every later position assignment adds the same offset back.
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer) {
			MultiplayerPositionOffset = new Vector3(-2.0f, 0.0f, 0.0f);
			transform.position += MultiplayerPositionOffset;
		}
		// This is captured after the client offset, so ResetPlayer restores the offset position.
		startingPosition = transform.position;
	}

	private void OnPauseStateChanged(bool paused)
	{
	}
	#endregion
	
	#region Class methods

	
	protected override void MyUpdate() {
					
		if (gameManager.CurrentGameState != Common.InGame.GameState.InGame) {
			return;
		}
		
		// The sound manager gets the current path timer every frame so footstep sounds follow
		// progress along each phase.
		soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);		
		
		if (PlayerState != PlayerStateEnum.None && GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
			// This is sent every frame once a state is set, so the remote side gets the full
			// timing snapshot, not deltas.
			networkManager.SendPlayerPathTimerUpdate(playerState, PlayerPathTimer, 
			                                         playerStatManager.ScoreTotal, StartingTimer, RaceTime, 
			                                         this.PlayerJumpingState, this.PlayerPathJumpingTimer, this.PlayerPathRunLoopTimer);
		}
		
		switch (PlayerState) {
		
		case PlayerStateEnum.None :
			break;
		
		// StartingTimer starts at 3 and RaceTime at -3, so both reach 0 together. After 3 seconds
		// the countdown ends and the clock reads 0.00.
		case PlayerStateEnum.ReadyToSet :		
			if (StartingTimer > 0)
			{
				// On a wifi client the countdown is not decremented here, so this state ends only
				// once StartingTimer reaches 0 some other way.
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
					StartingTimer -= Time.deltaTime;
				}
			}
			else
			{
				PlayerState = PlayerStateEnum.WaitingToStart;
			}
			
			// Clamps the overshoot from the last frame so the countdown never shows a negative
			// value.
			StartingTimer = StartingTimer > 0 ? StartingTimer : 0;		
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			break;
			
		case PlayerStateEnum.WaitingToStart:	
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			break;
		
		case PlayerStateEnum.StartingToRun:
		
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			
			// The rate is deltaTime × stat × 0.2 × 12, where (60/5) is integer 12. At a stat of
			// 1.0 that is 2.4 per second, so the start phase lasts about 0.42 s.
			float StartingRunningIntervalSeconds = 0.2f;
			this.playerStatManager.UpdatePerformanceStats();
			
			if (this.playerPathTimer > 1.0f)
			{
				// Setting Running resets playerPathTimer to 0 through the state-change handler.
				// The runner is then placed at the start of the running path.
				PlayerState = PlayerStateEnum.Running;
				Vector3 positionAtTime = footpathManager.GetPositionAtTime(0,PlayerStateEnum.Running);
				transform.position = positionAtTime + MultiplayerPositionOffset;
				
			}
			else
			{
				this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);
				
				playerPathTimer += Time.deltaTime * this.playerStatManager.ScoreTotalStatAffected * StartingRunningIntervalSeconds * (60/5);							
			}		
			break;
		case PlayerStateEnum.Running:
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			playerStatManager.UpdatePerformanceStats();
						
			if (PlayerPathTimer >= 1)
			{
				PlayerState = PlayerStateEnum.CrossLine;
				
				this.transform.position = footpathManager.GetPositionAtTime(0,PlayerStateEnum.CrossLine);
				this.animationManager.SetAnimationTimePoint(PlayerStateEnum.CrossLine,0);
			}
			else
			{
				// Because of else-if, at most one instruction change happens per frame. Swipe-up
				// help appears after 8.5% of the run and is cleared after 28%.
				if (instructionsStage1 == false && PlayerPathTimer > 0.085) {
					instructionsStage1 = true;
					guiManager.ResetInstructions(HurdlesGuiManager.InstructionsPage.SwipeUpToJump);
				}
				else if (instructionsStage2 == false && PlayerPathTimer > 0.28) {
					instructionsStage2 = true;
					guiManager.ResetInstructions(HurdlesGuiManager.InstructionsPage.None);
				}
				
				// The path advances at deltaTime × stat × (0.4/30) × 16, about 0.2133 per second.
				// At a stat of 1.0 the run lasts about 4.7 s.
				float RunningIntervalSeconds  = 0.4f / 30;
				
				if (this.PlayerJumpingState == PlayerJumpingStateEnum.Running)
				{
					// The run loop timer advances at the same rate as the path timer but is reset
					// after each jump. Scaling it by 12 replays the run cycle from its start after
					// landing.
					animationManager.SetAnimationTimePoint(PlayerState,PlayerPathRunLoopTimer * 12);
				}
				else if (this.PlayerJumpingState == PlayerJumpingStateEnum.Jumping)	
				{				
					
					animationManager.SetAnimationTimePoint(PlayerState,PlayerPathJumpingTimer);
				
					// At a stat of 1.0 a jump lasts 0.5 s. When the timer reaches 1, it and the
					// run loop timer are zeroed and the runner goes back to Running.
					PlayerPathJumpingTimer += Time.deltaTime * 2 * this.playerStatManager.ScoreTotalStatAffected;
					
					if (PlayerPathJumpingTimer >= 1)
					{
						PlayerPathJumpingTimer = 0;
						PlayerPathRunLoopTimer = 0;
						this.PlayerJumpingState = PlayerJumpingStateEnum.Running;
					}
				}
				
				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer,PlayerState);
				
				transform.position = nextPosition + MultiplayerPositionOffset;
				
				playerPathTimer += Time.deltaTime * playerStatManager.ScoreTotalStatAffected * RunningIntervalSeconds * 16;			
				
				PlayerPathRunLoopTimer += Time.deltaTime * playerStatManager.ScoreTotalStatAffected * RunningIntervalSeconds * 16;			
			}
			
			break;
		
		// This phase takes over with the path timer at 0 and advances it at 1.6 × stat per second,
		// about 0.625 s at a stat of 1.0.
		case PlayerStateEnum.CrossLine:
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			
			if (playerPathTimer > 1)
			{
				PlayerState = PlayerStateEnum.SlowDown;
			}
			else
			{
				animationManager.SetAnimationTimePoint(PlayerState,PlayerPathTimer);
	
				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer,PlayerState);
				
				transform.position = nextPosition + MultiplayerPositionOffset;
				
				playerPathTimer += Time.deltaTime * (( 0.4f * playerStatManager.ScoreTotalStatAffected)  * 4);
			}

			break;
		
		// Only the animation moves in this phase; the transform stays where CrossLine left it.
		case PlayerStateEnum.SlowDown:
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			
			if (playerPathTimer > 1)
			{
				// Outside wifi the result is always Win. In wifi, a TimeWhenOtherPlayerFinished of
				// 0 means no time has been received yet. For example, 14.20 against a local
				// attempt of 14.50 gives Lose.
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi) {
					PlayerState = PlayerStateEnum.Win;
				} else if (TimeWhenOtherPlayerFinished != 0 && TimeWhenOtherPlayerFinished < this.GetAttempt()) {
					PlayerState = PlayerStateEnum.Lose;
				} else {
					PlayerState = PlayerStateEnum.Win;
				}
			}
			else
			{
				animationManager.SetAnimationTimePoint(PlayerState,PlayerPathTimer);
				
				playerPathTimer += Time.deltaTime * (( 0.4f * playerStatManager.ScoreTotalStatAffected)  * 4);
			}
			
			break;
		
		// The clock keeps running after the result, but RaceAttemptString then reports GetAttempt
		// instead of RaceTime.
		case PlayerStateEnum.Win:
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			
			break;
		case PlayerStateEnum.Lose:
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
				RaceTime += Time.deltaTime;
			}
			
			break;
		}
		
		
	}

	#endregion
		
	#region Event handlers 
	
	public PlayerStateEnum PlayerState 
	{ 
		get 
		{ 
			return this.playerState; 
		} 
		
		// The event and the network message fire only on a real change, so assigning the current
		// state again does not reset the path timer.
		set 
		{ 
			if (playerState != value) {
				playerState = value;
				if (PlayerStateChanged != null) {
					PlayerStateChanged(playerState);
				}
				if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
					networkManager.SendPlayerStateUpdateMessage(PlayerState);
				}
			}
		} 
	}

	
	public float PlayerPathTimer {
		get{ return this.playerPathTimer; }
		set { this.playerPathTimer = value; }
	}
	
	public float PlayerPathJumpingTimer {
		get{ return this.playerPathJumpingTimer; }
		set { this.playerPathJumpingTimer = value; }
	}
	
	public float PlayerPathRunLoopTimer {
		get{ return this.playerPathRunLoopTimer; }
		set { this.playerPathRunLoopTimer = value; }
	}

	
	protected void OnGameStateChanged(GameState gameState)
	{
		switch (gameState)
		{
			case GameState.None:
			
				break;
			// PreGame removes both possible characters. Selection then creates the one for the
			// current mode.
			case GameState.PreGame:
				ResetHurdles();
				this.DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				break;
			case GameState.Selection:
				ResetPlayer();
				break;
			case GameState.InGame:
				// The swipe handler is attached each time the game enters InGame. It detaches
				// itself on the first valid swipe, and PostGame removes it if no swipe came.
				inputManager.NewSwipeInput += OnNewSwipeInput;
				PlayerState = PlayerStateEnum.ReadyToSet;				
				break;
			case GameState.PostGame:
				inputManager.NewSwipeInput -= OnNewSwipeInput;
				inputManager.NewStrokeInput -= OnNewStrokeInput;
				break;
		}		
	}
	
	/// <summary>
	/// Stroke input counts only while starting or running, so strokes before the start or after the
	/// line are ignored.
	/// </summary>
	public void OnNewStrokeInput(float distance, float time)
	{
		if (PlayerState == PlayerStateEnum.Running || PlayerState == PlayerStateEnum.StartingToRun) {
			playerStatManager.OnNewStrokeInput(distance, time);
		}
	}	
	
	
	private void OnPlayerStateChanged(PlayerStateEnum playerState) {
		
		// Every phase measures its own progress from 0, so this reset must happen on each state
		// change.
		playerPathTimer = 0;
		
		switch (playerState) {
			
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.ReadyToSet:
				StartingTimer = 3;
				break;
			case PlayerStateEnum.StartingToRun:
				break;
			case PlayerStateEnum.Running:
				break;
			case PlayerStateEnum.CrossLine:
				// The finish time is the clock value at the moment the runner enters CrossLine,
				// before the run-out and slow-down phases.
				TimeWhenFinished = RaceTime;
				break;
			case PlayerStateEnum.SlowDown:
				break;
			case PlayerStateEnum.Win:
				break;
			case PlayerStateEnum.Lose:
				break;		
		
		}
		
		
	}
	
	public void OnNewJumpInput()
	{
		// No jump can start in the last 10% of the run. A repeated jump input while already
		// jumping does not restart the jump but still plays the sound.
		if (PlayerState == PlayerStateEnum.Running && playerPathTimer < 0.9) {
			PlayerJumpingState = PlayerJumpingStateEnum.Jumping;
			soundManager.PlayPlayerJumpHurdlesNoise();
		}
	}
	
	private void OnNewSwipeInput()
	{
		if (gameManager.CurrentGameState == GameState.InGame && 
			(PlayerState == PlayerStateEnum.WaitingToStart)) {
			
			// Only the first swipe while WaitingToStart starts the race. From then on stroke input
			// feeds the stat manager.
			inputManager.NewSwipeInput -= OnNewSwipeInput;
			inputManager.NewStrokeInput += OnNewStrokeInput;
            if (PlayerState == PlayerStateEnum.ReadyToSet)
            {
                JumpingStartPenalty = StartingTimer * 2;
            }
			PlayerState = PlayerStateEnum.StartingToRun;
		}
	}
	#endregion
	
	#region Private Method
	
	/// <summary>
	/// Chooses which character to build from the play mode. Local multiplayer builds whichever
	/// player's turn it is. In wifi, the server is PlayerOne and the client is PlayerTwo.
	/// </summary>
	private void ResetPlayer()
	{
		this.ResetHurdles();

		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
		{
			DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
			CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);		
		}
		else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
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
		else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
			if (gameManager.IsServer) {
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);							
			} else {
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);			 				
			}
		}
		
		// These timing resets run after CreateCharaacter, which assigns the animationManager that
		// ResetToIdle below relies on.
		transform.position = startingPosition;
		PlayerPathTimer = 0;
		// Starting at -3 matches the 3-second countdown set when the state becomes ReadyToSet.
		RaceTime = -3;
		TimeWhenOtherPlayerFinished = 0;
		TimeWhenFinished = 0;
		JumpingStartPenalty = 0;
		HaveIFinishedEvent = false;
		HaveTheyFinishedEvent = false;
		instructionsStage1 = false;
		instructionsStage2 = false;
		
		this.playerStatManager.Reset();
		this.animationManager.ResetToIdle();
	}


	private void ResetHurdles()
	{
		// Every Hurdle object found in the scene is reset, not only those on this runner's path.
		foreach (Hurdle hurdle in FindObjectsOfType(typeof(Hurdle)))
		{
			hurdle.ResetHurdle();		
		}
	}



	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats) {
		// Set player stats so that the correct character is created.
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
		
		// Create the character and name it after the player.
		GameObject newCharacter = this.characterFactory.GetCharacter(charcterStats.Model,CharacterUse.InGame, 0);
		// The object is named after the player enum so DestroyCharacter can find it again by name.
		newCharacter.name = currentPlayerEnum.ToString();
		// Parented at the local origin, the model follows every position the state machine gives
		// this transform.
		newCharacter.transform.parent = this.transform;
		newCharacter.transform.localPosition = new Vector3(0,0,0);
		newCharacter.transform.localRotation = Quaternion.identity;
		
		newCharacter.AddComponent(typeof(HurdlesAnimationManager));
		this.animationManager = newCharacter.GetComponentInChildren(typeof(HurdlesAnimationManager)) as HurdlesAnimationManager;
		this.animationManager.IsDummy = false;	
		this.animationManager.InitialiseAnimationManager();

		// iterate through all the children of the character object
		foreach (Transform child in newCharacter.GetComponentsInChildren(typeof(Transform))) {
			// Get the callibration point for the camera but checking it's name....
			if (child.name == "Bip01 Footsteps01"){
				child.gameObject.AddComponent(typeof(PlayerModel));
				// The PlayerModel is attached to the first child named "Bip01 Footsteps01" only,
				// and it backs the ActualPlayerModel property.
				this.playerModel = newCharacter.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
				break;
			}			
		}		
	}
	
	private void DestroyCharacter(string characterName){
		GameObject playerToDestroy = GameObject.Find(characterName);
		if (playerToDestroy != null) {
			// The animation manager gets a chance to clean up before its object is destroyed.
			HurdlesAnimationManager hurdlesAnimationManager = playerToDestroy.GetComponentInChildren(typeof(HurdlesAnimationManager)) as HurdlesAnimationManager;
			hurdlesAnimationManager.CleanUpForDestruction();				
		}
		Destroy(playerToDestroy);
	}
	
	#endregion
	
	#region Public helper methods

	/// <summary>
	/// The attempt is the clock at the finish line plus any start penalty.
	/// </summary>
	public float GetAttempt(){
		return TimeWhenFinished + this.JumpingStartPenalty;
	}
	
	#endregion
	
	#region Public helper properties
	public float PlayerScore { get { return playerStatManager.ScoreTotal; } }
	public bool StartingAnimationsFinished {

			get { 
				
				// Returns false before any character has been created, because no animation
				// manager exists yet.
				if (this.animationManager != null) {
					return this.animationManager.StartingAnimationsFinished;
				} else {
					return false;
				}
				
			}

	}
	
	public void OnPlayerHitHurdle(float impactValue)
	{
		playerStatManager.OnPlayerHitHurdle(impactValue);
		soundManager.PlayerHurdleHitNoise();
	}	
	#endregion	
}
