using System.Collections;

using UnityEngine;

using DiscusEvent;

using Common.InGame;

/// <summary>
/// Drives the main camera from the game state and the thrower's state; MyUpdate runs every frame
/// and dispatches to one camera mode.
/// </summary>
public class DiscusCameraManager : ManagerBase
{
    private IDiscusPlayerManager playerManager;

    private Common.InGameInterfaces.IGameManager gameManager;

    private Common.InGameInterfaces.IFlythroughManager flythroughManager;

    private Transform centreOfMatTransform;

    private Transform finishedThrowCameraPosition;

    private Transform cameraCentrePosition;

    //these variables are for the flythrough camera
    private float height = 0.0f;

    private Transform currentCameraTarget;

    //these variables are for the in game camera
    private Vector3 distanceVector = new Vector3( 1, 0, 0 );

    private float distance = 1.0f;

    private float heightDamping = 2.0f;

    private float rotationDamping = 3.0f;

    private Vector3 actualModelPositionLerpedVector = new Vector3();
    
    private Vector3 desiredPosition = new Vector3();

    private bool returnBackToPlayer = false;

    /// <summary>
    /// Subscriptions and scene lookups happen here, so the named scene objects must exist before
    /// this runs or Find returns null and Awake throws.
    /// </summary>
    private void Awake()
    {
        //this is like a singleton for all the other game objects
        playerManager = SingletonManager.GetPlayerManager();
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
        flythroughManager = Common.InGame.CommonSingletonManager.GetFlythroughManager();

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        flythroughManager.CameraTargetChanged += OnCameraTargetChanged;

        centreOfMatTransform = GameObject.Find( "CentreOfMat" ).GetComponent( typeof( Transform ) ) as Transform;
        cameraCentrePosition = GameObject.Find( "CameraCentrePosition" ).GetComponent( typeof( Transform ) ) as Transform;
        finishedThrowCameraPosition = GameObject.Find("FinishedThrowCameraPosition").GetComponent(typeof(Transform)) as Transform;
    }

