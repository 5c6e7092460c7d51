/*
 * Drives the scene camera from game and player state. Awake looks up the player, game and
 * flythrough managers, subscribes to their state and target events, and finds three named scene
 * anchors. The event handlers then set the follow target and the offset vectors, while MyUpdate
 * reads the current game state and hands each call to one movement routine. Flythrough states
 * follow whatever transform the flythrough manager last announced, selection snaps to a fixed
 * anchor, in-game play chases the player model with per-state smoothing, and post-game orbits the
 * player.
 */
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;

using UnityEngine;

public class PolevaultCameraManager : ManagerBase, IPolevaultCameraManager
{
    /// <summary>
    /// Offset added to the target's position to get the in-game camera position; set to (-7,2,0) on
    /// entering InGame and to (-2,3,3) once a jump starts.
    /// </summary>
    private Vector3 distanceVector = new Vector3(0,0,0);
    /// <summary>
    /// Offset added to the look-at point in the in-game states; (0,1.5,-1.5) during InGame play and
    /// zero once a jump starts.
    /// </summary>
    private Vector3 viewingVector = new Vector3(0,0,0);
    private PolevaultEvent.IPolevaultPlayerManager playerManager;
    private Common.InGameInterfaces.IGameManager gameManager;
    private IFlythroughManager flythroughManager;
    private Transform cameraStartTransform;
    private Transform heightSelectionCameraTarget;
    private Transform matlookingPosition;
    /// <summary>
    /// Horizontal distance behind the flythrough target used by CameraFollowFlythrough; replaced by
    /// 1.0 or 0.1 as the game state changes.
    /// </summary>
    private float distance = 0.01f;
    /// <summary>
    /// Added to the target's y to get the wanted camera height; only CameraFollowFlythrough reads
    /// it, and it is 0 in the flythrough states.
    /// </summary>
    private float height = 0.0f;
    /// <summary>
    /// Multiplied by Time.deltaTime to give a per-frame lerp fraction; at 60 fps, 2.0 closes about
    /// 3% of the height gap each frame and 3.0 about 5% of the angle gap.
    /// </summary>
    private float heightDamping = 2.0f;
    private float rotationDamping = 3.0f;
    /// <summary>
    /// Transform every follow routine tracks; those routines return early while it is unset or
    /// destroyed.
    /// </summary>
    private Transform currentCameraTarget;
    private Vector3 desiredPosition = new Vector3();

    public PolevaultCameraManager()
    {

    }

    /// <summary>
    /// GameObject.Find returns null when no active object has the given name, so the scene must
    /// contain these three anchors or the member accesses below throw.
    /// </summary>
    void Awake()
    {
        playerManager = SingletonManager.GetPlayerManager();
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
        flythroughManager = Common.InGame.CommonSingletonManager.GetFlythroughManager();
        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        flythroughManager.CameraTargetChanged += OnCameraTargetChanged;
        cameraStartTransform = GameObject.Find("StartingCameraPosition").transform;
        heightSelectionCameraTarget = GameObject.Find("SelectionCameraPosition").GetComponent(typeof(Transform)) as Transform;
        matlookingPosition = GameObject.Find("MatLookingCameraPosition").GetComponent(typeof(Transform)) as Transform;
		
    }

