/*
 * Positions the javelin event camera each MyUpdate according to the current game state, and
 * changes its offsets on game-state and player-state events. In pre-game and countdown it follows
 * the flythrough target supplied by CameraTargetChanged, damping height and yaw. In game it trails
 * the player model, then the real javelin once replaced, using distanceVector and viewingVector as
 * set by the handlers. Post-game it circles the player. After landing, a coroutine waits, then
 * places the camera at a fixed marker facing the player.
 */
using System;
using System.Collections;
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;

public class JavelinCameraManager : ManagerBase, IJavelinCameraManager {

	JavelinEvent.IJavelinPlayerManager playerManager;
	IGameManager gameManager;
	IFlythroughManager flythroughManager;

	Transform cameraStartTransform;
	Transform finishedThrowCameraPosition;

	Vector3 distanceVector = new Vector3(0,0,0);
	Vector3 viewingVector = Vector3.zero;

	float distance = 0.01f;
	float height;
	
	
	/// <summary>
	/// Set false when the post-landing wait starts and true when it ends.
	/// </summary>
	public bool ReturnBackToPlayer {get;set;}
	
	/// <summary>
	/// These factors are multiplied by Time.deltaTime to give Lerp fractions. At 60 fps,
	/// rotationDamping 3 gives 0.05, so the yaw closes 5% of the remaining gap each frame.
	/// </summary>
	float heightDamping = 2;
	float rotationDamping = 3;
	
	Transform currentCameraTarget;
	
	Vector3 desiredPosition = new Vector3();
	
	IEnumerator TimeToLingerOnLandedJavelinCoroutine(){
		ReturnBackToPlayer = false;
		yield return new WaitForSeconds(JavelinEvent.JavelinConstants.TimeToLingerOnLandedDiscus);
		ReturnBackToPlayer = true;
		// Jumps to the finish marker and aims 1.5 units above the player model's origin.
		camera.transform.position = finishedThrowCameraPosition.position;
		camera.transform.LookAt(playerManager.ActualPlayerModel.position + new Vector3(0,1.5f,0));
		
		
	}
	
	void Awake()
	{
		playerManager = JavelinEvent.SingletonManager.GetPlayerManager();
		gameManager  = Common.InGame.CommonSingletonManager.GetGameManager();
		flythroughManager = Common.InGame.CommonSingletonManager.GetFlythroughManager();

		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		flythroughManager.CameraTargetChanged  += OnCameraTargetChanged;

		// GameObject.Find returns null when no active object has that name, so reading .transform
		// throws if the scene lacks either marker.
		cameraStartTransform = GameObject.Find("StartingCameraPosition").transform;
		
		// This gives the same Transform that .transform would return.
		finishedThrowCameraPosition = (GameObject.Find("FinishedThrowCameraPosition").GetComponent (typeof(Transform))) as Transform;
	}

	protected override void MyUpdate()
	{
		switch (gameManager.CurrentGameState) {
			case GameState.None:
				break;
			case GameState.PreGame:
			case  GameState.Countdown:
				CameraFollowFlythrough ();
				break;
			case GameState.Selection:
				break;
			case GameState.InGame:
				CameraFollowInGame ();
				break;
			case GameState.PostGame:

				PostGameRotateCamera();
				break;
			default:
				break;
				
		}
	}

	void PostGameRotateCamera(){
			// Turns -0.1 degrees around the world up axis through the player on each call, so the
			// orbit speed depends on how often MyUpdate runs.
			camera.transform.RotateAround(playerManager.ActualPlayerModel.position,Vector3.up,-0.1f);
	}
	
	/// <summary>
	/// A null target is ignored and the previous one is kept. A new target snaps the camera onto
	/// its pose before following begins.
	/// </summary>
	private void OnCameraTargetChanged(Transform target)
	{
		if(target != null){
			currentCameraTarget = target;
			
			camera.transform.position = currentCameraTarget.position;
			camera.transform.rotation = currentCameraTarget.rotation;
		}
	}
	
	void CameraFollowFlythrough ()
	{		
		
		// Unity's Transform truth test treats an unassigned or destroyed target as false.
		if (!currentCameraTarget)
			return;

        // Calculate the current rotation angles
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

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
		desiredPosition = currentCameraTarget.position;
		// distance comes from OnGameStateChanged: 1 before the countdown and 0.1 during it. In the
		// countdown the camera therefore sits 0.1 units behind the target at the damped height.
		desiredPosition -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
		desiredPosition.y = currentHeight;
		
		camera.transform.position = desiredPosition;
		
		
		camera.transform.LookAt (currentCameraTarget);

	}
	
