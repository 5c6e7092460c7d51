/*
 * Drives the local sprinter through a 100 m race as a per-frame state machine. It runs from a
 * countdown and start swipe, through start, run, finish-line and slow-down phases, to a win or
 * loss. Each phase advances a 0-to-1 path timer that sets position, animation and footstep sounds.
 * Every state change fires PlayerStateChanged, which resets that timer, and in wifi mode also
 * sends the state over the network. Game-state changes rebuild the character model and subscribe
 * or unsubscribe input handlers. Race time and the countdown only advance here when offline or on
 * the server.
 */
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using HundredMetresEvent;

    
public class HundredMetresPlayerManager:ManagerBase, IHundredMetresPlayerManager
{
	#region Variables
	private CharacterFactory characterFactory;
	private IGameManager gameManager;
	private IHundredMetresInputManager inputManager;
	private HundredMetresCameraManager cameraManager;
	private IHundredMetresSoundManager soundManager;
	private IScoreManager scoreManager;
	private IHundredMetresFootpathManager footpathManager;
	private HundredMetresNetworkManager networkManager;
	private HundredMetresPlayerStatManager playerStatManager;
	private HundredMetresAnimationManager animationManager;

	/// <summary>
	/// Component added to the "Bip01 Footsteps01" bone in CreateCharaacter; ActualPlayerModel
	/// exposes its transform.
	/// </summary>
	private PlayerModel playerModel;
	/// <summary>
	/// Captured at the end of Awake after any multiplayer offset, so ResetPlayer returns the player
	/// to the offset spot.
	/// </summary>
	private Vector3 startingPosition;
	/// <summary>
	/// Set to -3 by ResetPlayer so that, after the 3-second countdown, it reaches roughly 0 as the
	/// start is allowed.
	/// </summary>
	private float raceTime;
	private float startingTimer;
	private PlayerStateEnum playerState;
	/// <summary>
	/// Progress through the current phase; OnPlayerStateChanged sets it back to 0 on every state
	/// change, so each phase runs it from 0 to about 1.
	/// </summary>
	private float playerPathTimer;
	private Vector3 nextPosition = Vector3.zero;	
	#endregion

	#region Game Engine
	public HundredMetresPlayerManager()
	{
	}
	
	public event PlayerStateChangedEventHandler PlayerStateChanged;

	/// <summary>
	/// Draws an editor icon at the player's position in the Scene view.
	/// </summary>
	void OnDrawGizmos() 
	{
		Gizmos.DrawIcon(transform.position, "/Bezier/BezierControlPoint.png");
	}
	#endregion
	
	#region Properties
public Transform PlayerTransform {
			get {
			return this.transform;
		}
	}

	public Transform ActualPlayerModel{
		get{
			return this.playerModel.transform;
		}
	}

public float RaceTime {
		get {
			return this.raceTime;
		}
		set {
			this.raceTime = value;
		}
	}

	/// <summary>
	/// Added to the race time in RaceAttemptString and GetAttempt; ResetPlayer sets it to 0.
	/// </summary>
	private float JumpingStartPenalty {
		get;
				set;
	}
	
public float TimeWhenFinished {
		get;
		set;
	}
	
public float TimeWhenOtherPlayerFinished {
		get;
		set;
	}
	
/// <summary>
/// Added to every path position so a wifi client runs in a lane beside the server's; zero
/// otherwise.
/// </summary>
public Vector3 MultiplayerPositionOffset {
	get;
	set;
	}

public float StartingTimer {
		get {
			return this.startingTimer;
		}
		set {
			this.startingTimer = value;
		}
	}
	
/// <summary>
/// While waiting, starting or running it shows the live time, e.g. RaceTime 9.876 gives "9.88s"; in
/// every other state, ReadyToSet included, it shows the finished attempt from GetAttempt.
/// </summary>
public string RaceAttemptString {
		get {
		if (this.PlayerState == PlayerStateEnum.WaitingToStart || this.PlayerState == PlayerStateEnum.StartingToRun || this.PlayerState == PlayerStateEnum.Running) {
				return string.Format ("{0:0.00}s", (this.RaceTime +JumpingStartPenalty));
		}
				return string.Format ("{0:0.00}s", this.GetAttempt ());
		}
	}
	
public bool HaveIFinishedEvent {
		get;
				set;
	}
	
public bool HaveTheyFinishedEvent {
		get;
				set;
	}
	#endregion
	void Start ()
	{
	}