    /// <summary>
    /// Selection and None leave the camera wherever it was last placed.
    /// </summary>
    protected override void MyUpdate()
    {
        switch (gameManager.CurrentGameState)
        {
            case (Common.InGame.GameState.None):
                break;
            case (Common.InGame.GameState.PreGame):
            case (Common.InGame.GameState.Countdown):
                CameraFollowFlythrough();
                break;
            case (Common.InGame.GameState.Selection):
                break;
            case (Common.InGame.GameState.InGame):
                
                CameraFollowInGame();
                break;
            case (Common.InGame.GameState.PostGame):
                PostGameRotateCamera();
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Orbits 0.1 degrees per frame, so the speed depends on frame rate; the 1.5 offset aims at
    /// roughly head height rather than the feet.
    /// </summary>
    private void PostGameRotateCamera()
    {
        this.camera.transform.RotateAround( playerManager.ActualPlayerModel.position, Vector3.up, 0.1f );
        this.camera.transform.LookAt( playerManager.ActualPlayerModel.position + new Vector3( 0.0f, 1.5f, 0.0f ) );
    }

    #region FlythroughCamera

    /// <summary>
    /// A null target is ignored, so the camera keeps following the previous target.
    /// </summary>
    private void OnCameraTargetChanged( Transform target )
    {
        if (target != null)
        {
            currentCameraTarget = target;
            
            this.camera.transform.position = currentCameraTarget.position;
            this.camera.transform.rotation = currentCameraTarget.rotation;
        }
    }

    /// <summary>
    /// Chase camera: the y rotation and the height are damped separately, then the camera sits
    /// distance metres behind the target. With rotationDamping 3 at 60 fps, each frame closes about
    /// 5% of the remaining angle.
    /// </summary>
    private void CameraFollowFlythrough()
    {
        if (!currentCameraTarget)
        {
            return;
        }

        float wantedRotationAngle = currentCameraTarget.eulerAngles.y;
        float wantedHeight = currentCameraTarget.position.y + height;

        float currentRotationAngle = this.camera.transform.eulerAngles.y;
        float currentHeight = this.camera.transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle( currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime );

        // Damp the height
        currentHeight = Mathf.Lerp( currentHeight, wantedHeight, heightDamping * Time.deltaTime );
        
        // Convert the angle into a rotation
        var currentRotation = Quaternion.Euler( 0, currentRotationAngle, 0 );

        // Set the desiredPosition to be distance metres behind our current location
        desiredPosition = currentCameraTarget.position;
        // Placed on the damped rotation rather than the target's own one, so a sharp turn swings
        // the camera round gradually.
        desiredPosition -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        desiredPosition.y = currentHeight;

        this.camera.transform.position = desiredPosition;
        this.camera.transform.LookAt( currentCameraTarget );
    }
    
    #endregion FlythroughCamera

    
    #region InGameCamera

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon( actualModelPositionLerpedVector, "/Bezier/BezierControlPoint.png" );
    }

    /// <summary>
    /// Relies on OnGameStateChanged(InGame) having set currentCameraTarget; without a target
    /// nothing moves.
    /// </summary>
    private void CameraFollowInGame()
    {
        if ( !currentCameraTarget )
        {
            return;
        }

        switch ( playerManager.PlayerState )
        {
            case ( PlayerStateEnum.None ):
                break;
            case ( PlayerStateEnum.Waiting ):
                DefaultCentreOfMatCamera();
                break;
            case ( PlayerStateEnum.Spinning ):
                PlayerSpinningFollowCamera();
                break;
            // DiscusHasBeenReleased splits the throwing state, so the camera switches at the
            // release frame and not at the state change.
            case ( PlayerStateEnum.Throwing ):

                // We want to keep the camera focused on the spinning player
                // until the moment of release.
                if (playerManager.DiscusHasBeenReleased ) 
                {
                    FollowDiscusCamera();

                }
                else
                {
                    PlayerSpinningFollowCamera();
                }

                break;
            case ( PlayerStateEnum.AfterThrow ):
            case ( PlayerStateEnum.AfterLand ):
                FollowDiscusCamera();
                break;
            case ( PlayerStateEnum.ThrowSuccess ):
            case ( PlayerStateEnum.ThrowFailure ):

                
                // Once the linger coroutine has snapped the camera back to the player, it stops
                // chasing the discus.
                if (!returnBackToPlayer)  
                {
                    FollowDiscusCamera();
                }

                break;
            case ( PlayerStateEnum.ThrowEarly ):
                break;
            case ( PlayerStateEnum.ThrowLate ):
                break;
            case ( PlayerStateEnum.Finished ):
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Camera sits at mat ground level plus distanceVector, which InGame sets to (1,3,0), so it is
    /// 3 up and 1 across.
    /// </summary>
    private void DefaultCentreOfMatCamera()
    {
        // We ignore the y-axis of the matModel, so that the camera will be focused on a little to the
        // front of the mat infstead.
        desiredPosition = new Vector3( centreOfMatTransform.position.x, 0.0f, centreOfMatTransform.position.z );
        desiredPosition += distanceVector;

        // A factor of 1 * deltaTime gives a slow ease; at 60 fps it covers about 1.7% of the gap
        // per frame.
        this.camera.transform.position = Vector3.Lerp( this.camera.transform.position, desiredPosition, 1.0f * Time.deltaTime );
        this.camera.transform.LookAt( centreOfMatTransform );
    }

    private void FollowDiscusCamera()
    {
        // We ignore the y-axis of the discus matModel, so that the camera will be focused out in the distance
        // in the direction the discus is travelling.
        desiredPosition = new Vector3( playerManager.DiscusCurrentPosition.position.x, 0.0f, playerManager.DiscusCurrentPosition.position.z );
        desiredPosition += distanceVector;

        // lerp the position a bit quicker
        this.camera.transform.position = Vector3.Lerp( this.camera.transform.position, desiredPosition, 3.0f * Time.deltaTime );
        this.camera.transform.LookAt( playerManager.DiscusCurrentPosition );
    }

    /// <summary>
    /// Keeps the camera on the line from the camera-centre point through the player, 1.2 units
    /// back, so the mat stays in view behind the spinner. Everything is flattened to the camera's
    /// current height.
    /// </summary>
    private void PlayerSpinningFollowCamera()
    {
        //horizontal vector pointing along cameracentreposition's z-axis
        Vector3 cameraCentreVector = new Vector3( cameraCentrePosition.position.x, this.camera.transform.position.y, cameraCentrePosition.position.z );

        //horizontal vector pointing along the lerping matModel position
        Vector3 playerVector = new Vector3( playerManager.ActualPlayerModelLerped.x, this.camera.transform.position.y, playerManager.ActualPlayerModelLerped.z );

        //horizontal vector pointing towards camera centre position
        Vector3 cameraToCameraCentreVector = cameraCentreVector - this.camera.transform.position;
        cameraToCameraCentreVector.Normalize();

        //horizontal vector, pointing towards camera from lerping matModel position
        Vector3 cameraToPlayerVector = playerVector - this.camera.transform.position;
        cameraToPlayerVector.Normalize();

        //we want the camera always behind the vector facing the mat
        //we can do this by subtracting the camera to camera centre vector from the
        //player mat vector
        desiredPosition = playerVector - cameraToCameraCentreVector * 1.2f;


        //lerp the camera position
        this.camera.transform.position = Vector3.Lerp( this.camera.transform.position, desiredPosition, 10.0f * Time.deltaTime );

        //the camera always looks at the lerped player position
        this.camera.transform.LookAt( playerManager.ActualPlayerModelLerped );
    }

    private void OnPlayerStateChanged( PlayerStateEnum playerState )
    {
        switch ( playerState )
        {

            case ( PlayerStateEnum.None ):
                break;
            case ( PlayerStateEnum.Waiting ):
                break;
            case ( PlayerStateEnum.Spinning ):
                // Snapshot used only by the gizmo drawn in OnDrawGizmos.
                actualModelPositionLerpedVector = playerManager.ActualPlayerModel.position;
                break;
            case ( PlayerStateEnum.AfterThrow ):
                break;
            case ( PlayerStateEnum.AfterLand ):
                // AfterLand and ThrowEarly both linger 2 seconds on the discus before snapping
                // back; ThrowLate snaps back at once.
                StartCoroutine( TimeToLingerOnLandedDiscusCoroutine() );
                break;
            case ( PlayerStateEnum.ThrowSuccess ):
            case ( PlayerStateEnum.ThrowFailure ):
                break;
            case ( PlayerStateEnum.ThrowLate ):
                //camera changes back to hte original position, and looks on the matModel position
                this.camera.transform.position = finishedThrowCameraPosition.position;
                this.camera.transform.LookAt( playerManager.ActualPlayerModel.position + new Vector3( 0.0f, 1.5f, 0.0f ) );
                break;
            case ( PlayerStateEnum.ThrowEarly ):
                StartCoroutine( TimeToLingerOnLandedDiscusCoroutine() );
                break;
            case ( PlayerStateEnum.Finished ):
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the flag first so the discus is followed during the wait. A second start while one is
    /// running resets the flag, but both will still snap the camera back.
    /// </summary>
    IEnumerator TimeToLingerOnLandedDiscusCoroutine() 
    {
        returnBackToPlayer = false;
        //time to linger on the lcation the discus landed
        yield return new WaitForSeconds(DiscusConstants.TimeToLingerOnLandedDiscus);

        returnBackToPlayer = true;

        //camera changes back to hte original position, and looks on the matModel position
        this.camera.transform.position = finishedThrowCameraPosition.position;
        this.camera.transform.LookAt( playerManager.ActualPlayerModel.position + new Vector3(0.0f, 1.5f, 0.0f) );
        
    }
    #endregion InGameCamera
    
    protected void OnGameStateChanged( GameState gameState )
    {
        switch ( gameState )
        {
            case ( GameState.None ):
            {
                distance = 1.0f;
                height = 0.0f;
                break;
            }
            case ( GameState.NewGame ):
            case ( GameState.LoadGame ):
            case ( GameState.PreGame ):
            {
                distance = 1.0f;
                height = 0.0f;
                break;
            }
            case ( GameState.Countdown ):
            {
                distance = 1.0f;
                height = 0.0f;
                break;
            }
            case ( GameState.InGame ):
            {

                //Initialize the FollowingMat camera variables
                currentCameraTarget = centreOfMatTransform;

                // Overrides the default (1,0,0) so the mat camera starts 3 units up. No other
                // state resets it.
                distanceVector = new Vector3( 1, 3, 0 );
                this.camera.transform.position = currentCameraTarget.position + distanceVector;
                this.camera.transform.rotation = currentCameraTarget.rotation;

                // Only the flythrough uses height, and flythrough states reset it to 0.
                height = 2.0f;
                break;
            }
            case ( GameState.PostGame ):
            {
                break;
            }
            default:
                break;
        }
    }


}
