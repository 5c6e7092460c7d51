/*
 * Moves the scene camera every frame, choosing the motion from the current game state and, during
 * play, from the player state. Awake looks up the managers and three scene transforms by name,
 * then subscribes to game-state, player-state and flythrough-target events. Those handlers set the
 * shared fields (target, offset, height and the linger flag), which the per-frame methods then
 * read. So the InGame transition has to set the target before the in-game follow methods can do
 * anything. After a landing or an early throw, a coroutine holds the camera on the shot for a
 * fixed time and then cuts to a fixed view of the player.
 */
using UnityEngine;
using System.Collections;
using ShotputEvent;
using Common.InGame;
using Common.InGameInterfaces;

public class ShotputCameraManager : ManagerBase
{
	IShotputPlayerManager playerManager;
	IGameManager gameManager;
	IFlythroughManager flythroughManager;
	
	Transform centreOfMatTransform;
	Transform finishedThrowCameraPosition;
	Transform cameraCentrePosition;
	
	/// <summary>
	/// Added to the flythrough target's y in CameraFollowFlythrough; OnGameStateChanged sets it to
	/// 0 before play and to 2 at InGame.
	/// </summary>
	float height;
	/// <summary>
	/// Offset added to a ground-level point under the mat or the shot. It is (1,0,0) until InGame
	/// replaces it with (0,4,-1), which puts the camera 4 units up and 1 back on z.
	/// </summary>
	Vector3 distanceVector = new Vector3(1, 0, 0);
	float distance = 1.0f;
	/// <summary>
	/// Multiplied by Time.deltaTime to give lerp factors: at 60 fps the height closes about 3.3%
	/// and the yaw about 5% of the remaining gap each frame.
	/// </summary>
	float heightDamping = 2.0f;
	float rotationDamping = 3.0f;
	
	Vector3 desiredPosition = new Vector3();

	/// <summary>
	/// Set by flythrough events and by the InGame transition; both follow methods return at once
	/// while it is null.
	/// </summary>
	Transform currentCameraTarget;
	
	/// <summary>
	/// Player model position captured when spinning starts; it is read only by the editor gizmo.
	/// </summary>
	Vector3 actualModelPositionLerpedVector;
	
	/// <summary>
	/// False during the linger delay after a landing or an early throw, true afterwards. While
	/// true, ThrowSuccess and ThrowFailure stop moving the camera, so it stays at the
	/// finished-throw view.
	/// </summary>
	bool returnBackToPlayer;
	
	void Awake()
	{
		playerManager = SingletonManager.GetPlayerManager();
		gameManager = CommonSingletonManager.GetGameManager();
		flythroughManager = CommonSingletonManager.GetFlythroughManager();
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		flythroughManager.CameraTargetChanged += OnCameraTargetChanged;
		// A missing object makes Find return null, and this line then throws.
		centreOfMatTransform = GameObject.Find("CentreOfMat").GetComponent(typeof(Transform)) as Transform;
		cameraCentrePosition = GameObject.Find("CameraCentrePosition").GetComponent(typeof(Transform)) as Transform;
		finishedThrowCameraPosition = GameObject.Find("FinishedThrowCameraPosition").GetComponent(typeof(Transform)) as Transform;
	}
	
	protected override void MyUpdate()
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
	
	private void PostGameRotateCamera()
	{
		// Turns 0.1 degrees per frame without deltaTime scaling, so at 60 fps it turns 6 degrees
		// per second; it aims 1.5 units above the model's origin.
		camera.transform.RotateAround(playerManager.ActualPlayerModel.position, Vector3.up, 0.1f);
		camera.transform.LookAt(playerManager.ActualPlayerModel.position + new Vector3(0, 1.5f, 0));
	}

	private void OnCameraTargetChanged(Transform target)
	{
		if (target != null)
		{
			currentCameraTarget = target;
	  		
			// Snaps instead of lerping, so each new flythrough target starts exactly at its pose;
			// a null target is ignored and the previous one is kept.
			camera.transform.position = currentCameraTarget.position;
			camera.transform.rotation = currentCameraTarget.rotation;
		}
	}
	
	private void CameraFollowFlythrough()
	{
		if(!currentCameraTarget) 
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
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	    
		// Set the position of the camera on the x-z plane
		// at distance meters from the target 
		desiredPosition = currentCameraTarget.position;
		// Places the camera distance units behind the target along the damped yaw. For example,
		// yaw 0, distance 1 and a target at (5,2,5) give (5,2,4) before the y overwrite below.
		desiredPosition -= currentRotation * Vector3.forward * distance;
		 
		// Set the height of the camera
		desiredPosition.y = currentHeight;
		
		camera.transform.position = desiredPosition;
			
		// Always look at the target 
		camera.transform.LookAt(currentCameraTarget);
	}
	
	void OnDrawGizmos()
    {
        Gizmos.DrawIcon(actualModelPositionLerpedVector, "/Bezier/BezierControlPoint.png");
    }
	
	private void CameraFollowInGame()
	{
		if(!currentCameraTarget) 
		{
			return;
		}
		
		switch (playerManager.PlayerState)
		{
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.Waiting:
				DefaultCentreOfMatCamera();
				break;
			case PlayerStateEnum.Spinning:
				PlayerSpinningFollowCamera();
				break;
			case PlayerStateEnum.Throwing:
				// The camera keeps the spin view until the release flag flips, then switches to
				// chasing the shot.
				if (playerManager.ShotputHasBeenReleased)
				{
					FollowShotputCamera();
				}
				else
				{
					PlayerSpinningFollowCamera();
				}
				break;
			case PlayerStateEnum.AfterThrow:
			case PlayerStateEnum.AfterLand:
				FollowShotputCamera();
				break;
			case PlayerStateEnum.ThrowSuccess:
			case PlayerStateEnum.ThrowFailure:
				if (returnBackToPlayer)
				{
				}
				else
				{
					FollowShotputCamera();
				}
				break;
			case PlayerStateEnum.ThrowEarly:
				break;
			case PlayerStateEnum.ThrowLate:
				break;
			case PlayerStateEnum.Finished:
				break;
			default:
				break;
		}
	}
	
