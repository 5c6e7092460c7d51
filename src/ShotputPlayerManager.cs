/*
 * Runs one player's shot-put attempt as a per-frame state machine whose progress lives in
 * PlayerPathTimer, a 0 to 1 value within the current PlayerState. Awake wires the managers,
 * subscribes to game-state and player-state events, and derives the base throw vector from scene
 * markers. Game-state changes rebuild the character, start waiting for input and clean up.
 * MyUpdate turns finger spin angles into timer progress, spawns a physics shotput at release,
 * waits for it to land and plays the outcome until Finished, which asks the game manager to move
 * on. In Wi-Fi multiplayer only the server advances state and timer and broadcasts them, while
 * clients copy the timer from network interpolation.
 */
using System;
using UnityEngine;
using Common.InGame;
using ShotputEvent;

public class ShotputPlayerManager : ManagerBase, IShotputPlayerManager
{
    #region Variables

    /// <summary>
    /// Located once in Awake and used by CreateCharaacter to build the player model.
    /// </summary>
    private CharacterFactory characterFactory;

    private Common.InGameInterfaces.IGameManager gameManager;
    private IShotputInputManager inputManager;
    private IShotputSoundManager soundManager;
    /// <summary>
    /// This field and networkManager are assigned only in Wi-Fi mode and stay null otherwise, which
    /// is why each use sits behind a player-mode check.
    /// </summary>
    private NetworkInterpolationBase networkInterp;
    private ShotputNetworkManager networkManager;
    private ShotputPlayerStatManager playerStatManager;

    /// <summary>
    /// Added to the character in CreateCharaacter, so it is null until a Selection game state has
    /// run ResetPlayer.
    /// </summary>
    private ShotputAnimationManager animationManager;
    /// <summary>
    /// The shotput held in the right hand during the spin; its position and rotation seed the
    /// thrown copy.
    /// </summary>
    private ShotputShotputManager shotputManager;
    /// <summary>
    /// The free physics shotput created at release; null until the first release of the game.
    /// </summary>
    private ShotputShotputManager newShotputManaer;
    private PlayerModel playerModel;

    /// <summary>
    /// Field origin from which the landed distance is measured.
    /// </summary>
    private Transform startOfShotputFieldPosition;

    /// <summary>
    /// Player model position captured when spinning starts and refreshed every frame once the spin
    /// timer passes 0.6.
    /// </summary>
    private Vector3 actualPlayerModelLerped;
    /// <summary>
    /// Unit launch direction computed in Awake, then rotated by the release angle and scaled by the
    /// throw factor at release.
    /// </summary>
    private Vector3 throwVector;

    private bool shotputHasBeenReleased;

    private float distanceAttempt;
    private bool distanceAttemptValid;

    private ThrowResult currentThrowResult;

    /// <summary>
    /// Velocity kept while a paused shotput is made kinematic, restored on resume.
    /// </summary>
    private Vector3 storedshotputVelocity;
    private bool shotputFrozen;

    /// <summary>
    /// -9000 is a sentinel for "no angle sampled yet"; the first spin sample only records the angle
    /// and advances nothing.
    /// </summary>
    private float previousAngle = -9000;

    /// <summary>
    /// Degrees of finger rotation gathered in the current spin phase; cleared when a phase
    /// completes and in ResetPlayer.
    /// </summary>
    private float cumulativeDifference;
    public event PlayerStateChangedEventHandler PlayerStateChanged;

    private PlayerStateEnum playerState;
    /// <summary>
    /// Not cleared when entering Throwing (see OnPlayerStateChanged), so that state starts from
    /// whatever value the caller leaves.
    /// </summary>
    private float playerPathTimer;

    /// <summary>
    /// Set by both release methods and cleared in ResetPlayer, so the Throwing state spawns the
    /// real shotput only once per attempt.
    /// </summary>
    private bool shotputReplaced;

    #endregion

    #region Properties
    public Transform PlayerTransform
    {
        get
        {
            return transform;
        }
    }

