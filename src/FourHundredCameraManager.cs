/*
 * Moves the scene camera according to game state. During PreGame and Countdown it trails whichever
 * flythrough target the flythrough manager announces. In game it sits a fixed distance from the
 * player model at an absolute height, looking at a point above the model's ground position.
 * Post-game it orbits the player. OnGameStateChanged sets the distance, height, target and look
 * offset that the per-frame MyUpdate then reads, and OnPlayerStateChanged retargets the player
 * model once running begins.
 */
using UnityEngine;

public class FourHundredCameraManager : ManagerBase, IFourHundredCameraManager
{
	private FourHundredEvent.IFourHundredPlayerManager playerManager;
	private Common.InGameInterfaces.IGameManager gameManager;
	private Common.InGameInterfaces.IFlythroughManager flythroughManager;

	// start of menu camera ref
	private Transform cameraStartTransform;

	// 'height' is the actual height of the camera
	private float height = 0;

	// 'distance' is the distance away from the target
	private float distance = 0.01f;

	private Transform currentCameraTarget;
	/// <summary>
	/// These are lerp factors scaled by deltaTime in CameraFollowFlythrough. At 60 fps, a height
	/// damping of 2 closes about 2/60 ≈ 0.033 of the remaining height gap per frame.
	/// </summary>
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;

	private Vector3 distanceVector = new Vector3(0, 0, 0);

	/// <summary>
	/// This offset is added to the in-game look-at point. It stays zero until InGame sets it to 1.5
	/// units up.
	/// </summary>
	private Vector3 viewingVector = Vector3.zero;


	private Vector3 desiredPosition;


	// Use this for initialization
	void Awake () 
	{
		playerManager = FourHundredEvent.SingletonManager.GetPlayerManager();
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		flythroughManager = Common.InGame.CommonSingletonManager.GetFlythroughManager();

		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		flythroughManager.CameraTargetChanged += OnCameraTargetChanged;

		// The scene must contain an object with exactly this name.
		cameraStartTransform = GameObject.Find("StartingCameraPosition").transform;
	}

	// Update is called once per frame
	protected override void MyUpdate () 
	{
		// None and Selection leave the camera wherever it was last placed.
		switch(gameManager.CurrentGameState)
		{
		case Common.InGame.GameState.None:
			break;
		case Common.InGame.GameState.PreGame:

			CameraFollowFlythrough();
			break;
		case Common.InGame.GameState.Countdown:

			CameraFollowFlythrough();
			break;
		case Common.InGame.GameState.Selection:
			break;
		case Common.InGame.GameState.InGame:

			CameraFollowInGame();

			break;
		case Common.InGame.GameState.PostGame:
			
			PostGameRotateCamera();

			break;
		}
	}

	private void PostGameRotateCamera()
	{
		// The camera turns 0.1 degree per frame about the vertical axis through the player model,
		// so the orbit speed follows frame rate: 6 degrees per second at 60 fps.
		camera.transform.RotateAround(playerManager.ActualPlayerModel.position, Vector3.up, 0.1f);
	}



	/// <summary>
	/// A null target is ignored and the previous target is kept.
	/// </summary>
	void OnCameraTargetChanged(Transform target)
	{
		if(target != null)
		{	
			// set the target object
			currentCameraTarget = target;
			
			// we should move to the target instantly when changing camera targets
			camera.transform.position = currentCameraTarget.position;
			// Snapping avoids a damped sweep from the old target. Later frames then trail it
			// through CameraFollowFlythrough.
			camera.transform.rotation = currentCameraTarget.rotation;
		}
	}
	
	
	void CameraFollowFlythrough()
	{
		if (!currentCameraTarget) 
		{
			return;
		}
		
		// Only yaw and height are damped. The horizontal position is recomputed from the target
		// every frame, so the camera stays exactly 'distance' behind along the damped yaw.
		float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
		
		float wantedHeight = currentCameraTarget.position.y + height;
		
		float currentRotationAngle = camera.transform.eulerAngles.y;
		float currentHeight = camera.transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		
		// Set the position of the camera 'distance' meters behind the target
		desiredPosition = currentCameraTarget.position;
		// Example: in Countdown, with distance 1.1 and a damped yaw of 0, the camera sits 1.1
		// units along -Z from the target.
		desiredPosition -= currentRotation * Vector3.forward * distance;
		
		
		// Set the height of the camera
		desiredPosition.y = currentHeight;
		camera.transform.position = desiredPosition;
		
		// Always look at the target
		camera.transform.LookAt(currentCameraTarget);

		
	}




