/*
 * Positions the FifteenHundred event camera by game state. Event handlers set the follow target,
 * distance and height, and MyUpdate uses them. In PreGame and Countdown it damps toward the
 * flythrough target. In InGame it holds the camera at a set distance and height from the runner
 * along its current bearing. In PostGame it circles the player model.
 */
using Common.InGameInterfaces;
using Common.InGame;
using UnityEngine;

public class FifteenHundredCameraManager : ManagerBase, IFifteenHundredCameraManager
{
	//Private components
	private FifteenHundredEvent.IFifteenHundredPlayerManager playerManager;
	private IGameManager gameManager;
	private IFlythroughManager flythroughManager;
	
	//Start position
	private Transform cameraStartTransform;
	
	//Position Variables
	private Vector3 distanceVector = new Vector3(0,0,0);
	private Vector3 viewingVector = Vector3.zero;
	/// <summary>
	/// OnGameStateChanged overwrites distance and height. height is added to the target's height in
	/// flythroughs but is an absolute world height in game.
	/// </summary>
	private float height;
	private float distance = 0.01f;
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
	
	//Other variables
	Transform currentCameraTarget;
	Vector3 desiredPosition;
	
	private void Awake ()
	{
		//***Get references to external components***
		playerManager = FifteenHundredEvent.SingletonManager.GetPlayerManager();
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		flythroughManager = Common.InGame.CommonSingletonManager.GetFlythroughManager();
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		flythroughManager.CameraTargetChanged += OnCameraTargetChanged;
		// Find returns null when no object has this name, and Awake then fails on .transform.
		cameraStartTransform = GameObject.Find("StartingCameraPosition").transform;
	}

	protected override void MyUpdate ()
	{
		//***Determines which camera mode we are currently in***
		switch (gameManager.CurrentGameState)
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
		// Turns 0.1 degrees per call about the vertical axis through the player, so the circling
		// speed follows how often MyUpdate runs.
		camera.transform.RotateAround(playerManager.ActualPlayerModel.position, Vector3.up, 0.1f);
	}
	
	void OnCameraTargetChanged(Transform target)
	{
		// A null target is ignored and the old one kept. A new target snaps the camera to its pose
		// before damping resumes.
		if (target != null)
		{
			currentCameraTarget = target;
			
			camera.transform.position = currentCameraTarget.position;
			camera.transform.rotation = currentCameraTarget.rotation;
		}
	}
	
	//Function to follow flythroughs
	void CameraFollowFlythrough ()
	{
		//Early return if flythrough camera target still not set
		if (!currentCameraTarget)
		{
			return;
		}
		
		float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
		float wantedHeight = currentCameraTarget.position.y + height;
		float currentRotationAngle = camera.transform.eulerAngles.y;
        float currentHeight = camera.transform.position.y;
		
		// Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
 		// Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
  
        // Convert the angle into a rotation
        var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
        
        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        desiredPosition = currentCameraTarget.position;
        desiredPosition -= currentRotation * Vector3.forward * distance;
		desiredPosition.y = currentHeight;
		
		//Set camera position and make it look at target.
		camera.transform.position = desiredPosition;
        camera.transform.LookAt (currentCameraTarget);
	}
	void CameraFollowInGame()
	{
		switch (playerManager.PlayerState)
		{
		case FifteenHundredEvent.PlayerStateEnum.None:
			break;
		case FifteenHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FifteenHundredEvent.PlayerStateEnum.StartingToRun:
		case FifteenHundredEvent.PlayerStateEnum.Running:
		case FifteenHundredEvent.PlayerStateEnum.CrossLine:
		case FifteenHundredEvent.PlayerStateEnum.SlowDown:		
			//Early return if camera target still not set
			if (!currentCameraTarget)
			{
				return;
			}
			
			desiredPosition = currentCameraTarget.position;
			
			// The camera keeps its bearing from the player and is set distance away along it, at
			// fixed height. With the camera at (0, 2.1, -10) and the player at the origin, towards
			// is about (0, 0.21, -0.98), and times 4 that is (0, 0.82, -3.91). The height then
			// makes it (0, 2.1, -3.91).
			Vector3 towards = transform.position - currentCameraTarget.position;
			towards.Normalize ();
			desiredPosition = currentCameraTarget.position + towards*distance;
			desiredPosition.y = height;
			
			//Set camera position
			camera.transform.position = desiredPosition;
			
			//Make the camera look at the player with a height offset
			Vector3 target = currentCameraTarget.position;
			// Aims at the player's ground point raised by viewingVector rather than at the model's
			// pivot.
			target.y = 0.0f;
			camera.transform.LookAt(target + viewingVector);
			break;
		case FifteenHundredEvent.PlayerStateEnum.Win:
			break;
		case FifteenHundredEvent.PlayerStateEnum.Lose:
			break;
		default:
			break;
		}
	}
	
	void OnPlayerStateChanged(FifteenHundredEvent.PlayerStateEnum playerState)
	{
		switch (playerState)
		{
		case FifteenHundredEvent.PlayerStateEnum.None:
			break;
		case FifteenHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FifteenHundredEvent.PlayerStateEnum.StartingToRun:
			currentCameraTarget = playerManager.ActualPlayerModel;
			break;
		case FifteenHundredEvent.PlayerStateEnum.Running:
			currentCameraTarget = playerManager.ActualPlayerModel;
			break;
		case FifteenHundredEvent.PlayerStateEnum.CrossLine:
			break;
		case FifteenHundredEvent.PlayerStateEnum.SlowDown:
		case FifteenHundredEvent.PlayerStateEnum.Win:
		case FifteenHundredEvent.PlayerStateEnum.Lose:
		default:
			break;
		}
		
	}

	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		
		switch (gameState)
		{
		case GameState.None:
			distance = 1f;
			height = 0f;
			break;
		case GameState.NewGame:
		case GameState.LoadGame:
		case GameState.PreGame:
			distance = 1f;
			height = 0f;
			break;
		case GameState.Countdown:
			distance = 1.1f;
			height = 0.1f;
			break;
		case GameState.InGame:						
			// Entering InGame targets the player, 4 m away and 2.1 m high.
			currentCameraTarget = playerManager.ActualPlayerModel;
			viewingVector = new Vector3(0f, 1.5f, 0f);
			distance = 4f;
			height = 2.1f;
			break;
		case GameState.PostGame:
			break;
		default:
			break;	
		}	
	}
	
	void UpdateVectorBehindPlayer()
	{
	}
}
