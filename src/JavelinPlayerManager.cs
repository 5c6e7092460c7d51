/*
 * Runs one player's javelin attempt as a state machine that MyUpdate advances every frame, with
 * PlayerPathTimer measuring progress from 0 to past 1 through the current state and going back to
 * 0 on each state change. Swipe, stroke and throw inputs move the player from Waiting into RunUp
 * and then into an early, normal or late throw. At the release point the javelin held in the hand
 * is swapped for a physics javelin, and its landing records the distance. In Wi-Fi multiplayer the
 * server alone changes state and advances the timer, broadcasting both, while clients copy timer
 * and score from the interpolation object. Game state events destroy, rebuild and reset the
 * character between attempts.
 */
using System;

using UnityEngine;
using JavelinEvent;
using Common;
using Common.InGame;
using Common.InGameInterfaces;

public class JavelinPlayerManager : ManagerBase, IJavelinPlayerManager {
	
	public event PlayerStateChangedEventHandler PlayerStateChanged;

	private CharacterFactory characterFactory;
	private JavelinEvent.IJavelinInputManager inputManager;
	private IGameManager gameManager;
	private JavelinCameraManager cameraManager;
	private IJavelinSoundManager soundManager;
	private NetworkInterpolationBase networkInterp;
	private JavelinNetworkManager networkManager;
	private JavelinPlayerStatManager playerStatManager;
	private JavelinAnimationManager animationManager;
	
	//Declarations for moving the player
	private PlayerModel playerModel;
	Vector3 nextPosition  = Vector3.zero;
	Vector3 animationPositionOffset = new Vector3(-1.2f, -0.95f, 0);
	
	/// <summary>
	/// Captured in Awake and restored by ResetPlayer, so every attempt starts from the scene's
	/// original placement.
	/// </summary>
	private Vector3 startingPosition;
	private float distanceAttempt;
	private bool distanceAttemptValid;
    
    //Declerations for new javelin
    
    private bool hasThrown;

    //Declerations for move player to pit
    