    protected override void MyUpdate()
    {
        // NewGame and LoadGame, like None, leave the camera where it is.
        switch(gameManager.CurrentGameState)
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
            default:
            break;
        }
    }


    void HeightSelectionCamera(){
        // Copies the anchor's pose outright each call, with no smoothing.
        camera.transform.position = heightSelectionCameraTarget.position;
        camera.transform.rotation = heightSelectionCameraTarget.rotation;
    }

    void PostGameRotateCamera(){
        // Turns 0.1 degrees per call about the world up axis through the player model; at 60
        // frames per second that is 6 degrees a second.
        camera.transform.RotateAround(playerManager.ActualPlayerModel.position,Vector3.up,0.1f);
    }

    void OnCameraTargetChanged(Transform target)
    {
        // A null target is ignored and the previous one kept; a real target also snaps the camera
        // to its pose, and CameraFollowFlythrough then eases from there.
        if(target != null)
        {
            currentCameraTarget = target;
            camera.transform.position =  currentCameraTarget.position;
            camera.transform.rotation =  currentCameraTarget.rotation;
        }
    }

    void CameraFollowFlythrough()
    {
        if (!currentCameraTarget)
            return;

        float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
        float wantedHeight = currentCameraTarget.position.y + height;

        float currentRotationAngle = camera.transform.eulerAngles.y;
        float currentHeight = camera.transform.position.y;

        // LerpAngle wraps through 360, so going from 350 to 10 degrees the camera turns through 0
        // rather than back through 180.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Steps back distance units along the damped yaw-only heading, then replaces y with the
        // damped height; e.g. a target at (0,5,10) with yaw 0 and distance 1 gives
        // (0,currentHeight,9).
        desiredPosition = currentCameraTarget.position;
        desiredPosition -= currentRotation * Vector3.forward * distance;
        desiredPosition.y = currentHeight;

        camera.transform.position = desiredPosition;

        // Aiming after placement keeps the view on the target wherever the damped position ended
        // up.
        camera.transform.LookAt(currentCameraTarget);
    }

    void CameraFollowInGame()
    {
        if (!currentCameraTarget)
            return;

        switch(playerManager.PlayerState)
        {
            case PlayerStateEnum.None:
            case PlayerStateEnum.Idle:
                desiredPosition = currentCameraTarget.position;
                desiredPosition += distanceVector;

                // A fraction of 1*Time.deltaTime closes about 1.7% of the remaining gap per frame
                // at 60 fps, so the camera drifts slowly into the idle framing.
                camera.transform.position = Vector3.Lerp(camera.transform.position,desiredPosition,1*Time.deltaTime);
                camera.transform.LookAt(currentCameraTarget.position + viewingVector);
                break;
            case PlayerStateEnum.IdelToReady:
            case PlayerStateEnum.Running:
            case PlayerStateEnum.LowerPole:
            case PlayerStateEnum.RunningPole:
            {
                // Dropping y to 0 keeps the camera height fixed whatever the model's vertical
                // motion; e.g. a player at (10,1.2,4) with offset (-7,2,0) gives a goal of (3,2,4)
                // and a look point of (10,1.5,2.5).
                Vector3 y0Position = new Vector3(currentCameraTarget.position.x,0,currentCameraTarget.position.z);
                desiredPosition = y0Position;
                desiredPosition += distanceVector;
                camera.transform.position = Vector3.Lerp(camera.transform.position,desiredPosition,10*Time.deltaTime);
                // LookAt is applied only to read out the goal rotation; lerping from the saved
                // rotation then turns the camera gradually, about 17% of the way per frame at 60
                // fps with a factor of 10.
                Quaternion rotationQuaternion = camera.transform.rotation;
                camera.transform.LookAt(y0Position + viewingVector);
                Quaternion finalRotation = camera.transform.rotation;
                camera.transform.rotation = Quaternion.Lerp(rotationQuaternion,finalRotation,10*Time.deltaTime);
            }
                break;
            case PlayerStateEnum.JumpEarly:
            case PlayerStateEnum.JumpLate:
            {
                Vector3 y0Position = new Vector3(currentCameraTarget.position.x,0,currentCameraTarget.position.z);
                desiredPosition = y0Position;
                desiredPosition += distanceVector;
                // Same framing as the run but with a factor of 1, so the camera slows and lags
                // once the jump is early or late.
                camera.transform.position = Vector3.Lerp(camera.transform.position,desiredPosition,1*Time.deltaTime);
                Quaternion rotationQuaternion = camera.transform.rotation;
                camera.transform.LookAt(y0Position + viewingVector);
                Quaternion finalRotation = camera.transform.rotation;
                camera.transform.rotation = Quaternion.Lerp(rotationQuaternion,finalRotation,1*Time.deltaTime);
            }
                break;
            case PlayerStateEnum.StartJump :
            case PlayerStateEnum.JumpOver:
            case PlayerStateEnum.JumpSuccess:
            case PlayerStateEnum.JumpFail:
                // viewingVector is zero after StartJump, so the camera aims at the model itself
                // while moving toward the fixed mat-viewing anchor.
                Vector3 position = currentCameraTarget.position + viewingVector;

                desiredPosition = matlookingPosition.position;

                camera.transform.position = Vector3.Lerp(camera.transform.position,desiredPosition,1*Time.deltaTime);

                Quaternion currentRot = camera.transform.rotation;
                camera.transform.LookAt(position);
                Quaternion endRot = camera.transform.rotation;
                // Rotation eases at factor 2, twice the rate of the position.
                camera.transform.rotation = Quaternion.Lerp(currentRot,endRot,2*Time.deltaTime);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the target and offsets change here; the movement happens in CameraFollowInGame on later
    /// updates.
    /// </summary>
    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch(playerState)
        {
            case PlayerStateEnum.Idle:
                break;
            case PlayerStateEnum.Running:
            case PlayerStateEnum.LowerPole:
            case PlayerStateEnum.RunningPole:
                currentCameraTarget = playerManager.ActualPlayerModel;
            break;
            case PlayerStateEnum.StartJump :
            case PlayerStateEnum.JumpOver:
            case PlayerStateEnum.JumpSuccess:
            case PlayerStateEnum.JumpFail:

                currentCameraTarget = playerManager.ActualPlayerModel;
                // These offsets last until the next InGame state restores the run framing; the
                // idle, run and early/late branches read them, while the jump branch uses the mat
                // anchor instead.
                distanceVector = new Vector3(-2,3,3);
                viewingVector = new Vector3(0,0,0);
                break;
            default:
            break;
        }
    }

    /// <summary>
    /// Sets follow parameters only; NewGame, LoadGame and PreGame share None's values.
    /// </summary>
    protected void OnGameStateChanged(GameState gameState)
    {
        switch(gameState)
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
                // Targets the player model with the run framing: seven units along negative x and
                // two up, looking at a point 1.5 up and 1.5 along negative z from the model.
                currentCameraTarget = playerManager.ActualPlayerModel;
                distanceVector = new Vector3(-7,2,0);
                viewingVector = new Vector3(0,1.5f,-1.5f);
                height = 2.0f;
                break;
            case GameState.PostGame:
                break;
            default:
                break;
        }
    }
}
