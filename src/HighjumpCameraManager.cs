using UnityEngine;
using Common.InGame;
using HighjumpEvent;

/// <summary>
/// The camera behaviour depends on the game state: it follows the flythrough targets, then a fixed
/// selection view, then the player, and finally orbits after the game.
/// </summary>
public class HighjumpCameraManager : ManagerBase {
	
	private IHighjumpPlayerManager playerManager;
	private Common.InGameInterfaces.IGameManager gameManager;
	private Common.InGameInterfaces.IFlythroughManager flythroughManager;
	
	//gettig the position for the height selection camera
	private Transform heightSelectionCameraTarget;
	
	private Transform centreOfMatTransform;
	
	private Vector3 distanceVector = new Vector3(1,0,0);
	private float distance = 1.0f;
	private float height;
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
	private Transform currentCameraTarget;
	private Vector3 desiredPosition = new Vector3();
	
	private Vector3 extraHeightVector = new Vector3(0,1.5f,0);
	
	void Awake()
	{
		playerManager = SingletonManager.GetPlayerManager();
		gameManager = CommonSingletonManager.GetGameManager();
		flythroughManager = CommonSingletonManager.GetFlythroughManager();
		gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
		flythroughManager.CameraTargetChanged += new CameraTargetChangedEventHandler(OnCameraTargetChanged);
		// Both named objects have to exist in the scene, or Awake fails.
		heightSelectionCameraTarget = GameObject.Find("SelectionCameraPosition").GetComponent(typeof(Transform)) as Transform;
		
		centreOfMatTransform = GameObject.Find("CentreOfMat").GetComponent(typeof(Transform)) as Transform;
	}

	#region implemented abstract members of ManagerBase
	
	protected override void MyUpdate ()
	{
		switch (gameManager.CurrentGameState)
		{
		case GameState.None:
			break;
		case GameState.PreGame:
		case GameState.Countdown:
			CameraFollowFlythrough();
			break;
		case GameState.Selection:
			HeightSelectionCamera();
			break;
		case GameState.InGame:
			CameraFollowInGame();
			break;
		case GameState.PostGame:
			PostGameRotateCamera();
			break;
		}
	}
	
	private void HeightSelectionCamera()
	{
		this.camera.transform.position = heightSelectionCameraTarget.position;
		this.camera.transform.rotation = heightSelectionCameraTarget.rotation;
	}
	
	private void PostGameRotateCamera()
	{
		// Orbits 0.1 degrees per frame, so the speed depends on the frame rate.
		this.camera.transform.RotateAround(playerManager.PlayerTransform.position, Vector3.up, 0.10f);
	}
	#endregion
		
	/// <summary>
	/// When the current camera target changes this method is called. We set up the camera and the target here so we can call it in update
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	private void OnCameraTargetChanged(Transform target)
	{
		// A null target keeps the previous target.
		if (target != null)
		{
			currentCameraTarget = target;
			
			this.camera.transform.position = currentCameraTarget.position;
			this.camera.transform.rotation = currentCameraTarget.rotation;
		}	
	}
	
	private void CameraFollowFlythrough()
	{
		// Nothing is done until the flythrough has supplied a target.
		if (!currentCameraTarget) return;
		
		// Calculate the current rotation angles
        float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
        float wantedHeight = currentCameraTarget.position.y + height;
        float currentRotationAngle = this.camera.transform.eulerAngles.y;
        float currentHeight = this.camera.transform.position.y;
        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0.0f, currentRotationAngle, 0.0f);
        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        desiredPosition = currentCameraTarget.position;
		desiredPosition.y = currentHeight;
		// The camera sits `distance` behind the target along its yaw, at the damped height.
		desiredPosition -= currentRotation * Vector3.forward * distance;
        this.camera.transform.position = desiredPosition;
		
        // Always look at the target
        this.camera.transform.LookAt(currentCameraTarget);
	}
	
	private void CameraFollowInGame()
	{
		if (!currentCameraTarget) return;
		
		// Once landing is resolved, the camera stops moving but keeps looking at the mat.
		if ((playerManager.PlayerState != PlayerStateEnum.LandSuccess) && 
			(playerManager.PlayerState != PlayerStateEnum.LandFailure))
		{
			// Calculate the current rotation angles
	        float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
	        float wantedHeight = currentCameraTarget.position.y + height;
	        float currentRotationAngle = this.camera.transform.eulerAngles.y;
	        float currentHeight = this.camera.transform.position.y;
	        // Damp the rotation around the y-axis
	        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
	        // Damp the height
	        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	        // Set the position of the camera to a fixed height above the target,
	        // offset by the distance vector
	        desiredPosition = new Vector3(currentCameraTarget.position.x,3,currentCameraTarget.position.z);
			desiredPosition = desiredPosition + distanceVector;
	        // Moves about 3 times the frame time toward the goal each frame, which gives an
	        // exponential ease-in.
	        this.camera.transform.position = Vector3.Lerp(this.camera.transform.position, desiredPosition, 3f * Time.deltaTime);
		}
		
		//look at a point extraHeightVector higher than the centre of the mat
		this.camera.transform.LookAt(centreOfMatTransform.position + extraHeightVector);
	}
	
	/// <summary>
	/// this is sent a message whenever the game state changes, so that we can set the camera correctly
	/// </summary>
	/// <param name='gameState'>
	/// Game state.
	/// </param>
	protected void OnGameStateChanged(GameState gameState)
	{
		switch(gameState)
		{
		case GameState.None:
			distance =1.0f;
			height = 0.0f;
			break;
		case GameState.NewGame:
		case GameState.LoadGame:
		case GameState.PreGame:
			distance =1.0f;
			height = 0.0f;
			break;
		case GameState.Countdown:
			distance =1.0f;
			height = 0.0f;
			break;
		case GameState.InGame:
			// Snaps to the player with a (-2,0,6) offset when the game starts, so the in-game
			// follow begins without a long lerp.
			currentCameraTarget = playerManager.PlayerTransform;
		    distanceVector = new Vector3(-2,0,6);
			this.camera.transform.position = currentCameraTarget.position + distanceVector;
			this.camera.transform.rotation = currentCameraTarget.rotation;
			height = 2.0f;
			break;
		case GameState.PostGame:
			break;
		}
	}
}