    private Vector3 initialPosition;
    /// <summary>
    /// Holds the flying javelin's velocity while a pause makes its rigidbody kinematic, so the
    /// flight resumes at the same speed when the pause ends.
    /// </summary>
    private Vector3 storedVelocity;
    private float playerPathTimeNetworkUpdateCounter;
    private float playerPathTimeNetworkUpdateFrequency = 0.1f;

	
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "/Bezier/BezierControlPoint.png");
	}
	
	#region Properties
	
	public Transform PlayerTransform{
		get{
			return transform;
		}
	}
	//If the actual characters model, not any children that are attached
	public Transform ActualPlayerModel{
		get{
			return playerModel.transform;
		}
	}
	
	public float DistanceAttempt{
		get{
			return distanceAttempt;
		}
		set{
			distanceAttempt = value;
		}
	}

	public bool DistanceAttemptValid{
		get{
			return distanceAttemptValid;
		}
		set{
			distanceAttemptValid = value;
		}
	}
		
	/// <summary>
	/// Empty until a landing has set DistanceAttemptValid; for example a distance of 63.456 gives
	/// "63.46m".
	/// </summary>
	public string DistanceAttemptString{
		get{
			if(DistanceAttemptValid){
				return string.Format("{0:0.00}m", DistanceAttempt);
			}
			else{
				return string.Empty;
			}
		}
	}
	
	public bool HasThrown{
		get{
			return hasThrown;
		}
		set{
			hasThrown = value;
		}
	}
    
    /// <summary>
    /// Unit direction from the PlayerStart object to the PlayerEnd object, set in Awake and used as
    /// the horizontal heading of a normal release.
    /// </summary>
    public Vector3 JavelinThrowVector{
    	get;
    	set;
    }
    
    /// <summary>
    /// Position of PlayerEnd, the point from which OnJavelinHasLanded measures the throw distance.
    /// </summary>
    public Vector3 StartOfThrowPosition{
    	get;
    	set;
    }
    
    #endregion
	
	// Use this for initialization
	private void Start () {
	
	}
	
	/// <summary>
	/// The scene must contain objects named PlayerStart and PlayerEnd, because GameObject.Find
	/// returns null otherwise and the GetComponent calls then throw. The network manager and
	/// interpolation object are fetched only in Wi-Fi mode, so every later use of them sits behind
	/// a mode check. Example: PlayerStart at (0,0,0) and PlayerEnd at (0,0,20) give a throw vector
	/// of (0,0,1) and a throw start of (0,0,20).
	/// </summary>
	void Awake (){
		cameraManager = SingletonManager.GetJavelinCameraManager();
		inputManager = SingletonManager.GetJavelinInputManager();
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		soundManager = SingletonManager.GetJavelinSoundManager();

		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
			networkManager = SingletonManager.GetLongJumpNetworkManager();
			networkInterp = CommonSingletonManager.GetNetworkInterpolationBase();
		}
		gameManager.GameStateChanged += OnGameStateChanged;
		playerStatManager = JavelinPlayerStatManager.Instance;
		
		GameModeSingleton.Instance.CurrentEvent = EventEnum.Javelin;
		
		PausedStateChanged += OnPauseStateChanged;

		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
	
		PlayerStateChanged += OnPlayerStateChanged;
		
			
		startingPosition = transform.position;
		
		UpdateAverageDeltaTime(Time.deltaTime);

        Transform playerStart = GameObject.Find("PlayerStart").GetComponent<Transform>();
        Transform playerEnd = GameObject.Find("PlayerEnd").GetComponent<Transform>();
        Vector3 throwVector = playerEnd.position - playerStart.position;
        
        StartOfThrowPosition = playerEnd.position;
        
        throwVector.Normalize();
        JavelinThrowVector = throwVector;
	}
	
	/// <summary>
	/// Sets either to Kinatic at pause or sets the velocity to the stored velocity and not kinatic after pause
	/// </summary>
	/// <param name="paused"></param>
	private void OnPauseStateChanged(bool paused){
		// Acts only while the javelin is in flight and the physics javelin exists; in other states
		// RealJavelinManager may not be set.
		if((PlayerState == PlayerStateEnum.ThrowNormal || PlayerState == PlayerStateEnum.WaitingToLand) && JavelinIsReplaced){
			if(paused){
				storedVelocity = RealJavelinManager.rigidbody.velocity;
				RealJavelinManager.rigidbody.isKinematic = true;
			}
			else{
				RealJavelinManager.rigidbody.isKinematic = false;
				RealJavelinManager.rigidbody.velocity = storedVelocity;
			}
		}
	}
	
	public Vector3 AnimationPositionOffset{
		get{
			return animationPositionOffset;
		}
	}
	
	/// <summary>
	/// Sound update, network sync and the state switch run in this order each frame, so on a client
	/// the switch works with the timer and score just copied from the network.
	/// </summary>
	protected override void MyUpdate(){
		soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);
		
		// Syncing happens only during the run-up and throw states, where the timer drives the
		// animation; the server pushes its values and a client pulls them instead of advancing its
		// own.
		if(PlayerState == PlayerStateEnum.RunUp ||  PlayerState == PlayerStateEnum.ThrowEarly ||
		   PlayerState == PlayerStateEnum.ThrowNormal || PlayerState == PlayerStateEnum.ThrowLate){
			if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
				if(gameManager.IsServer){			
					networkManager.SendPlayerPathTimerUpdate(
						playerState,
					    PlayerPathTimer, 
					    playerStatManager.ScoreTotal,
						playerStatManager.EventEndurance,
					    playerStatManager.GameEndurance);
				}
				else{
					networkInterp.UpdateValues();
					playerStatManager.ScoreTotal = networkInterp.ScoreTotal;
					PlayerPathTimer = networkInterp.PlayerPathTimer;
				}	
			}
		}
		
		switch(PlayerState){
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.Waiting:
				break;
			case PlayerStateEnum.RunUp:
				// A timer above 1 means the phase's animation has finished; a run-up that ends
				// with no throw input becomes a late throw.
				if(playerPathTimer > 1){
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
						PlayerState = PlayerStateEnum.ThrowLate;
					}
					
				}
				else{
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){			
						playerStatManager.UpdatePerformanceStats();
					}
					// The animation is posed from the timer on every peer, but only the authority
					// advances the timer, so clients follow the server's pace.
					animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);		
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
						// Speed scales with the performance score; for example a delta of 0.02 s
						// and a ScoreTotal of 4 add 0.04 per frame, so the phase lasts 25 frames.
						PlayerPathTimer += GetDeltaTime() * playerStatManager.ScoreTotal * 0.5f;						
					}
				}
				break;
			case PlayerStateEnum.ThrowNormal:
				if(playerPathTimer > 1){
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){			
						PlayerState = PlayerStateEnum.WaitingToLand;
					}
					
				}
				else{
					// The javelin leaves the hand at 6% of a normal throw; the JavelinIsReplaced
					// flag, cleared only by ResetPlayer, keeps it to one release per attempt.
					if(PlayerPathTimer > 0.06f){
						if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
							
							if(!JavelinIsReplaced){
								//Javelin is replaced from here
								CurrentRelease = JavelinReleaseEnum.Normal;
								ReplaceWithRealJavelin(CurrentRelease, JavelinThrowVector, 
						    		ThrowAngle, playerStatManager.GetJavelinThrowFactor());
								// The server sends the same release parameters so clients can
								// build an identical physics javelin.
								if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
									networkManager.SendNewReleaseJavelinMessage(CurrentRelease, JavelinThrowVector, 
								    	ThrowAngle, playerStatManager.GetJavelinThrowFactor());
								}
							}
						}
					}
					animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);		
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
						PlayerPathTimer += GetDeltaTime() * playerStatManager.ScoreTotal * 0.5f;					
					}
				}
				break;
			case PlayerStateEnum.ThrowLate:
				if(playerPathTimer > 1){
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){			
						PlayerState = PlayerStateEnum.ThrowFailure;
					}
					
				}
				else{
					// Late and early throws release sooner, at 2.5% of the phase, and end in
					// ThrowFailure instead of waiting for a landing.
					if(PlayerPathTimer > 0.025f){
						if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
							if(!JavelinIsReplaced){
								//Javelin is replaced from here
								CurrentRelease = JavelinReleaseEnum.Late;
								ReplaceWithRealJavelin(CurrentRelease, JavelinThrowVector, 
						    		ThrowAngle, playerStatManager.GetJavelinThrowFactor());
								if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
									networkManager.SendNewReleaseJavelinMessage(CurrentRelease, JavelinThrowVector, 
								    	ThrowAngle, playerStatManager.GetJavelinThrowFactor());
								}
							}
						}
					}
					animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);		
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
						PlayerPathTimer += GetDeltaTime() * playerStatManager.ScoreTotal * 0.5f;					
					}
				}
				break;
			case PlayerStateEnum.ThrowEarly:
				if(playerPathTimer > 1){
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){			
						PlayerState = PlayerStateEnum.ThrowFailure;
					}
					
				}
				else{
					if(PlayerPathTimer > 0.025f){
						if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
							if(!JavelinIsReplaced){
								//Javelin is replaced from here
								CurrentRelease = JavelinReleaseEnum.Early;
								ReplaceWithRealJavelin(CurrentRelease, JavelinThrowVector, 
						    		ThrowAngle, playerStatManager.GetJavelinThrowFactor());
								if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
									networkManager.SendNewReleaseJavelinMessage(CurrentRelease, JavelinThrowVector, 
								    	ThrowAngle, playerStatManager.GetJavelinThrowFactor());
								}
							}
						}
					}
					animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
						PlayerPathTimer += GetDeltaTime() * playerStatManager.ScoreTotal * 0.5f;			
					}
				}
				break;
			// After landing the state waits until the camera reports it has returned to the
			// player, and only then marks the throw a success.
			case PlayerStateEnum.AfterLand:
				if(cameraManager.ReturnBackToPlayer){
					if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
						PlayerState = PlayerStateEnum.ThrowSuccess;
					}
					
				}
				break;
				
		}
	}
	
	public bool JavelinIsReplaced{
		get;
		set;
	}
	
	public RealJavelin RealJavelinManager{
		get;
		set;
	}
	
	public PlayersJavelin PlayersJavelinManager{
		get;
		set;
	}
	
	public JavelinReleaseEnum CurrentRelease{
		get;
		set;
	}
	
	/// <summary>
	/// Spawns a fresh javelin prefab at the held javelin's pose, gives it the motion for the
	/// release type, then hides the held one. For a normal release the force is the throw vector
	/// with its y set to angle/90, normalized and scaled by the throw factor: heading (0,0,1) at 45
	/// degrees gives (0,0.5,1), normalized to about (0,0.447,0.894), then multiplied by the factor;
	/// the pitch becomes 90-45 = 45 degrees.
	/// </summary>
	public void ReplaceWithRealJavelin(JavelinReleaseEnum releaseType, Vector3 throwVector, float throwAngle, float throwFactor){
		JavelinIsReplaced = true;
		UnityEngine.Object prefab = Resources.Load("Events/Javelin/JavelinPrefabNew");
		GameObject javelinObject = Instantiate(prefab) as GameObject;
		RealJavelinManager = javelinObject.AddComponent(typeof(RealJavelin)) as RealJavelin;
		RealJavelinManager.transform.position = PlayersJavelinManager.transform.position;
		RealJavelinManager.transform.rotation = PlayersJavelinManager.transform.rotation;
		
		CurrentRelease = releaseType;
		Vector3 force = Vector3.zero;
		if(releaseType == JavelinReleaseEnum.Normal){
			force = throwVector;
			force.y = throwAngle / 90;
			force.Normalize();
			force *= throwFactor;
			
			RealJavelinManager.transform.rotation = Quaternion.Euler(90 - throwAngle, 0, 0);
			RealJavelinManager.rigidbody.isKinematic = false;
			RealJavelinManager.rigidbody.AddForce(force, ForceMode.Force);
			
			// Only a normal release subscribes to the landing event, so only it records a distance
			// and moves on to AfterLand.
			RealJavelinManager.OnJavelinHasLanded += OnJavelinHasLanded;
            RealJavelinManager.IsNormalThrown = true;
            
		}
		else if(releaseType == JavelinReleaseEnum.Late){
			force.y = -100;
			RealJavelinManager.transform.rotation = Quaternion.Euler(-15 - UnityEngine.Random.value * 10, 0, 0);
			RealJavelinManager.transform.position = new Vector3(4.24f + UnityEngine.Random.value * .3f, .78f, 2.65f + UnityEngine.Random.value * .3f);
		}
		else if(CurrentRelease == JavelinReleaseEnum.Early){
			RealJavelinManager.transform.rotation = Quaternion.identity;
			RealJavelinManager.rigidbody.isKinematic = false;
			RealJavelinManager.rigidbody.AddForce(new Vector3(0, 1000, 0), ForceMode.Force);
		}
		
		
		PlayersJavelinManager.gameObject.active = false;
	}
	
	/// <summary>
	/// The distance is a straight line from the throw start, including height; landing at (0,0,80)
	/// with a start of (0,0,20) gives 60.
	/// </summary>
	private void OnJavelinHasLanded(){
		DistanceAttempt = Vector3.Distance(StartOfThrowPosition, RealJavelinManager.transform.position);
		DistanceAttemptValid = true;
		
		if(CurrentRelease == JavelinReleaseEnum.Normal){
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
				PlayerState = PlayerStateEnum.AfterLand;
			}
		}
	}
	
	/// <summary>
	/// Setting the current value again does nothing, so no event fires and the path timer is not
	/// reset; otherwise listeners run before the server broadcasts the new state.
	/// </summary>
	public PlayerStateEnum PlayerState{
		get{
			return playerState;
		}
		set{
			if(playerState != value){
				print("Changing Player State to " + value);
				playerState = value;
				if(PlayerStateChanged != null){
					PlayerStateChanged(playerState);
				}
				if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer){
					networkManager.SendPlayerStateUpdateMessage(PlayerState);
				}			
			}
		}
	}
	
	private PlayerStateEnum playerState;
	
	public float PlayerPathTimer{
		get{
			return playerPathTimer;
		}
		set{
			playerPathTimer = value;
		}
	}
	
	private float playerPathTimer;
	
	/// <summary>
	/// PreGame removes both characters and any javelins left from earlier throws, Selection builds
	/// the character for the next attempt, and InGame begins the ready sequence.
	/// </summary>
	protected void OnGameStateChanged(GameState gameState){
		switch(gameState){
			case GameState.None:
				break;
			case GameState.PreGame:
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				CleanUpAllJavelins();
				break;
			case GameState.Selection:
				ResetPlayer();
		
				break;
			case GameState.InGame:
				PlayerState = PlayerStateEnum.IdelToReady;
				break;
			case GameState.PostGame:
				break;
			default:
				break;
		}
	}
	
	private void CleanUpAllJavelins(){
		foreach(RealJavelin r in FindObjectsOfType(typeof(RealJavelin))){
			Destroy(r.gameObject);
		}
	}
	
	private void CalculateAttemptScore(){
		
	}
	
	/// <summary>
	/// Every state change restarts the path timer from 0; entering Waiting also records the model's
	/// position as the reference for how far the run-up has gone.
	/// </summary>
	private void OnPlayerStateChanged(PlayerStateEnum playerState){
		playerPathTimer = 0;
		if(PlayerState == PlayerStateEnum.Waiting){
			initialPosition = ActualPlayerModel.position;
		}
	}
	
	/// <summary>
	/// A swipe starts the run-up only from Waiting during play; in Wi-Fi mode only the server acts
	/// on input.
	/// </summary>
	public void NewSwipeInput(){
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
			if(gameManager.CurrentGameState == GameState.InGame && PlayerState == PlayerStateEnum.Waiting){		
				PlayerState = PlayerStateEnum.RunUp;
			}
		}
	}
	
	public void NewStrokeInput(float distance, float time){
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
			// Strokes count toward the run-up stats only after the runner has begun moving along
			// the path.
			if(PlayerState == PlayerStateEnum.RunUp && PlayerPathTimer > JavelinConstants.PointWherePlayerStartsRunningOnRunup){
				playerStatManager.OnNewStrokeInput(distance, time);
			}
		}
	}

	public float ThrowAngle{
		get;
		set;
	}
	
	/// <summary>
	/// HasThrown allows one throw per run-up. A throw before PointBeforeWhichWeIgnoreThrows returns
	/// without setting HasThrown, so the player may throw again; one before
	/// MinimumPointThatThrowIsValidOnRunup becomes an early throw; a later one is normal and keeps
	/// the input angle.
	/// </summary>
	public void NewThrowInput(float throwAngle){
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer){
			if(gameManager.CurrentGameState == GameState.InGame && PlayerState == PlayerStateEnum.RunUp && !HasThrown){
				if(PlayerState == PlayerStateEnum.RunUp && PlayerPathTimer < JavelinConstants.MinimumPointThatThrowIsValidOnRunup){
					if(PlayerPathTimer < JavelinConstants.PointBeforeWhichWeIgnoreThrows){
						//player threw too early
						return;
					}

					// The player is moved back along z by 11.4 minus the distance already run; for
					// example after running 4.4 the shift is 7, and a run longer than 11.4 moves
					// the player forward instead.
					float playerDistanceTraveled = Vector3.Distance(ActualPlayerModel.position, initialPosition);
					float amountToMove = (11.4f - playerDistanceTraveled);
					PlayerTransform.position -= new Vector3(0, 0, amountToMove);
					PlayerState = PlayerStateEnum.ThrowEarly;
				}
				else{
					ValidJump = true;
					ThrowAngle = throwAngle;
					PlayerState = PlayerStateEnum.ThrowNormal;
				}
				HasThrown = true;
			}
		}
	}
	
	/// <summary>
	/// Has to run before an attempt, since the rebuilt character supplies the animation manager,
	/// player model and held javelin that MyUpdate and ReplaceWithRealJavelin use. In multiplayer
	/// the other player's character is removed so only the active one stays in the scene.
	/// </summary>
	private void ResetPlayer(){
		DistanceAttempt = 0;
		DistanceAttemptValid = false;
		//when mode is single player we only have a single attempt
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer){
			DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
			CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
		}
		else if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal || GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
			if(gameManager.CurrentPlayer == CurrentPlayerEnum.PlayerOne){
				//we need to setup for player one
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
				CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
			}
			else{
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
				CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
			}
		}
		
		transform.position = startingPosition;
		PlayerPathTimer = 0;
		playerStatManager.Reset();
		JavelinIsReplaced = false;
		cameraManager.ReturnBackToPlayer = false;


		animationManager.ResetToIdle();
	    HasThrown = false;
	
	}
	
	/// <summary>
	/// The character is parented to this object at its origin, and its name is set to the player
	/// enum string so DestroyCharacter can find it later. The bone walk attaches PlayerModel to the
	/// footsteps bone, which ActualPlayerModel exposes, and fastens a new held javelin to the right
	/// hand at a fixed local offset and rotation.
	/// </summary>
	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats){
    	PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);

		GameObject character = characterFactory.GetCharacter(charcterStats.Model, 
            CharacterUse.InGame, 0);  

		character.name = currentPlayerEnum.ToString();
		character.transform.parent = transform;
    	character.transform.localPosition = new Vector3(0, 0, 0);
    	character.transform.localRotation = Quaternion.identity;
    	
    	character.AddComponent(typeof(JavelinAnimationManager));
    	animationManager = character.GetComponentInChildren(typeof(JavelinAnimationManager)) as JavelinAnimationManager; 
    	foreach(Component c in character.GetComponentsInChildren(typeof(Transform))){
    		Transform t = c as Transform;
    		
    		if(t.name == "Bip01 Footsteps01"){
				t.gameObject.AddComponent(typeof(PlayerModel));
				playerModel = character.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
    		}
    		else if(t.name == "Bip01 R Hand01"){
				UnityEngine.Object prefab = Resources.Load("Events/Javelin/JavelinPrefabNew", typeof(GameObject));
					
				GameObject javelinObject = Instantiate(prefab) as GameObject;
				javelinObject.transform.parent = t;
				
				javelinObject.transform.localPosition = new Vector3(-0.1158907f, 0.04779823f, 0);
				javelinObject.transform.localRotation = Quaternion.Euler(70.40503f, 84.42478f, 274f);
				
				PlayersJavelinManager = javelinObject.AddComponent(typeof(PlayersJavelin)) as PlayersJavelin;
    		}
    	}
	}
	
	/// <summary>
	/// Finds the character by the enum name given in CreateCharaacter and lets its animation
	/// manager clean up before the object is destroyed.
	/// </summary>
	private void DestroyCharacter(string characterName){
		GameObject characterObj = GameObject.Find(characterName);
		if(characterObj != null){
			(characterObj.GetComponentInChildren(typeof(JavelinAnimationManager)) as JavelinAnimationManager).CleanUpForDestruction();
		}
		Destroy(characterObj);
	}
	
	public bool ValidJump{
		get{
			return validJump;
		}
		set{
			validJump = value;
		}
	}
	
	private bool validJump;
	
	/// <summary>
	/// An attempt counts as successful only when the release was normal, whatever distance was
	/// recorded.
	/// </summary>
	public ValueSuccessAttempt GetAttempt(){
		return new ValueSuccessAttempt(DistanceAttempt, CurrentRelease == JavelinReleaseEnum.Normal);
	}
	
	public float PlayerScore{
		get{
			return playerStatManager.ScoreTotal;
		}
	}
	
	/// <summary>
	/// Stores the given delta as the average; the path timer reads the frame delta through
	/// GetDeltaTime instead.
	/// </summary>
	private void UpdateAverageDeltaTime(float deltaTime){
		AverageDeltaTime = deltaTime;
	}
	
	private float AverageDeltaTimeTotal{
		get;
		set;
	}
	
	private int AverageDeltaTimeCount{
		get;
		set;
	}
	
	public float AverageDeltaTime{
		get;
		set;
	}
	
	public float GetDeltaTime(){
		return Time.deltaTime;
	}
}