    /// <summary>
    /// Transform of the PlayerModel component that CreateCharaacter adds to the footsteps bone.
    /// </summary>
    public Transform ActualPlayerModel
    {
        get
        {
            return playerModel.transform;
        }
    }

    /// <summary>
    /// Returns the thrown shotput once one exists, otherwise the held one.
    /// </summary>
    public Transform ShotputCurrentPosition
    {
        get
        {
            if (newShotputManaer != null)
            {
                return newShotputManaer.transform;
            }
            return shotputManager.transform;
        }
    }

    /// <summary>
    /// Always the held shotput, even after a release.
    /// </summary>
    public Vector3 SpinningShotputPosition
    {
        get
        {
            return shotputManager.transform.position;
        }
    }

    public Vector3 ActualPlayerModelLerped
    {
        get
        {
            return actualPlayerModelLerped;
        }
        set
        {
            actualPlayerModelLerped = value;
        }
    }

    public Vector3 ThrowVector
    {
        get
        {
            return throwVector;
        }
        set
        {
            throwVector = value;
        }
    }

    public bool ShotputHasBeenReleased
    {
        get
        {
            return shotputHasBeenReleased;
        }
        set
        {
            shotputHasBeenReleased = value;
        }
    }

    /// <summary>
    /// Reads the thrown shotput, so it is meaningful only after a release.
    /// </summary>
    public bool ShotputHasLanded
    {
        get
        {
            return newShotputManaer.ShotputHasLanded;
        }
    }

    public float DistanceAttempt
    {
        get
        {
            return distanceAttempt;
        }
        set
        {
            distanceAttempt = value;
        }
    }

    public bool DistanceAttemptValid
    {
        get
        {
            return distanceAttemptValid;
        }
        set
        {
            distanceAttemptValid = value;
        }
    }

    /// <summary>
    /// Two decimals with a metre suffix, e.g. 12.3456 gives "12.35m"; empty while the attempt is
    /// not valid.
    /// </summary>
    public string DistanceAttemptString
    {
        get
        {
            if (DistanceAttemptValid)
            {
                return string.Format("{0:0.00}m", DistanceAttempt);
            }
            return string.Empty;
        }
    }

    public ThrowResult CurrentThrowResult
    {
        get
        {
            return currentThrowResult;
        }
        set
        {
            currentThrowResult = value;
        }
    }

    /// <summary>
    /// Only a Success result counts as successful; Foul, Early and Late all pass false.
    /// </summary>
    public ValueSuccessAttempt GetAttempt()
    {
        return new ValueSuccessAttempt(DistanceAttempt, CurrentThrowResult == ThrowResult.Success);
    }

    #endregion

    #region Init

    private void Start()
    {

    }

    /// <summary>
    /// Managers must be fetched before the game-state subscription below uses gameManager.
    /// </summary>
    private  void Awake()
    {
        inputManager = SingletonManager.GetShotputInputManager();
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
        soundManager = SingletonManager.GetShotputSoundManager();

        // Network helpers exist only for Wi-Fi play.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            networkManager = SingletonManager.GetShotputNetworkManager();
            networkInterp = Common.InGame.CommonSingletonManager.GetNetworkInterpolationBase();
        }

        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        GameModeSingleton.Instance.CurrentEvent = EventEnum.Shotput;

        playerStatManager = ShotputPlayerStatManager.Instance;

        PausedStateChanged += new PausedStateChangedEventHandler(OnPauseStateChanged);

        characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;

        PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
        // The scene must contain objects named StartOfShotputFieldPosition, StartOfThrow and
        // EndOfThrow.
        startOfShotputFieldPosition = GameObject.Find("StartOfShotputFieldPosition").GetComponent(typeof(Transform)) as Transform;

        Transform startTransform = GameObject.Find("StartOfThrow").GetComponent(typeof(Transform)) as Transform;
        Transform endTransform = GameObject.Find("EndOfThrow").GetComponent(typeof(Transform)) as Transform;