	void Awake() {
		cameraManager = SingletonManager.GetHundredMetresCameraManager();
		inputManager = SingletonManager.GetHundredMetresInputManager();
		gameManager = CommonSingletonManager.GetGameManager();
		soundManager = SingletonManager.GetHundredMetresSoundManager();
		footpathManager = SingletonManager.GetHundredMetresFootpathManager();
		scoreManager = CommonSingletonManager.GetScoreManager();
		// Only wifi games have a network manager; later network calls are guarded by the same mode
		// check.
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
			networkManager = SingletonManager.GetHundredMetresNetworkManager();
		}
		
		gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
		playerStatManager = HundredMetresPlayerStatManager.Instance;
		GameModeSingleton.Instance.CurrentEvent = EventEnum.HundredMetres;
		this.PausedStateChanged +=new PausedStateChangedEventHandler(OnPauseStateChanged);
		
		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
		this.PlayerStateChanged +=new PlayerStateChangedEventHandler(OnPlayerStateChanged);
		
		//If multiplayer we need to move player around a bit
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi 
			&& !gameManager.IsServer) {
			this.MultiplayerPositionOffset = new Vector3(-2, 0, 0);
			transform.position += this.MultiplayerPositionOffset;
		}
		else {
		}
		
		startingPosition = transform.position;
	}	
	
		void OnPauseStateChanged(bool paused) {
	}
	
	/// <summary>
	/// Runs only while in game. Each phase adds to the path timer at a rate scaled by the stat
	/// manager's ScoreTotalStatAffected, and hands over to the next phase once the timer passes 1.
	/// </summary>
	protected override void MyUpdate() {
		if(gameManager.CurrentGameState != GameState.InGame){
			return;			
		}
		
		//Sound for the player
		this.soundManager.UpdateCurvesounds(this.PlayerPathTimer, this.PlayerState);
		
		// In wifi mode, state, path timer, score and both timers go out every frame once a state
		// is set.
		if(this.PlayerState != PlayerStateEnum.None
		   && GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
			
			networkManager.SendPlayerPathTimerUpdate(this.playerState, this.PlayerPathTimer, playerStatManager.ScoreTotal, StartingTimer, RaceTime);
		}
		switch(this.PlayerState) {
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.ReadyToSet :
			// StartingTimer is 3 on entry (set in OnPlayerStateChanged) and counts down while
			// RaceTime counts up from -3, so both are near 0 when WaitingToStart is entered.
			if(this.StartingTimer > 0) {
				//If we are multiplayer Wifi the only source of truth is the server's StartingTimer
				if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
					this.StartingTimer -= Time.deltaTime;
				}
			} else {
				this.PlayerState = PlayerStateEnum.WaitingToStart;
			}
			// Clamps the countdown so an overshooting frame leaves 0, not a negative value.
			this.StartingTimer = this.StartingTimer > 0 ? this.StartingTimer : 0;
			
			//this.raceTime can start from less than 0 so player can be penalised for jumping the gun
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			break;
		case PlayerStateEnum.WaitingToStart :
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			break;
		case PlayerStateEnum.StartingToRun :
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			
			// Rate is 0.2 × 8 = 1.6 per second times the stat factor; at a factor of 1 this phase
			// lasts about 0.63 s.
			float startingToRunSpeedModifier = 0.2f;
			playerStatManager.UpdatePerformanceStats();
			if(this.playerPathTimer > 1) {
				this.PlayerState = PlayerStateEnum.Running;
				
				// Snaps to the start of the running path, since the path timer is reset to 0 by
				// the state change.
				transform.position = footpathManager.GetPositionAtTime(0, PlayerStateEnum.Running) + this.MultiplayerPositionOffset;
			}
			else {
				this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);				
				this.PlayerPathTimer += Time.deltaTime * playerStatManager.ScoreTotalStatAffected * startingToRunSpeedModifier * 8;
			}
			break;
		case PlayerStateEnum.Running :
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			this.playerStatManager.UpdatePerformanceStats();
			if(this.PlayerPathTimer >= 1) {				
				this.PlayerState = PlayerStateEnum.CrossLine;
			}
			else {
				// Rate is 0.013333334 × 16 ≈ 0.213 per second times the stat factor; at a factor
				// of 1 the run takes about 4.7 s.
				float runningSpeedModifier = 0.013333334f;
				
				// The animation is driven 12 times faster than the path, so it loops through its
				// cycle many times over the run.
				this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer * 12);
				
				nextPosition = footpathManager.GetPositionAtTime(this.PlayerPathTimer, this.PlayerState);
				transform.position = nextPosition + this.MultiplayerPositionOffset;
				this.PlayerPathTimer += Time.deltaTime * playerStatManager.ScoreTotalStatAffected * runningSpeedModifier * 16;
			}
			break;
		case PlayerStateEnum.CrossLine :
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			
		
			if(this.playerPathTimer > 1) {
				this.PlayerState = PlayerStateEnum.SlowDown;
			}
			else {
				this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);
				
				nextPosition = footpathManager.GetPositionAtTime(this.PlayerPathTimer, this.PlayerState);
				transform.position = nextPosition + this.MultiplayerPositionOffset;
				this.PlayerPathTimer += Time.deltaTime * (HundredMetresConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotalStatAffected) * 4;

			}
			break;
		case PlayerStateEnum.SlowDown :
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			
			if(this.playerPathTimer > 1) {
				if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi) {
					this.PlayerState = PlayerStateEnum.Win;
				}
				else {
					// A reported finish time of 0 means the other player has not finished; an
					// earlier reported time gives a loss, e.g. theirs 10.2 s against ours 10.5 s.
					if(this.TimeWhenOtherPlayerFinished != 0
						&& this.TimeWhenOtherPlayerFinished < this.GetAttempt()){
						this.PlayerState = PlayerStateEnum.Lose;
					}
					else {
						this.PlayerState = PlayerStateEnum.Win;
					}
				}
			}
			else {
					this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);
				
				this.PlayerPathTimer += Time.deltaTime * (HundredMetresConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotalStatAffected) * 4;				
			}
			break;
		
		case PlayerStateEnum.Win:
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			break;
		case PlayerStateEnum.Lose:
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				this.RaceTime += Time.deltaTime;
			}
			break;		
		default:
			break;
		}
	}
	
	/// <summary>
	/// Raises the event and sends the network message only when the value actually changes.
	/// Handlers run before the network send, so the path timer is already reset when the message
	/// goes out.
	/// </summary>
	public PlayerStateEnum PlayerState {
		get {
			return playerState;
		}
		set {
			if(playerState != value) {
				playerState = value;
				if (PlayerStateChanged != null)
					PlayerStateChanged(this.playerState);
				if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
					networkManager.SendPlayerStateUpdateMessage(this.PlayerState);
				}
			}			
		}
		
	}
	
	public float PlayerPathTimer {
		get {
			return playerPathTimer;
		} 
		set {
			playerPathTimer = value;		
		}
		
	}
	
	/// <summary>
	/// PreGame removes both possible characters; Selection rebuilds the right one. Entering InGame
	/// listens for the start swipe and begins the countdown. PostGame drops both input handlers.
	/// </summary>
	protected void OnGameStateChanged(GameState gameState){
		switch(gameState) {
		case GameState.None:
			break;
		case GameState.PreGame:
			this.DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
			this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());	
			
			break;
		case GameState.Selection:
			
			this.ResetPlayer();			
			break;
		case GameState.InGame:
			inputManager.NewSwipeInput +=new NewSwipeInputEventHandler(OnNewSwipeInput);
			this.PlayerState = PlayerStateEnum.ReadyToSet;
			break;
		case GameState.PostGame:
			inputManager.NewSwipeInput -=new NewSwipeInputEventHandler(OnNewSwipeInput);
			inputManager.NewStrokeInput -= new NewStrokeInputEventHandler(OnNewStrokeInput);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Stroke input only counts toward performance while starting or running.
	/// </summary>
	public void OnNewStrokeInput(float distance, float time) {
		if(this.PlayerState == PlayerStateEnum.Running || this.PlayerState == PlayerStateEnum.StartingToRun) {
			this.playerStatManager.OnNewStrokeInput(distance, time);
		}
	}
	
	/// <summary>
	/// Resets the path timer for each new phase, which every phase in MyUpdate relies on. Entering
	/// CrossLine freezes the finish time from the running race time.
	/// </summary>
	private void OnPlayerStateChanged(PlayerStateEnum playerState) {
		this.playerPathTimer = 0;
		
		switch(playerState) {
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.ReadyToSet:
			this.StartingTimer = 3;
			break;
		case PlayerStateEnum.StartingToRun:
			break;
		case PlayerStateEnum.Running:
			break;
		case PlayerStateEnum.CrossLine:
			TimeWhenFinished = this.RaceTime;
			break;
		case PlayerStateEnum.SlowDown:
			break;
		case PlayerStateEnum.Win:
			break;
		case PlayerStateEnum.Lose:
			break;		
		default:
			break;
		}
	}
	
	/// <summary>
	/// Accepted only after the countdown has ended. Swaps the swipe handler for the stroke handler,
	/// so one swipe starts the run and later strokes feed the stat manager.
	/// </summary>
	private void OnNewSwipeInput() {
		if(gameManager.CurrentGameState == GameState.InGame 
			&& this.PlayerState == PlayerStateEnum.WaitingToStart) {
			inputManager.NewSwipeInput -=new NewSwipeInputEventHandler(OnNewSwipeInput);
			inputManager.NewStrokeInput +=new NewStrokeInputEventHandler(OnNewStrokeInput);			
			
			if(this.PlayerState == PlayerStateEnum.ReadyToSet) {				
				JumpingStartPenalty = StartingTimer * 2; 
			}
			
			this.PlayerState = PlayerStateEnum.StartingToRun;
			
		}
	}	
	
	/// <summary>
	/// The character to rebuild follows the mode. Local multiplayer picks it by the current player;
	/// wifi picks PlayerOne on the server and PlayerTwo on the client. Then all per-race values go
	/// back to their start values.
	/// </summary>
	private void ResetPlayer() {
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer) {
			this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
			this.CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
		}else if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal) {
			if(gameManager.CurrentPlayer == CurrentPlayerEnum.PlayerOne) {
				this.DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				this.CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
			}else {
				this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				this.CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
			}
		}else if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) {
			
			if(gameManager.IsServer) {
				this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				this.CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
			}else {
				this.DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				this.CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
			}
		}
		
		
		transform.position = startingPosition;
		PlayerPathTimer = 0;
		RaceTime = -3;
		TimeWhenOtherPlayerFinished = 0;
		TimeWhenFinished = 0;
		JumpingStartPenalty = 0;
		HaveTheyFinishedEvent = false;
		HaveIFinishedEvent = false;
		
		this.playerStatManager.Reset();		
		this.animationManager.ResetToIdle();
	}
	
	/// <summary>
	/// The factory's model is parented under this object at its local origin. Its name matches the
	/// lookup in DestroyCharacter. An animation manager is attached, and a PlayerModel is added to
	/// the footsteps bone once that bone is found.
	/// </summary>
	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats){
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
		
		GameObject character = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
		character.name = currentPlayerEnum.ToString();
		character.transform.parent = transform;
		character.transform.localPosition = new Vector3(0, 0, 0);;
		character.transform.localRotation = Quaternion.identity;
		
		//Setup the animation Manager for this character
		character.AddComponent(typeof(HundredMetresAnimationManager));
		animationManager = character.GetComponentInChildren(typeof(HundredMetresAnimationManager)) as HundredMetresAnimationManager;
		animationManager.IsDummy = false;
		animationManager.InitialiseAnimationManager();
		
		foreach(Component comp in character.GetComponentsInChildren(typeof(Transform))){
			Transform trans = comp as Transform;
			if(trans.name == "Bip01 Footsteps01"){
				trans.gameObject.AddComponent(typeof(PlayerModel));
				playerModel = character.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
				break;
			}	
		}		
	}
	
	/// <summary>
	/// Finds the character by the name set in CreateCharaacter, lets its animation manager clean
	/// up, then destroys it.
	/// </summary>
	private void DestroyCharacter(string characterName){
		GameObject character = GameObject.Find(characterName);
		
		//Remove the player model with all its components
		if(character != null){
			(character.GetComponentInChildren(typeof(HundredMetresAnimationManager)) as HundredMetresAnimationManager).CleanUpForDestruction();
		}
		
		Destroy(character);
	}
	
	/// <summary>
	/// Finish time captured on entering CrossLine plus any start penalty; 0 before the line is
	/// crossed after a reset.
	/// </summary>
	public float GetAttempt() {
		return TimeWhenFinished + JumpingStartPenalty;
	}
	
	public float PlayerScore {
		get {
			return playerStatManager.ScoreTotal;
		}
	}
	
	public bool StartingAnimationsFinished{
		get{
			// False until a character has been created and its animation manager assigned.
			if(this.animationManager != null){
				return this.animationManager.StartingAnimationsFinished;
			}
			return false;
		}
	}
}