	void CameraFollowInGame ()
	{
		
		if (!currentCameraTarget) {
			return;
		}
	
		// None and Waiting ease toward the target plus distanceVector at a Lerp rate of 1 per
		// second and look at target plus viewingVector.
		switch (playerManager.PlayerState) {
			
		case JavelinEvent.PlayerStateEnum.None:
		case JavelinEvent.PlayerStateEnum.Waiting:
			desiredPosition = currentCameraTarget.position;
			desiredPosition += distanceVector;
			camera.transform.position = Vector3.Lerp (camera.transform.position, desiredPosition, 1 * Time.deltaTime);
			camera.transform.LookAt (currentCameraTarget.position + viewingVector);
			
			break;
		case JavelinEvent.PlayerStateEnum.RunUp:
			
			// The target's height is dropped, so the offsets are measured from ground level. The
			// camera is placed directly with no Lerp, so it tracks the run-up rigidly.
			Vector3 justXZpos = new Vector3(currentCameraTarget.position.x,0,currentCameraTarget.position.z);
			desiredPosition = justXZpos + distanceVector;
			
			camera.transform.position = desiredPosition;
			camera.transform.LookAt (justXZpos+viewingVector);

			break;

		case JavelinEvent.PlayerStateEnum.ThrowNormal:
		case JavelinEvent.PlayerStateEnum.WaitingToLand:
					
			// Until the real javelin is swapped in, the camera holds still in these states.
			// Afterwards it lerps toward the javelin plus the current offset at rate 5, faster
			// than the idle follow.
			if(playerManager.JavelinIsReplaced){
				desiredPosition = new Vector3(playerManager.RealJavelinManager.transform.position.x,
			                              playerManager.RealJavelinManager.transform.position.y,
			                              playerManager.RealJavelinManager.transform.position.z);
				
				desiredPosition += distanceVector;
				
				camera.transform.position = Vector3.Lerp(camera.transform.position,desiredPosition,5*Time.deltaTime);
				
				camera.transform.LookAt (playerManager.RealJavelinManager.transform);
			}
			
			break;
		}

	}



	private void OnPlayerStateChanged(JavelinEvent.PlayerStateEnum playerState)
	{
		switch (playerState) {
			case JavelinEvent.PlayerStateEnum.None:
				break;
				
			case JavelinEvent.PlayerStateEnum.Waiting:
				break;

			case JavelinEvent.PlayerStateEnum.IdelToReady:
				
				break;
			case JavelinEvent.PlayerStateEnum.ReadyLoop:
				break;
				
			case JavelinEvent.PlayerStateEnum.RunUp:
				
				break;
			case JavelinEvent.PlayerStateEnum.ThrowNormal:
				break;
			case JavelinEvent.PlayerStateEnum.ThrowLate:
				break;
			case JavelinEvent.PlayerStateEnum.ThrowEarly:
				break;
		case JavelinEvent.PlayerStateEnum.WaitingToLand:
					// Replaces the in-game offset (3,1.5,-3) with a closer one for watching the
					// flight.
					distanceVector = new Vector3(1,0.5f,-2f);

					break;

			case JavelinEvent.PlayerStateEnum.AfterLand:
			 		// Starts the wait whose length is JavelinConstants.TimeToLingerOnLandedDiscus
			 		// seconds before returning to the player.
			 		StartCoroutine(TimeToLingerOnLandedJavelinCoroutine());
			
					break;
			
			case JavelinEvent.PlayerStateEnum.ThrowSuccess:
					break;
			case JavelinEvent.PlayerStateEnum.ThrowFailure:
					break;

		}
	}


	protected void OnGameStateChanged(GameState gameState)
	{
		switch (gameState) {
		case GameState.None:
					// height is added to the target's y in CameraFollowFlythrough, and distance
					// sets how far behind the target the camera sits.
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
					distance = 0.1f;
					height = 0f;
					break;
		case GameState.InGame:
		
					// Puts this object at a fixed start pose (a yaw of 362.2 degrees equals 2.2)
					// and makes the player model the follow target with its offsets.
					this.transform.position = new Vector3(7.25f,1.47f,-12.6f);
					this.transform.rotation = Quaternion.Euler(0,362.2f,0);
					currentCameraTarget = playerManager.ActualPlayerModel;
					distanceVector = new Vector3(3,1.5f,-3);
					
					viewingVector = new Vector3(0,1.5f,1.5f);
					height = 2;
					break;
		case GameState.PostGame:
					break;
					
		default:
					break;
		}
	}
}
