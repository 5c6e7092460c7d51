/*
 * Drives the scene camera from game and player state. Handlers for game manager, player manager
 * and flythrough manager events set the follow target and the offsets (distance, height,
 * distanceVector, viewingVector). MyUpdate then reads the current game state and picks one
 * movement routine that uses them. In PreGame and Countdown the camera trails the flythrough
 * target smoothly, in InGame it tracks the player model by player state, and in PostGame it orbits
 * the player. The handlers only set fields, so a new offset takes effect on the next update.
 */
using LongjumpEvent;
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;

public class LongjumpCameraManager : ManagerBase, ILongjumpCameraManager
{
    private ILongjumpPlayerManager playerManager;
    private IGameManager gameManager;
    private IFlythroughManager flythroughManager;

    private Transform cameraStartTransform;
    private float height;
    private Transform currentCameraTarget;
    /// <summary>
    /// Offset added to the tracked position to place the camera; zero until InGame sets (6, 1.5,
    /// 0), and Landing swaps it with viewingVector.
    /// </summary>
    private Vector3 distanceVector = new Vector3(0,0,0);	
    /// <summary>
    /// Offset added to the tracked position to get the look-at point; InGame sets (0, 1.5, 1.5) and
    /// Landing sets (6, 1.5, 0).
    /// </summary>
    private Vector3 viewingVector = Vector3.zero;
	/// <summary>
	/// Trailing distance used only by CameraFollowFlythrough; OnGameStateChanged replaces it with
	/// 1.0 for None and the pre-game states and 0.1 for Countdown.
	/// </summary>
	private float distance = 0.01f; 
	/// <summary>
	/// Lerp rates per second for height and yaw in CameraFollowFlythrough; multiplied by
	/// Time.deltaTime they give the share of the remaining gap closed in each update.
	/// </summary>
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
    private Vector3 desiredPosition;

    private void Awake()
    {
        playerManager = SingletonManager.GetPlayerManager();
        gameManager = CommonSingletonManager.GetGameManager();
        flythroughManager = CommonSingletonManager.GetFlythroughManager();

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        flythroughManager.CameraTargetChanged += OnCameraTargetChanged;
        cameraStartTransform = GameObject.Find("StartingCameraPosition").transform;
    }

    protected override void MyUpdate()
    {
        // Movement happens only here, once per update; the handlers below only change fields.
        // None, Selection and unlisted states leave the camera where it is.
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
        // Orbits 0.1 degrees per call around the vertical axis through the player. The step is not
        // scaled by Time.deltaTime, so at 60 updates a second the camera turns 6 degrees a second
        // and circles once a minute.
        camera.transform.RotateAround(playerManager.ActualPlayerModel.position, Vector3.up, 0.1f);
    }

    private void OnCameraTargetChanged(Transform target)
    {
        // A null target is ignored, so the camera keeps its previous target.
        if (target != null)
        {
            currentCameraTarget = target;
            // Snaps to the target's pose at once; the smoothing in CameraFollowFlythrough
            // continues from this pose.
            camera.transform.position = currentCameraTarget.position;
            camera.transform.rotation = currentCameraTarget.rotation;
        }
    }

    private void CameraFollowFlythrough()
    {
        // Unity's object-to-bool conversion treats a null or destroyed Transform as false, so
        // nothing moves until a target is set.
        if (!currentCameraTarget)
        {
            return;
        }

        float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
        float wantedHeight = currentCameraTarget.position.y + height;

        float currentRotationAngle = camera.transform.eulerAngles.y;
        float currentHeight = camera.transform.position.y;

        // Example: with rotationDamping 3 and a 0.02 s frame, t is 0.06, so the yaw closes 6% of
        // the remaining angle this update. LerpAngle takes the shorter way around 360 degrees, and
        // Lerp clamps t at 1 on long frames.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        desiredPosition = currentCameraTarget.position;
        // Steps back from the target along the smoothed yaw by distance, so the camera sits behind
        // the direction the target faces; the next line overrides the vertical part.
        desiredPosition -= currentRotation * Vector3.forward * distance;
        desiredPosition.y = currentHeight;

        camera.transform.position = desiredPosition;
        camera.transform.LookAt(currentCameraTarget);
    }