	/// <summary>
	/// Places the camera 'distance' units from the target, along the direction from this object's
	/// transform to the target. It then pins y to 'height' as an absolute world value rather than
	/// one relative to the target.
	/// </summary>
	void CameraFollowInGame()
	{
		switch(playerManager.PlayerState)
		{
		case FourHundredEvent.PlayerStateEnum.None:
			break;
		case FourHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FourHundredEvent.PlayerStateEnum.StartingToRun:
		case FourHundredEvent.PlayerStateEnum.Running:
		case FourHundredEvent.PlayerStateEnum.CrossLine:
		case FourHundredEvent.PlayerStateEnum.SlowDown:
			
			if (!currentCameraTarget) 
			{
				return;
			}

			desiredPosition = currentCameraTarget.position;

			Vector3 followVector = this.transform.position - currentCameraTarget.position;
			followVector.Normalize();

			desiredPosition = currentCameraTarget.position + (followVector * distance);


			// Example with InGame values: a target at (10, 0, 0) and this object at (10, 0, -5)
			// give a direction of (0, 0, -1). That yields a camera at (10, 2.1, -4) looking at
			// (10, 1.5, 0).
			desiredPosition.y = height;
			camera.transform.position = desiredPosition;

			Vector3 targetOnGround = currentCameraTarget.position;
			targetOnGround.y = 0;

			camera.transform.LookAt(targetOnGround + viewingVector);

			break;

		case FourHundredEvent.PlayerStateEnum.Win:
		case FourHundredEvent.PlayerStateEnum.Lose:
			break;
		}
	}




	/// <summary>
	/// Only StartingToRun and Running retarget the player model; other states keep the current
	/// target.
	/// </summary>
	void OnPlayerStateChanged(FourHundredEvent.PlayerStateEnum playerState)
	{
		
		switch(playerState)
		{
		case FourHundredEvent.PlayerStateEnum.None:

			break;
		case FourHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FourHundredEvent.PlayerStateEnum.StartingToRun:
			currentCameraTarget = playerManager.ActualPlayerModel;
			
			break;
		case FourHundredEvent.PlayerStateEnum.Running:
			currentCameraTarget = playerManager.ActualPlayerModel;
			
			break;
		case FourHundredEvent.PlayerStateEnum.CrossLine:
		case FourHundredEvent.PlayerStateEnum.SlowDown:
			
			break;
		case FourHundredEvent.PlayerStateEnum.Win:
			
			break;
		case FourHundredEvent.PlayerStateEnum.Lose:
			break;
		}
	}

	/// <summary>
	/// Framing per state: distance 1 and height 0 before the countdown, 1.1 and 0.1 during it, and
	/// 4 and 2.1 in game. PostGame keeps the in-game values and target.
	/// </summary>
	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch(gameState)
		{
		case Common.InGame.GameState.None:

			distance = 1;
			height = 0f;

			break;
		case Common.InGame.GameState.NewGame:
		case Common.InGame.GameState.LoadGame:

			distance = 1;
			height = 0f;
			
			break;
		case Common.InGame.GameState.PreGame:

			distance = 1;
			height = 0f;

			break;
		case Common.InGame.GameState.Countdown:


			distance = 1.1f;
			height = 0.1f;

			break;
		case Common.InGame.GameState.InGame:

			currentCameraTarget = playerManager.ActualPlayerModel;
			viewingVector = new Vector3(0f, 1.5f, 0f);

			distance = 4f;
			height = 2.1f;
		
			break;
		case Common.InGame.GameState.PostGame:

			break;
		}
	}





	void UpdateVectorBehindPlayer()
	{
	}


}