	private void DefaultCentreOfMatCamera()
	{
		// Zeroing y means the height comes only from distanceVector. A mat at (3,1,7) with offset
		// (0,4,-1) gives (3,4,6), approached at a rate of 1 × deltaTime.
		desiredPosition = new Vector3(centreOfMatTransform.position.x, 0, centreOfMatTransform.position.z);
		desiredPosition = desiredPosition + distanceVector;
		
		camera.transform.position = Vector3.Lerp(camera.transform.position, desiredPosition, 1.0f * Time.deltaTime);
		
		camera.transform.LookAt(centreOfMatTransform);
	}
	
	private void FollowShotputCamera()
	{
		desiredPosition = new Vector3(playerManager.ShotputCurrentPosition.position.x, 0, playerManager.ShotputCurrentPosition.position.z);
		desiredPosition = desiredPosition + distanceVector;
		
		// A factor of 3 makes the camera trail the moving shot more closely than the mat view.
		camera.transform.position = Vector3.Lerp(camera.transform.position, desiredPosition, 3.0f * Time.deltaTime);
		
		camera.transform.LookAt(playerManager.ShotputCurrentPosition);
	}
	
	private void PlayerSpinningFollowCamera()
	{		
		// Both points are flattened to the camera's current height, so the camera moves only
		// horizontally. Its goal is the player point minus 1.2 units along the unit direction from
		// the camera to the centre. If that direction is zero, Unity's Normalize leaves it zero
		// and the goal is the player point itself.
		Vector3 cameraCentre = new Vector3(cameraCentrePosition.position.x, camera.transform.position.y, cameraCentrePosition.position.z);
		Vector3 actualModelPositionLerped = new Vector3(playerManager.ActualPlayerModelLerped.x, camera.transform.position.y, playerManager.ActualPlayerModelLerped.z);
			
		Vector3 vectorToCentre = cameraCentre - camera.transform.position;
		vectorToCentre.Normalize();

		Vector3 vectorToPlayer = actualModelPositionLerped - camera.transform.position;
		vectorToPlayer.Normalize();

		desiredPosition = actualModelPositionLerped - (vectorToCentre * 1.2f);
						
		// A factor of 10 closes about 17% of the gap per frame at 60 fps, so the camera almost
		// sticks to the spinning model.
		camera.transform.position = Vector3.Lerp(camera.transform.position, desiredPosition, 10.0f * Time.deltaTime);
		
		camera.transform.LookAt(playerManager.ActualPlayerModelLerped);
	}
	
	private void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		switch (playerState)
		{
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.Waiting:
				break;
			case PlayerStateEnum.Spinning:
				actualModelPositionLerpedVector = playerManager.ActualPlayerModel.position;
				break;
			case PlayerStateEnum.Throwing:
				
				break;
			case PlayerStateEnum.AfterThrow:
				break;
			case PlayerStateEnum.AfterLand:
				// AfterLand and ThrowEarly start the timed linger; ThrowLate cuts to the finished
				// view at once.
				StartCoroutine(TimeToLingerOnLandedShotputCoroutine());
				break;
			case PlayerStateEnum.ThrowSuccess:
			case PlayerStateEnum.ThrowFailure:
				
				break;
			case PlayerStateEnum.ThrowEarly:
				StartCoroutine(TimeToLingerOnLandedShotputCoroutine());
				break;
			case PlayerStateEnum.ThrowLate:
				camera.transform.position = finishedThrowCameraPosition.position;
				camera.transform.LookAt(playerManager.ActualPlayerModel.position + new Vector3(0, 1.5f, 0));

				break;
			case PlayerStateEnum.Finished:
				break;
			default:
				break;
		}
	}
	
	
	/// <summary>
	/// Clears the flag so the shot is followed, waits the linger time, then sets the flag and cuts
	/// to a fixed view aimed 1.5 units above the player model.
	/// </summary>
	IEnumerator TimeToLingerOnLandedShotputCoroutine()
	{
		returnBackToPlayer = false;
		yield return new WaitForSeconds(ShotputConstants.TimeToLingerOnLandedShotput);
		returnBackToPlayer = true;
		camera.transform.position = finishedThrowCameraPosition.position;
		camera.transform.LookAt(playerManager.ActualPlayerModel.position + new Vector3(0, 1.5f, 0));
	}
	
		
	protected void OnGameStateChanged(GameState gameState)
	{
		switch (gameState)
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
				distance = 1.0f;
				height = 0.0f;
				break;
			case GameState.InGame:
				// CameraFollowInGame returns while the target is null, so it is set here. The
				// camera snaps to the mat plus the new offset so the first in-game frame starts
				// from there.
				currentCameraTarget = centreOfMatTransform;
				distanceVector = new Vector3(0, 4.0f, -1.0f);
				
				camera.transform.position = currentCameraTarget.position + distanceVector;		
				camera.transform.rotation = currentCameraTarget.rotation;
				
				height = 2.0f;
				break;
			case GameState.PostGame:
				break;
			default:
				break;
		}
	}
}
