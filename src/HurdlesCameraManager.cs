/*
 * Positions the main camera according to the game state each frame. During PreGame and Countdown
 * it chases the transform announced by the flythrough manager, in InGame it holds a fixed offset
 * from the player model, and in PostGame it circles the player. Three event handlers set the
 * target, and OnGameStateChanged sets the distance, height and offset vectors that the follow
 * methods read, so the same update code gives a different framing in each state.
 */
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;
using HurdlesEvent;

public class HurdlesCameraManager : ManagerBase
{
	// References to other manager components:
	private IHurdlesPlayerManager playerManager;
	// To manage other changes down the line
	private IGameManager gameManager;
	private IFlythroughManager flythroughManager;
	
	// Members loaded on customisation:
	private Vector3 distanceVector = new Vector3(0,0,0);
	private Vector3 viewingVector = Vector3.zero;
	private Transform cameraStartTransform;
	private float distance = 0.01f;
	private float height;
	/// <summary>
	/// Damping values are lerp rates per second: at 60 fps a rotationDamping of 3 moves the angle
	/// 0.05 of the remaining way each frame.
	/// </summary>
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
	
	// References to components in scene
	private Transform currentCameraTarget;
	
	// Used for arranging the camera transform
	private Vector3 desiredPosition;
	
	protected void Awake()
	{
		playerManager = SingletonManager.GetPlayerManager();
		gameManager = CommonSingletonManager.GetGameManager();
		flythroughManager = Common.InGame.CommonSingletonManager.GetFlythroughManager();
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		flythroughManager.CameraTargetChanged += OnCameraTargetChanged;
		
		// Needs a scene object with this exact name; Find returns null otherwise and reading its
		// transform throws.
		cameraStartTransform = GameObject.Find("StartingCameraPosition").transform;
	}
	
	protected override void MyUpdate()
	{
		switch ( gameManager.CurrentGameState )
		{
		    case GameState.None: 
		        break;
		    case GameState.PreGame:
			case GameState.Countdown:
				CameraFollowFlythrough();
				break;
			case GameState.Selection:
				break;
		    case GameState.InGame:
				CameraFollowInGame();
				break;
		    case GameState.PostGame:
				PostGameRotateCamera();
				break;
		    default:
		        break;
		}
	}
	
	void PostGameRotateCamera()
	{
		// Turns 0.1 degrees each frame around the vertical axis through the player, so the orbit
		// speed follows the frame rate: 6 degrees a second at 60 fps.
		camera.transform.RotateAround(playerManager.ActualPlayerModel.position, Vector3.up, 0.1f);
	}
	
	void OnCameraTargetChanged(Transform target)
	{
		// A null target is ignored and the previous one kept. A real target snaps the camera
		// straight to its position and rotation before any smoothing starts.
		if ( target != null )
		{
			currentCameraTarget = target;
			camera.transform.position = currentCameraTarget.position;
			camera.transform.rotation = currentCameraTarget.rotation;
		}
	}
	
	void CameraFollowFlythrough()
	{
		// Unity's bool conversion also treats a destroyed target as missing.
		if ( !currentCameraTarget )
			return;
	    
		// Calculate the current rotation angles
		float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
		float wantedHeight = currentCameraTarget.position.y + height;
		
		float currentRotationAngle = camera.transform.eulerAngles.y;
		float currentHeight = camera.transform.position.y;

		// LerpAngle takes the short way across the 0/360 wrap, so going from 350 towards 10 turns
		// through 0 rather than back through 180.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	 	
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	     
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		desiredPosition = currentCameraTarget.position;
		// Example: with the smoothed angle at 90 and distance 1, the rotated forward is +x, so the
		// camera sits one unit on the -x side of the target.
		desiredPosition -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		desiredPosition.y = currentHeight;
		
		camera.transform.position = desiredPosition;
	     // Always look at the target
	     camera.transform.LookAt (currentCameraTarget);
	}
	
	void CameraFollowInGame()
	{
		// Both branches drop the target to y = 0, so the camera height comes from distanceVector
		// and does not follow the model up and down. Example: a model at (10, 0.8, 50) puts the
		// camera at (14, 1.5, 51.5), looking at (10, 1.5, 51.5). ReadyToSet eases in at 5 ×
		// deltaTime per frame, while the running states snap.
		switch ( playerManager.PlayerState )
		{
		    case PlayerStateEnum.None: 
		        break;
		    case PlayerStateEnum.ReadyToSet: Vector3 ReadyToSetTarget0 = (new Vector3( currentCameraTarget.position.x, 0, currentCameraTarget.position.z ));
				desiredPosition = ReadyToSetTarget0 + distanceVector;
				camera.transform.position = Vector3.Lerp(camera.transform.position, desiredPosition, 5 * Time.deltaTime);
				camera.transform.LookAt (ReadyToSetTarget0 + viewingVector);
		        break;
			case PlayerStateEnum.StartingToRun:	
			case PlayerStateEnum.Running:
			case PlayerStateEnum.CrossLine:
			case PlayerStateEnum.SlowDown:    
				Vector3 target0 = (new Vector3( currentCameraTarget.position.x, 0, currentCameraTarget.position.z ));
				desiredPosition = target0 + distanceVector;
				camera.transform.position = desiredPosition;
				camera.transform.LookAt (target0 + viewingVector);
		        break;
		    case PlayerStateEnum.Win:  
		        break;
		    case PlayerStateEnum.Lose:
		        break;
		    default:
		        break;
		}
	}
	
	void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		// Only ReadyToSet, StartingToRun and Running retarget to the player model; every other
		// state keeps the current target.
		switch ( playerState )
		{
		    case PlayerStateEnum.None: 
		        break;
		    case PlayerStateEnum.ReadyToSet:
				currentCameraTarget = playerManager.ActualPlayerModel;
		        break;
			case PlayerStateEnum.StartingToRun:
				currentCameraTarget = playerManager.ActualPlayerModel;
		        break;
		    case PlayerStateEnum.Running:
				currentCameraTarget = playerManager.ActualPlayerModel;
		        break;
		    case PlayerStateEnum.CrossLine:   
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
	/// distance and height shape the flythrough chase, and Countdown's 0.1 keeps the camera almost
	/// on the target. InGame sets the player as the target along with the ground offsets, and
	/// distanceVector ends up (4, 1.5, 1.5) in every mode and role.
	/// </summary>
	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch ( gameState )
		{
		    case GameState.None: 
		        distance = 1.0f;
				height = 0.0f;
		        break;
		    case GameState.NewGame:
			case GameState.LoadGame:
			case GameState.PreGame:
		        distance = 1.0f;
				height = 0.0f;
		        break;
		    case GameState.Countdown:
		        distance = 0.1f;
				height = 0.0f;
		        break;
		    case GameState.InGame: 
				currentCameraTarget = playerManager.ActualPlayerModel;
				if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) 
				{
					if (gameManager.IsServer)
					{
						distanceVector = new Vector3(4,1.5f,1.5f);
					}
					else 
					{
						distanceVector = new Vector3(4,1.5f,1.5f);
					}
				}
				else
				{
							distanceVector = new Vector3(4,1.5f,1.5f);
				}
				
				viewingVector = new Vector3(0,1.5f,1.5f);
				height = 2.0f;
				break;
		    case GameState.PostGame: 
		        break;
		    default:
		        break;
		}
	}
}