        // Keeps the horizontal heading between the markers and sets the height to 0.8 of its
        // length, e.g. (0,0,10) becomes (0,8,10) and normalises to about (0,0.625,0.781), a climb
        // of roughly 38.7 degrees.
        Vector3 actualThrowDirection = endTransform.position - startTransform.position;
        actualThrowDirection.y = actualThrowDirection.magnitude * 0.8f;
        actualThrowDirection.Normalize();

        ThrowVector = actualThrowDirection;

    }

    /// <summary>
    /// Freezes only a released shotput that is still simulated, saving its velocity; shotputFrozen
    /// makes resume act only on a shotput this method froze, so one already kinematic is left
    /// alone.
    /// </summary>
    private void OnPauseStateChanged(bool paused)
    {
        if (paused)
        {
            if (ShotputHasBeenReleased && newShotputManaer != null && !newShotputManaer.rigidbody.isKinematic)
            {
                storedshotputVelocity = newShotputManaer.rigidbody.velocity;
                newShotputManaer.rigidbody.isKinematic = true;
                shotputFrozen = true;
            }
        }
        else if (shotputFrozen)
        {
            shotputFrozen = false;
            if (newShotputManaer != null)
            {
                newShotputManaer.rigidbody.isKinematic = false;
                newShotputManaer.rigidbody.velocity = storedshotputVelocity;
            }
        }
    }

    /// <summary>
    /// Updates curve sounds first, then syncs the timer over the network, then advances the state
    /// machine.
    /// </summary>
    protected override void MyUpdate()
    {
        soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);
        // Network timer sync runs only in the active states; None, Waiting and Finished are not
        // synced.
        if (PlayerState == PlayerStateEnum.Spinning ||
            PlayerState == PlayerStateEnum.Throwing ||
            PlayerState == PlayerStateEnum.AfterLand ||
            PlayerState == PlayerStateEnum.AfterThrow ||
            PlayerState == PlayerStateEnum.ThrowLate ||
            PlayerState == PlayerStateEnum.ThrowEarly ||
            PlayerState == PlayerStateEnum.ThrowSuccess ||
            PlayerState == PlayerStateEnum.ThrowFailure)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                // The server pushes state, timer and endurance each frame, and clients overwrite
                // their timer with the interpolated value instead of advancing it.
                if (gameManager.IsServer)
                {
                    // Update clients
                    networkManager.SendPlayerPathTimerUpdate(playerState, PlayerPathTimer, playerStatManager.EventEndurance, playerStatManager.GameEndurance);
                }
                else
                {
                    // Update self
                    networkInterp.UpdateValues();
                    PlayerPathTimer = networkInterp.PlayerPathTimer;
                }
            }
        }

        switch (PlayerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.Spinning:
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                // Only local play or the server turns finger input into timer progress.
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Do local
                    switch (inputManager.SpinPhase)
                    {
                        case SpinInputPhase.MoveToStart:
                            // Creeps toward 0.3 at 0.05 per second, about six seconds from zero,
                            // stopping once it reaches 0.3 with at most one step of overshoot.
                            if (PlayerPathTimer < 0.3f)
                            {
                                PlayerPathTimer += UnityEngine.Time.deltaTime * 0.05f;
                            }
                            break;
                        case SpinInputPhase.Phase1:
                            // Each spin phase fills its own timer segment: Phase1 0.3–0.415 over
                            // 270 degrees, Phase2 0.415–0.635 over 200 degrees in the opposite
                            // direction, Phase3 0.635–0.8 over 200, PreThrow 0.8–0.9 over 70,
                            // Valid 0.9–1.0 over 360; PreThrow and Valid reuse the phase-three
                            // speed container.
                            PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.3f, 0.415f, 270, 90, true, playerStatManager.phaseOneSpeedContainer, SpinInputPhase.Phase2);
                            break;
                        case SpinInputPhase.Phase2:
                            PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.415f, 0.635f, 200, 90, false, playerStatManager.phaseTwoSpeedContainer, SpinInputPhase.Phase3);
                            break;
                        case SpinInputPhase.Phase3:
                            PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.635f, 0.8f, 200, 270, true, playerStatManager.phaseThreeSpeedContainer, SpinInputPhase.PreThrow);
                            break;
                        case SpinInputPhase.PreThrow:
                            PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.8f, 0.9f, 70, 90, true, playerStatManager.phaseThreeSpeedContainer, SpinInputPhase.Valid);
                            break;
                        case SpinInputPhase.Valid:
                            PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.9f, 1.0f, 360, 90, true, playerStatManager.phaseThreeSpeedContainer, SpinInputPhase.TooFar);
                            break;
                        default:
                            break;
                    }
                }

                // Late in the spin the stored model position follows the model every frame.
                if (PlayerPathTimer > 0.6f)
                {
                    ActualPlayerModelLerped = ActualPlayerModel.transform.position;
                }

                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local or server
                    if (PlayerPathTimer >= 1.0f)
                    {
                        SetPlayerStateBasedOnThrowResult();
                    }
                }
                break;
            case PlayerStateEnum.Throwing:
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Release happens once per attempt, after the throw animation passes 0.1.
                    if (!shotputReplaced)
                    {
                        if (PlayerPathTimer > 0.1f)
                        {
                            float analgeAtRelease = inputManager.GetAngleBetweenPhaseChangeAndReleasePoint(inputManager.FingerThrowReleasePoint);
                            float throwFactor = playerStatManager.GetShotputThrowFactor();

                            // The release angle succeeds when it lies within AngleThatThrowIsValid
                            // of zero on either side; with a value of 20, 10 or 350 degrees
                            // succeed and 30 fouls.
                            if (analgeAtRelease < ShotputConstants.AngleThatThrowIsValid || analgeAtRelease > 360 - ShotputConstants.AngleThatThrowIsValid)
                            {
                                CurrentThrowResult = ThrowResult.Success;
                            }
                            else
                            {
                                CurrentThrowResult = ThrowResult.Foul;
                            }
                            
                            ReplaceShotputWithReal(analgeAtRelease, throwFactor);

                            // Clients are told to spawn the same regular throw, hence the false
                            // early flag.
                            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                            {
                                networkManager.SendNewReleaseShotputMessage(false, analgeAtRelease, throwFactor);
                            }
                        }
                    }
                }

                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local or server
                    if (PlayerPathTimer > 1.0f)
                    {
                        PlayerState = PlayerStateEnum.AfterThrow;
                    }

                    PlayerPathTimer += UnityEngine.Time.deltaTime * 1.0f;
                }
                break;
            // The timer runs to 1 in about a second, then holds until the thrown shotput reports
            // landing.
            case PlayerStateEnum.AfterThrow:
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local server
                    if (PlayerPathTimer > 1.0f)
                    {
                        if (newShotputManaer.ShotputHasLanded)
                        {
                            PlayerState = PlayerStateEnum.AfterLand;
                        }
                    }
                    else
                    {
                        PlayerPathTimer += UnityEngine.Time.deltaTime;
                    }
                }
                break;
            // Any result other than Success or Foul leaves the state unchanged.
            case PlayerStateEnum.AfterLand:
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Needs to know for the animation
                    // Local or server
                    if (CurrentThrowResult == ThrowResult.Success)
                    {
                        PlayerState = PlayerStateEnum.ThrowSuccess;
                    }
                    else if (CurrentThrowResult == ThrowResult.Foul)
                    {
                        PlayerState = PlayerStateEnum.ThrowFailure;
                    }
                }
                break;
            // Success and failure animations run at 0.4 per second, about 2.5 seconds, before
            // Finished.
            case PlayerStateEnum.ThrowSuccess:
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local or server
                    if (PlayerPathTimer > 1.0f)
                    {
                        PlayerState = PlayerStateEnum.Finished;
                    }
                    else
                    {
                        PlayerPathTimer += UnityEngine.Time.deltaTime * 0.4f;
                    }
                }
                break;
            case PlayerStateEnum.ThrowFailure:
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local or server
                    if (PlayerPathTimer > 1.0f)
                    {
                        PlayerState = PlayerStateEnum.Finished;
                    }
                    else
                    {
                        PlayerPathTimer += UnityEngine.Time.deltaTime * 0.4f;
                    }
                }
                break;
            // An early throw plays at 0.2 per second, about five seconds.
            case PlayerStateEnum.ThrowEarly:
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local or server
                    if (PlayerPathTimer > 1.0f)
                    {
                        PlayerState = PlayerStateEnum.Finished;
                    }
                    else
                    {
                        PlayerPathTimer += UnityEngine.Time.deltaTime * 0.2f;
                    }
                }
                break;
            // A late throw stops at 0.95, about 4.75 seconds at 0.2 per second.
            case PlayerStateEnum.ThrowLate:
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Local or server
                    if (PlayerPathTimer >= 0.95f)
                    {
                        PlayerState = PlayerStateEnum.Finished;
                    }
                    else
                    {
                        PlayerPathTimer += UnityEngine.Time.deltaTime * 0.2f;
                    }
                }
                break;
            case PlayerStateEnum.Finished:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns finger movement since the last frame into a point between firstPoint and secondPoint
    /// in proportion to degrees gathered out of maxangle. Each completed phase adds a click sound
    /// in the first two phases, moves the input manager to nextPhase and returns secondPoint;
    /// completing into TooFar instead ends the spin.
    /// </summary>
    private float GetTimePointFromPhaseAndFingerAngle(float firstPoint, float secondPoint, float maxangle, float expectedAngle, bool forward, SpeedContainer speedContainer, SpinInputPhase nextPhase)
    {
        float dist = secondPoint - firstPoint;

        float currentAngle = inputManager.FingerSpinAngle;

        if (previousAngle == -9000)
        {
            previousAngle = currentAngle;
            return firstPoint;
        }

        // Wraps the change across 0/360: previous 350 and current 10 gives -340, which becomes
        // +20; previous 10 and current 350 gives +340, which becomes -20.
        float diff = currentAngle - previousAngle;

        if (diff > 180)
        {
            diff = -(360.0f - diff);
        }

        if (diff < -180)
        {
            diff = 360.0f + diff;
        }

        // Forward phases count only decreasing angles; any opposite or zero movement becomes an
        // automatic -100 degrees per second, so the phase keeps advancing even if the finger stops
        // or reverses.
        if (forward)
        {
            if (diff > 0)
            {
                diff = 0;
            }

            if (diff == 0)
            {
                diff = -100.0f * UnityEngine.Time.deltaTime;
            }

            cumulativeDifference -= diff;
        }
        else
        {
            if (diff < 0)
            {
                diff = 0;
            }

            if (diff == 0)
            {
                diff = 100.0f * UnityEngine.Time.deltaTime;
            }

            cumulativeDifference += diff;
        }

        float speed = 0.0f;

        // Base on speed
        speed = 6.0f;

        // Speed samples add the absolute change times deltaTime times 6, and count each frame so
        // an average can be taken.
        diff = diff > 0 ? diff : -diff;
        speedContainer.speedTotal += diff * UnityEngine.Time.deltaTime * speed;
        speedContainer.speedCount++;

        previousAngle = currentAngle;

        if (cumulativeDifference >= maxangle)
        {
            if (inputManager.SpinPhase == SpinInputPhase.Phase1 || inputManager.SpinPhase == SpinInputPhase.Phase2)
            {
                soundManager.PlaySpinFingerClick();
            }
            inputManager.SpinPhase = nextPhase;

            // Finishing the Valid arc without a release marks the result Late if unset, and the
            // state switch happens inside this call; the returned 0 then becomes the new state's
            // timer.
            if (nextPhase == SpinInputPhase.TooFar)
            {
                if (CurrentThrowResult == ThrowResult.None)
                {
                    CurrentThrowResult = ThrowResult.Late;
                }
                
                SetPlayerStateBasedOnThrowResult();
                return 0.0f;
            }

            // Degrees beyond maxangle are discarded when the next phase starts.
            cumulativeDifference = 0;
            return secondPoint;
        }

        // Example: in Phase2, 100 of 200 degrees gives 0.415 + 0.22 × 0.5 = 0.525.
        float angleDif = cumulativeDifference / maxangle;

        float pointOnSequence = firstPoint + (dist * angleDif);

        return pointOnSequence;
    }

    /// <summary>
    /// Only Early, Late and Thrown map to a state; Success, Foul and None reach the default branch
    /// and throw. Nothing in this class assigns Thrown, so the Throwing branch depends on
    /// CurrentThrowResult being set through its public setter.
    /// </summary>
    private void SetPlayerStateBasedOnThrowResult()
    {
        switch (CurrentThrowResult)
        {
            case ThrowResult.Early:
                PlayerState = PlayerStateEnum.ThrowEarly;
                break;
            case ThrowResult.Late:
                PlayerState = PlayerStateEnum.ThrowLate;
                break;
            case ThrowResult.Thrown:
                PlayerState = PlayerStateEnum.Throwing;
                break;
            case ThrowResult.None:
            default:
                throw new Exception("Invalid - Result must be set by now");
        }
    }

    #endregion

    #region Player State

    public PlayerStateEnum PlayerState
    {
        get
        {
            return playerState;
        }
        // Ignores repeated values; on a real change the local handlers run first, synchronously
        // inside the assignment, and the server then broadcasts the new state.
        set
        {
            if (playerState != value)
            {
                playerState = value;

                if (PlayerStateChanged != null)
                {
                    PlayerStateChanged(playerState);
                }

                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer)
                {
                    networkManager.SendPlayerStateUpdateMessage(PlayerState);
                }
            }
        }
    }

    public float PlayerPathTimer
    {
        get
        {
            return playerPathTimer;
        }
        set
        {
            playerPathTimer = value;
        }
    }

    #endregion
    #region GameState

    /// <summary>
    /// PreGame removes both characters, Selection rebuilds the current one, and InGame lets local
    /// play or the server start listening for input.
    /// </summary>
    protected void OnGameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.PreGame:
                DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
                DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
                break;
            case GameState.Selection:
                ResetPlayer();
                break;
            case GameState.Countdown:
                break;
            case GameState.InGame:
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    PlayerState = PlayerStateEnum.Waiting;

                    // Added on every InGame and removed in PostGame, so each InGame must be
                    // followed by a PostGame or handlers stack up.
                    inputManager.NewSwipeInput += new NewSwipeInputEventHandler(OnNewSwipeInput);
                    inputManager.ThrowStartInput += new ThrowStartInputEventHandler(inputManager_ThrowStartInput);
                }
                

                break;
            // Clients never added the input handlers, and removing an absent handler does nothing.
            case GameState.PostGame:
                if (newShotputManaer != null)
                {
                    Destroy(newShotputManaer.gameObject);
                    newShotputManaer.ShotputHasLandedEvent -= new ShotputHasLandedEventHandler(newShotputManaer_ShotputHasLandedEvent);
                }
                
                inputManager.NewSwipeInput -= new NewSwipeInputEventHandler(OnNewSwipeInput);
                inputManager.ThrowStartInput -= new ThrowStartInputEventHandler(inputManager_ThrowStartInput);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A throw-start input begins the spin only from Waiting and is ignored in any other state.
    /// </summary>
    void inputManager_ThrowStartInput()
    {
        if (PlayerState == PlayerStateEnum.Waiting)
        {
            PlayerState = PlayerStateEnum.Spinning;
        }
    }

    #endregion

    /// <summary>
    /// Launches the shotput sideways in world space, not along ThrowVector: (-3,0,10) × 0.3 ×
    /// throwFactor, e.g. a factor of 2 gives (-1.8,0,6). No landing handler is attached, so the
    /// distance stays invalid.
    /// </summary>
    public void ReplaceShotputWithRealEarlyThrow(float throwFactor)
    {
        shotputReplaced = true;

        UnityEngine.Object shotputResouce = Resources.Load("Events/Shot Put/Shotput");

        GameObject newShotput = Instantiate(shotputResouce) as GameObject;

        newShotputManaer = newShotput.GetComponent(typeof(ShotputShotputManager)) as ShotputShotputManager;

        // Same movement, but on side

        newShotputManaer.transform.position = shotputManager.transform.position;
        newShotputManaer.transform.rotation = shotputManager.transform.rotation;
        
        Vector3 actualThrowDirection = new Vector3(-3, 0, 10);
        
        actualThrowDirection *= 0.3f;
        actualThrowDirection *= throwFactor;

        newShotputManaer.rigidbody.isKinematic = false;

        newShotputManaer.rigidbody.AddForce(actualThrowDirection);
        newShotputManaer.rigidbody.AddTorque(0, 0, -50);

        shotputManager.gameObject.active = false;
        ShotputHasBeenReleased = true;
    }

    /// <summary>
    /// Rotates ThrowVector about world up by the release angle, so 0 keeps the marker heading, then
    /// scales it by the throw factor and applies it as force and spin to a new shotput while hiding
    /// the held one.
    /// </summary>
    public void ReplaceShotputWithReal(float throwAngle, float throwFactor)
    {
        shotputReplaced = true;

        UnityEngine.Object shotputResouce = Resources.Load("Events/Shot Put/Shotput");

        GameObject newShotput = Instantiate(shotputResouce) as GameObject;

        newShotputManaer = newShotput.GetComponent(typeof(ShotputShotputManager)) as ShotputShotputManager;

        newShotputManaer.transform.position = shotputManager.transform.position;
        newShotputManaer.transform.rotation = shotputManager.transform.rotation;

        Vector3 actualThrowDirection = ThrowVector;
        Quaternion rotation = Quaternion.AngleAxis(throwAngle, Vector3.up);
        actualThrowDirection = rotation * actualThrowDirection;

        actualThrowDirection *= throwFactor;
        


        newShotputManaer.rigidbody.isKinematic = false;

        newShotputManaer.rigidbody.AddForce(actualThrowDirection);
        newShotputManaer.rigidbody.AddTorque(0, 0, -50);

        shotputManager.gameObject.active = false;
        ShotputHasBeenReleased = true;

        // Add event
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
        {
            // Local 
            newShotputManaer.ShotputHasLandedEvent += new ShotputHasLandedEventHandler(newShotputManaer_ShotputHasLandedEvent);
        }
        else if (gameManager.IsServer)
        {
            // Server
            newShotputManaer.ShotputHasLandedEvent += new ShotputHasLandedEventHandler(newShotputManaer_ShotputHasLandedEvent);
        }
        else
        {
            // Clients mark the attempt valid at once without measuring; DistanceAttempt keeps
            // whatever value it already holds.
            DistanceAttemptValid = true;
        }
    }

    void newShotputManaer_ShotputHasLandedEvent()
    {
        DistanceAttempt = Vector3.Distance(startOfShotputFieldPosition.position, newShotputManaer.transform.position);
        DistanceAttemptValid = true;
    }

    #region Player Event

    /// <summary>
    /// Clears the timer on every state change except into Throwing, then runs per-state side
    /// effects that local play and the server own.
    /// </summary>
    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        if (playerState != PlayerStateEnum.Throwing)
        {
            playerPathTimer = 0;
        }

        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.Spinning:
                ActualPlayerModelLerped = ActualPlayerModel.transform.position;
                break;
            case PlayerStateEnum.Throwing:
                break;
            case PlayerStateEnum.AfterThrow:
                break;
            case PlayerStateEnum.ThrowSuccess:
                break;
            case PlayerStateEnum.ThrowFailure:
                break;
            case PlayerStateEnum.ThrowEarly:
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    CurrentThrowResult = ThrowResult.Early;

                    float throwFactor = playerStatManager.GetShotputThrowFactor();

                    // The early release spawns the sideways shotput, and clients are sent the
                    // early flag with an angle of 0.
                    ReplaceShotputWithRealEarlyThrow(throwFactor);

                    if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                    {
                        networkManager.SendNewReleaseShotputMessage(true, 0, throwFactor);
                    }
                }
                break;
            case PlayerStateEnum.ThrowLate:
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    CurrentThrowResult = ThrowResult.Late;
                }
                break;
            // Reaching Finished hands control back to the game manager.
            case PlayerStateEnum.Finished:

                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    gameManager.TransitionGameState();
                }


                break;
            default:
                break;
        }
    }

    #endregion

    private void OnNewSwipeInput()
    {
    }

    #region Character Creation
    /// <summary>
    /// Clears all per-attempt values, including the spin sentinel and release flags, before
    /// rebuilding the character.
    /// </summary>
    void ResetPlayer()
    {
        playerStatManager.Reset();

        previousAngle = -9000;
        cumulativeDifference = 0;

        ShotputHasBeenReleased = false;

        shotputReplaced = false;

        DistanceAttempt = 0;
        DistanceAttemptValid = false;
        CurrentThrowResult = ThrowResult.None;

        // Single player always rebuilds player one; in multiplayer the other player's model is
        // removed and the current player's is built.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
        {
            DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
            CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
        }
        else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
                    GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            if (gameManager.CurrentPlayer == CurrentPlayerEnum.PlayerOne)
            {
                DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
                CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
            }
            else
            {
                DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
                CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
            }
        }
    }

    /// <summary>
    /// Builds the model under this transform at its local origin, attaches the animation manager,
    /// then walks every child transform to tag the footsteps bone with PlayerModel and put a held
    /// shotput in the right hand at a fixed offset.
    /// </summary>
    private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
    {
        PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);

        GameObject character = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
        character.name = currentPlayerEnum.ToString();
        character.transform.parent = transform;
        character.transform.localPosition = Vector3.zero;
        character.transform.localRotation = Quaternion.identity;

        character.AddComponent(typeof(ShotputAnimationManager));

        animationManager = character.GetComponentInChildren(typeof(ShotputAnimationManager)) as ShotputAnimationManager;

        foreach (Transform transformToCheck in character.GetComponentsInChildren(typeof(Transform)))
        {
            if (transformToCheck.name == "Bip01 Footsteps01")
            {
                transformToCheck.gameObject.AddComponent(typeof(PlayerModel));

                playerModel = character.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
            }
            else if (transformToCheck.name == "Bip01 R Hand01")
            {
                UnityEngine.Object shotputResouce = Resources.Load("Events/Shot Put/Shotput", typeof(GameObject));

                GameObject shotput = Instantiate(shotputResouce) as GameObject;

                shotput.transform.parent = transformToCheck;
                shotput.transform.localPosition = new Vector3(-0.107f, 0.094f, 0.035f);
                shotput.transform.localRotation = Quaternion.identity;

                shotputManager = shotput.GetComponent(typeof(ShotputShotputManager)) as ShotputShotputManager;
            }
        }
    }

    /// <summary>
    /// Looks the character up by the name CreateCharaacter gave it, so those names must be unique
    /// in the scene; the animation manager cleans up before the object is destroyed.
    /// </summary>
    private void DestroyCharacter(string characterName)
    {
        GameObject characterObject = GameObject.Find(characterName);

        if (characterObject != null)
        {
            (characterObject.GetComponentInChildren(typeof(ShotputAnimationManager)) as ShotputAnimationManager).
                CleanUpForDestruction();
        }

        Destroy(characterObject);
    }
    #endregion

}