    private void CameraFollowInGame()
    {
        if (!currentCameraTarget)
        {
            return;
        }

        switch (playerManager.PlayerState)
        {
            case PlayerStateEnum.None:
            case PlayerStateEnum.Waiting:
                // Eases toward target plus offset at rate 1 per second (t = Time.deltaTime), a
                // slow glide rather than a cut.
                desiredPosition = currentCameraTarget.position;
                desiredPosition += distanceVector;
                camera.transform.position = Vector3.Lerp(camera.transform.position, desiredPosition, 1 * Time.deltaTime);
                camera.transform.LookAt(currentCameraTarget.position + viewingVector); 
                break;
            case PlayerStateEnum.ReadyToRun:
            case PlayerStateEnum.Running:
            case PlayerStateEnum.JumpEarly:
            case PlayerStateEnum.NoJump:
                // Flattening the target to y = 0 keeps the camera height fixed at distanceVector.y
                // during the run-up and ignores the model's vertical movement.
                var planeVector = new Vector3(currentCameraTarget.position.x, 0, currentCameraTarget.position.z);
                desiredPosition = planeVector + distanceVector;
                camera.transform.position = desiredPosition; 
                camera.transform.LookAt(planeVector + viewingVector);
                break;
            case PlayerStateEnum.Jumping:
                // Keeps the full position here, so the camera rises and falls with the jumper.
                desiredPosition = currentCameraTarget.position;
                desiredPosition += distanceVector;
                camera.transform.position = desiredPosition;
                camera.transform.LookAt(currentCameraTarget.position + viewingVector); 
                break;
            case PlayerStateEnum.Landing:
                // During Landing the camera is not touched and holds its last jump position.
                break;
            case PlayerStateEnum.LandSuccess:
            case PlayerStateEnum.LandFail:
                // Only the aim follows the target here. After Landing swapped the vectors, a
                // target at (0, 0, 50) is viewed at (6, 1.5, 50).
                camera.transform.LookAt(currentCameraTarget.position + viewingVector); 
                break;
            default:
                break;
        }
    }

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.ReadyToRun:
                break;
            case PlayerStateEnum.Running:
                // Targets the player model when the run starts, replacing any flythrough target
                // set by OnCameraTargetChanged.
                currentCameraTarget = playerManager.ActualPlayerModel;
                break;
            case PlayerStateEnum.Jumping:
                break;
            case PlayerStateEnum.Landing:
                viewingVector = new Vector3(6.0f, 1.5f, 0);
                distanceVector = new Vector3(0, 1.5f, 1.5f);
                break;
            case PlayerStateEnum.LandSuccess:
                break;
            case PlayerStateEnum.LandFail:
                break;
            case PlayerStateEnum.JumpEarly:
                break;
            case PlayerStateEnum.NoJump:
                break;
            default:
                break;
        }
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.None:
                // distance and height feed only CameraFollowFlythrough, which runs in PreGame and
                // Countdown.
                distance = 1.0f;
                height = 0f;
                break;
            case GameState.NewGame:
            case GameState.LoadGame:
            case GameState.PreGame:
                distance = 1.0f;
                height = 0f;
                break;
            case GameState.Selection:
                break;
            case GameState.Countdown:
                // Countdown trails the target ten times closer than the pre-game flythrough.
                distance = 0.1f;
                height = 0f;
                break;
            case GameState.InGame:
                // Entering InGame aims at the player and sets the side-on offsets that
                // CameraFollowInGame uses until Landing swaps them.
                currentCameraTarget = playerManager.ActualPlayerModel;
                distanceVector = new Vector3(6.0f, 1.5f, 0);
                viewingVector = new Vector3(0, 1.5f, 1.5f);
                height = 2f;
                break;
            case GameState.PostGame:
                break;
            default:
                break;
        }
    }
}
