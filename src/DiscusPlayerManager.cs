/*
 * Runs one player's discus attempt as a state machine over PlayerState, which MyUpdate advances
 * each frame using PlayerPathTimer both as a 0 to 1 progress value and as the animation time
 * point. While Spinning, GetTimePointFromPhaseAndFingerAngle turns finger rotation from the input
 * manager into progress through a run of spin phases, and moves the input to the next phase once
 * enough rotation has built up. On release the discus held in the hand is hidden, and a newly
 * loaded physics discus is launched along ThrowVector turned by the release angle; its landing
 * event fills the distance that GetAttempt reports. Game state changes rebuild the character on
 * Selection, hook input on InGame and tear down on PostGame. In Wi-Fi multiplayer only the server
 * moves the state and the timer forward and sends them on, while a client takes its timer from
 * network interpolation.
 */
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using DiscusEvent;

public class DiscusPlayerManager : ManagerBase, IDiscusPlayerManager
{

    /// <summary>
    /// -9000 marks that no finger angle has been sampled yet. The first call to
    /// GetTimePointFromPhaseAndFingerAngle records the current angle and returns the phase start,
    /// and ResetPlayer restores the marker. Later phase changes do not reset it, so each new phase
    /// carries on from the last sampled angle.
    /// </summary>
    private float previousAngle = -9000f;

    private CharacterFactory characterFactory;
    private IGameManager gameManager;
    private IDiscusInputManager inputManager;
    private IDiscusSoundManager soundManager;
    private NetworkInterpolationBase networkInterp;
    private DiscusNetworkManager networkManager;
    private DiscusPlayerStatManager playerStatManager;
    private DiscusAnimationManager animationManager;
    /// <summary>
    /// The discus parented to the hand bone by CreateCharaacter. It is hidden, not destroyed, when
    /// the thrown copy replaces it.
    /// </summary>
    private DiscusDiscusManager discusManager;
    /// <summary>
    /// The physics discus spawned at release. It stays null until ReplaceDiscusWithReal or
    /// ReplaceDiscusWithRealEarlyThrow runs.
    /// </summary>
    private DiscusDiscusManager newDiscusManaer;

    private PlayerModel playerModel;
    private Transform startOfDiscusFieldPosition;

    public event PlayerStateChangedEventHandler PlayerStateChanged;
    public Transform PlayerTransform
    {
        get { return transform; }
    }

    public Transform ActualPlayerModel
    {
        get { return playerModel.transform; }
    }

    public Transform DiscusCurrentPosition
    {
        get
        {
            // Follows the thrown discus once it exists, and otherwise the one still in the hand.
            if (newDiscusManaer != null)
            {
                return newDiscusManaer.transform;
            }
            else
            {
                return discusManager.transform;
            }
        }
    }

    public Vector3 SpinningDiscusPosition
    {
        get { return discusManager.transform.position; }
    }

    private Vector3 actualPlayerModelLerped;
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

    private Vector3 throwVector;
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

    private bool discusHasBeenReleased;
    public bool DiscusHasBeenReleased
    {
        get
        {
            return discusHasBeenReleased;
        }
        set
        {
            discusHasBeenReleased = value;
        }
    }

    public bool DiscusHasLanded
    {
        // Reads the thrown discus directly, so it only has meaning after a release has created it.
        get { return newDiscusManaer.DiscusHasLanded; }
    }

    private float distanceAttempt = 0f;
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

    private bool distanceAttemptValid;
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

    public string DistanceAttemptString
    {
        get
        {
            if (DistanceAttemptValid)
            {
                // For example, 54.3 formats as "54.30m". An invalid attempt gives an empty string,
                // so nothing is shown before landing.
                return string.Format("{0:0.00}m", DistanceAttempt);
            }
            else
            {
                return string.Empty;
            }
        }
    }
    private ThrowResult currentThrowResult;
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

    public ValueSuccessAttempt GetAttempt()
    {
        // Only ThrowResult.Success counts as successful. Foul, Early and Late attempts still carry
        // whatever distance was recorded.
        return new ValueSuccessAttempt(DistanceAttempt, CurrentThrowResult == ThrowResult.Success);
    }

    void Start()
    {

    }

    // Use this for initialization
    void Awake()
    {
        inputManager = SingletonManager.GetDiscusInputManager();
        gameManager = CommonSingletonManager.GetGameManager();
        soundManager = SingletonManager.GetDiscusSoundManager();
        // The network pieces are only fetched in Wi-Fi mode and stay null otherwise. Each use of
        // them sits behind the same mode check.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            networkManager = SingletonManager.GetDiscusNetworkManager();
            networkInterp = CommonSingletonManager.GetNetworkInterpolationBase();
        }
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        GameModeSingleton.Instance.CurrentEvent = EventEnum.Discus;
        playerStatManager = DiscusPlayerStatManager.Instance;
        this.PausedStateChanged += new PausedStateChangedEventHandler(OnPauseStateChanged);
        characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
        PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
        // GameObject.Find needs scene objects with exactly these names; a missing one makes the
        // chained GetComponent call throw a NullReferenceException.
        startOfDiscusFieldPosition = GameObject.Find("StartOfDiscusFieldPosition").GetComponent(typeof(Transform)) as Transform;
        // Work out throw vector
        Vector3 throwStart = (GameObject.Find("StartOfThrow").GetComponent(typeof(Transform)) as Transform).position;
        Vector3 throwEnd = (GameObject.Find("EndOfThrow").GetComponent(typeof(Transform)) as Transform).position;
        // Work out throw force vector
        Vector3 throwVector = throwEnd - throwStart;
        // The magnitude is read before y is replaced, so the lift is 30% of the full start-to-end
        // length. For example, (0, 0, 10) becomes (0, 3, 10) and normalizes to about (0, 0.287,
        // 0.958), an elevation of about 16.7°. The local variable hides the field, so the result
        // is stored through the property.
        throwVector.y = throwVector.magnitude * 0.3f;

        throwVector.Normalize();
        ThrowVector = throwVector;
        

    }

    /// <summary>
    /// Velocity saved while the thrown discus is frozen for a pause. discusFrozen records that this
    /// class did the freezing.
    /// </summary>
    private Vector3 storeddiscusVelocity;
    private bool discusFrozen;

    private void OnPauseStateChanged(bool paused)
    {
        if (paused)
        {
            // Freezes only a thrown discus that is still simulated, by making it kinematic. On
            // unpause, discusFrozen makes sure only a discus frozen here gets its velocity back.
            if (DiscusHasBeenReleased && newDiscusManaer != null && !newDiscusManaer.rigidbody.isKinematic)
            {
                storeddiscusVelocity = newDiscusManaer.rigidbody.velocity;
                newDiscusManaer.rigidbody.isKinematic = true;
                discusFrozen = true;
            }
        }
        else if (discusFrozen)
        {
            discusFrozen = false;
            if (newDiscusManaer != null)
            {
                newDiscusManaer.rigidbody.isKinematic = false;
                newDiscusManaer.rigidbody.velocity = storeddiscusVelocity;
            }
        }
      
    }

    protected override void MyUpdate()
    {
        soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);
        // In these states the server broadcasts its timer and both endurance values every frame,
        // and a client overwrites its timer with the interpolated value before the state handling
        // below uses it.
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
                if (gameManager.IsServer)
                {
                    networkManager.SendPlayerPathTimerUpdate(playerState, PlayerPathTimer, playerStatManager.EventEndurance, playerStatManager.GameEndurance);
                }
                else
                {
                    networkInterp.UpdateValues();
                    PlayerPathTimer = networkInterp.PlayerPathTimer;
                }
            }
        }

        if (PlayerState == PlayerStateEnum.None)
        {
        }
        else if (PlayerState == PlayerStateEnum.Waiting)
        {
        }
        else if (PlayerState == PlayerStateEnum.Spinning)
        {
            animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            // Only a local game or the server drives the timer from input; a client keeps the
            // interpolated value set above.
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                if (inputManager.SpinPhase == SpinInputPhase.MoveToStart)
                {
                    if (PlayerPathTimer < 0.13f)
                    {
                        // Creeps toward the Phase1 start at 0.05 per second, so it takes about 2.6
                        // s from 0, and the last frame may step slightly past 0.13.
                        PlayerPathTimer += Time.deltaTime * 0.05f;
                    }
                }
                else if (inputManager.SpinPhase == SpinInputPhase.Phase1)
                {
                    // Each phase fills its own slice of the timer for a set amount of rotation:
                    // Phase1 goes from 0.13 to 0.27 over 270°, Phase2 from 0.33 to 0.48 over 360°,
                    // Phase3 from 0.51 to 0.97 over 900°, and PreThrow from 0.97 to 0.9945 over
                    // 180°. The timer jumps across the gaps between slices. A Throw phase that
                    // runs its full 270° ends in ThrowLate.
                    PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.13f, 0.27f, 270, 90f, true, playerStatManager.phaseOneSpeedContainer, SpinInputPhase.Phase2);
                }
                else if (inputManager.SpinPhase == SpinInputPhase.Phase2)
                {
                    PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.33f, 0.48f, 360, 90f, false, playerStatManager.phaseTwoSpeedContainer, SpinInputPhase.Phase3);
                }
                else if (inputManager.SpinPhase == SpinInputPhase.Phase3)
                {
                    PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.51f, 0.97f, 900f, 270f, true, playerStatManager.phaseThreeSpeedContainer, SpinInputPhase.PreThrow);
                }
                else if (inputManager.SpinPhase == SpinInputPhase.PreThrow)
                {
                    PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0.97f, 0.9945f, 180f, 90f, true, playerStatManager.phaseThreeSpeedContainer, SpinInputPhase.Throw);
                }
                else if (inputManager.SpinPhase == SpinInputPhase.Throw)
                {
                    PlayerPathTimer = GetTimePointFromPhaseAndFingerAngle(0f, 1f, 270f, 90f, true, playerStatManager.phaseThreeSpeedContainer, SpinInputPhase.TooFar);
                }
            }

            if (PlayerPathTimer > 0.6f)
            {
                // Past 0.6 the model's world position is copied every frame. OnPlayerStateChanged
                // also takes it once on entering Spinning.
                ActualPlayerModelLerped = ActualPlayerModel.transform.position;
            }
        }
        else if (PlayerState == PlayerStateEnum.Throwing)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                // discusReplaced makes the release happen once. OnPlayerStateChanged does not zero
                // the timer on entering Throwing, so a timer that is already past 0.1 from
                // spinning releases the discus on the first Throwing frame.
                if (!discusReplaced)
                {
                    if (PlayerPathTimer > 0.1f)
                    {
                        float currentThrowAngle = inputManager.GetAngleBetweenPhaseChangeAndReleasePoint(inputManager.FingerThrowReleasePoint);
                        float currentEnduranceFactor = playerStatManager.GetDiscusThrowFactor();
                        // The valid window wraps around 0°. An angle just above 0 or just below
                        // 360 is a success, and anything closer to 180° is a foul.
                        if (currentThrowAngle < DiscusConstants.AngleThatThrowIsValid || currentThrowAngle > 360f - DiscusConstants.AngleThatThrowIsValid)
                        {
                            CurrentThrowResult = ThrowResult.Success;
                        }
                        else
                        {
                            CurrentThrowResult = ThrowResult.Foul;
                        }
                        ReplaceDiscusWithReal(currentThrowAngle, currentEnduranceFactor);
                        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                        {
                            // Sends the angle and endurance factor so the peer can rebuild the
                            // same throw. The false flag marks it as not early.
                            networkManager.SendNewReleaseDiscusMessage(false, currentThrowAngle, currentEnduranceFactor);
                        }
                    }
                }
            }
            animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                // The check comes before the increment. On the frame that enters AfterThrow, the
                // state change zeroes the timer, and the increment that follows makes it start at
                // one deltaTime.
                if (PlayerPathTimer > 1f)
                {
                    PlayerState = PlayerStateEnum.AfterThrow;
                }
                PlayerPathTimer += Time.deltaTime;
            }
        }
        else if (PlayerState == PlayerStateEnum.AfterThrow)
        {
            animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                // The timer is held at about 1 until the thrown discus reports landing. The discus
                // always exists here, because Throwing created it once the timer passed 0.1.
                if (PlayerPathTimer > 1f)
                {
                    if (newDiscusManaer.DiscusHasLanded)
                    {
                        PlayerState = PlayerStateEnum.AfterLand;
                    }
                }
                else
                {
                    PlayerPathTimer += Time.deltaTime;
                }
            }
        }
        else if (PlayerState == PlayerStateEnum.AfterLand)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                // Only Success and Foul move on from here; Early and Late results reach Finished
                // through their own states.
                if (CurrentThrowResult == ThrowResult.Success)
                {
                    PlayerState = PlayerStateEnum.ThrowSuccess;
                }
                else if (CurrentThrowResult == ThrowResult.Foul)
                {
                    PlayerState = PlayerStateEnum.ThrowFailure;
                }
            }
        }
        else if (PlayerState == PlayerStateEnum.ThrowSuccess)
        {
            animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                if (PlayerPathTimer > 1f)
                {
                    PlayerState = PlayerStateEnum.Finished;
                }
                // At 0.4 per second the result animation takes about 2.5 s before Finished.
                PlayerPathTimer += Time.deltaTime * 0.4f;
            }
        }
        else if (PlayerState == PlayerStateEnum.ThrowFailure)
        {
            animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                if (PlayerPathTimer > 1f)
                {
                    PlayerState = PlayerStateEnum.Finished;
                }
                PlayerPathTimer += Time.deltaTime * 0.4f;
            }
        }
        else if (PlayerState == PlayerStateEnum.ThrowEarly)
        {
            // Runs at 0.2 per second, about 5 s in all. The animation is only fed while the timer
            // is at most 1, and clients feed it too while only the server changes state.
            if (PlayerPathTimer > 1f)
            {
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    PlayerState = PlayerStateEnum.Finished;
                }
            }
            else
            {
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            }
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                PlayerPathTimer += Time.deltaTime * 0.2f;
            }
        }
        else if (PlayerState == PlayerStateEnum.ThrowLate)
        {
            // Ends at 0.95 instead of 1, so about 4.75 s at 0.2 per second.
            if (PlayerPathTimer >= 0.95f)
            {
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    PlayerState = PlayerStateEnum.Finished;
                }
            }
            else
            {
                animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
            }
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                PlayerPathTimer += Time.deltaTime * 0.2f;
            }
        }
        else if (PlayerState == PlayerStateEnum.Finished)
        {

        }
    }

    /// <summary>
    /// Turns the change in finger angle since the last frame into progress through one spin phase
    /// and returns the timer value for it. The phase runs from firstPoint to secondPoint over
    /// maxangle degrees of rotation. When forward is true only decreasing angles count, otherwise
    /// only increasing ones.
    /// </summary>
    private float GetTimePointFromPhaseAndFingerAngle(float firstPoint, float secondPoint, float maxangle, float expectedAngle, bool forward, SpeedContainer speedContainer, SpinInputPhase nextPhase)
    {
        float difference = secondPoint - firstPoint;
        float fingerAngle = inputManager.FingerSpinAngle;
        if (previousAngle == -9000)
        {
            previousAngle = fingerAngle;
            return firstPoint;
        }

        float angleDifference = fingerAngle - previousAngle;
        // Wraps the difference into -180..180, so a move from 350° to 10° counts as +20°, not
        // -340°.
        if (angleDifference > 180f)
        {
            angleDifference -= 360f;
        }
        if (angleDifference < -180f)
        {
            angleDifference += 360f;
        }
        if (forward)
        {
            // Rotation the wrong way is dropped. A stalled or reversed finger is replaced by 100°
            // per second in the counted direction, for example 2° at a deltaTime of 0.02, so the
            // phase still completes without input.
            if (angleDifference > 0)
            {
                angleDifference = 0f;
            }
            // Must have stopped, try and move it on
            if (angleDifference == 0f)
            {
                angleDifference = -100f * Time.deltaTime;
            }
            cumulativeDifference -= angleDifference;
        }
        else
        {
            if (angleDifference < 0)
            {
                angleDifference = 0f;
            }
            // Must have stopped, try and move it on
            if (angleDifference == 0f)
            {
                angleDifference = 100f * Time.deltaTime;
            }
            cumulativeDifference += angleDifference;
        }

        float speedMultiplier = 6;

        angleDifference = angleDifference > 0f ? angleDifference : -angleDifference;
        // Adds the absolute step times deltaTime times 6 to the phase's speed container and counts
        // one sample, so a running total and a count are kept for each phase.
        speedContainer.speedTotal += angleDifference * Time.deltaTime * speedMultiplier;
        speedContainer.speedCount++;
        previousAngle = fingerAngle;
        // The phase is complete. A click plays only when leaving Phase1 or Phase2.
        if (cumulativeDifference >= maxangle)
        {
            if (inputManager.SpinPhase == SpinInputPhase.Phase1
                || inputManager.SpinPhase == SpinInputPhase.Phase2)
            {
                soundManager.PlaySpinFingerClick();
            }

            inputManager.SpinPhase = nextPhase;
            if (nextPhase == SpinInputPhase.TooFar)
            {
                // Going past the Throw phase means the release was late. Setting the state zeroes
                // the timer through OnPlayerStateChanged, and the returned 0 matches that.
                // cumulativeDifference is not cleared on this path; ResetPlayer clears it.
                PlayerState = PlayerStateEnum.ThrowLate;
                return 0f;
            }
            else
            {
                // Cleared so that the next phase counts from zero.
                cumulativeDifference = 0f;
                return secondPoint;
            }

        }


        // Linear interpolation within the slice. For example, in Phase3 with 450° counted out of
        // 900°, the result is 0.51 + 0.46 * 0.5 = 0.74.
        float factor = (cumulativeDifference / maxangle);

        return firstPoint + (difference * factor);
    }

    private PlayerStateEnum playerState;
    public PlayerStateEnum PlayerState
    {
        get
        {
            return playerState;
        }

        set
        {
            // Acts only on a real change. Local handlers run before the server sends the update,
            // so a handler that changes the state again, or calls TransitionGameState on Finished,
            // does so inside this setter.
            if (playerState != value)
            {
                playerState = value;
                if (PlayerStateChanged != null)
                {
                    PlayerStateChanged(playerState);
                }
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                {
                    if (gameManager.IsServer)
                    {
                        networkManager.SendPlayerStateUpdateMessage(PlayerState);
                    }
                }
            }
        }
    }

    private float playerPathTimer;
    public float PlayerPathTimer
    {
        get { return playerPathTimer; }
        set { playerPathTimer = value; }
    }
    


 

    /// <summary>
    /// PreGame removes both characters. Selection rebuilds the current one. InGame hooks input only
    /// locally or on the server, so clients never start a spin from their own input. PostGame
    /// destroys the thrown discus and unhooks everything.
    /// </summary>
    protected void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.None)
        {

        }
        else if (gameState == GameState.PreGame)
        {
            DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
            DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());

        }
        else if (gameState == GameState.Selection)
        {
            ResetPlayer();
        }
        else if (gameState == GameState.Countdown)
        {

        }
        else if (gameState == GameState.InGame)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                PlayerState = PlayerStateEnum.Waiting;
                inputManager.NewSwipeInput += new NewSwipeInputEventHandler(OnNewSwipeInput);
                inputManager.ThrowStartInput += new ThrowStartInputEventHandler(inputManager_ThrowStartInput);
            }

        }
        else if (gameState == GameState.PostGame)
        {
            if (newDiscusManaer != null)
            {
                Destroy(newDiscusManaer.gameObject);
                // Unity's Destroy takes effect at the end of the frame, so the object can still be
                // unhooked right after the call. A freshly built delegate unhooks because
                // delegates compare equal by target and method.
                newDiscusManaer.DiscusHasLandedEvent -= new DiscusHasLandedEventHandler(newDiscusManaer_DiscusHasLandedEvent);
            }
            inputManager.NewSwipeInput -= new NewSwipeInputEventHandler(OnNewSwipeInput);
            inputManager.ThrowStartInput -= new ThrowStartInputEventHandler(inputManager_ThrowStartInput);
        }
    }

    void inputManager_ThrowStartInput()
    {
        // Only Waiting moves to Spinning, so repeated throw-start input during an attempt is
        // ignored.
        if (PlayerState == PlayerStateEnum.Waiting)
        {
            PlayerState = PlayerStateEnum.Spinning;
        }
    }
    
    /// <summary>
    /// Launches a thrown discus with a fixed push that does not use ThrowVector or any angle. (-3,
    /// 0, 10) scaled by 0.3 gives (-0.9, 0, 3), which is then multiplied by the endurance factor.
    /// No landing handler is attached here, so the distance is not measured this way.
    /// </summary>
    public void ReplaceDiscusWithRealEarlyThrow(float throwFactor)
    {
        discusReplaced = true;
        UnityEngine.Object obj = Resources.Load("Events/Discus/Discus");
        GameObject discus = Instantiate(obj) as GameObject;
        newDiscusManaer = discus.GetComponent(typeof(DiscusDiscusManager)) as DiscusDiscusManager;
        newDiscusManaer.transform.position = discusManager.transform.position;
        newDiscusManaer.transform.rotation = discusManager.transform.rotation;

        Vector3 force = new Vector3(-3f, 0, 10f);
        force *= 0.3f;
        force *= throwFactor;
        newDiscusManaer.rigidbody.isKinematic = false;
        newDiscusManaer.rigidbody.AddForce(force);
        newDiscusManaer.rigidbody.AddTorque(0f, 0f, -50f);

        // Hides the discus in the hand so that only the physics copy is visible.
        discusManager.gameObject.active = false;
        DiscusHasBeenReleased = true;
    }

    public void ReplaceDiscusWithReal(float throwAngle, float throwFactor)
    {
        discusReplaced = true;
        UnityEngine.Object obj = Resources.Load("Events/Discus/Discus");
        GameObject discus = Instantiate(obj) as GameObject;
        newDiscusManaer = discus.GetComponent(typeof(DiscusDiscusManager)) as DiscusDiscusManager;
        newDiscusManaer.transform.position = discusManager.transform.position;
        newDiscusManaer.transform.rotation = discusManager.transform.rotation;

        // Work out force angle, which is the required angle in world space, plus the angle offset from the world space
        Vector3 force = ThrowVector;
        // Turns the unit ThrowVector about world up by the release angle. ForceMode.Force spreads
        // the push over one physics step, so its size equals throwFactor.
        Quaternion movementQuantern = Quaternion.AngleAxis(throwAngle, Vector3.up);
        force = movementQuantern * force;


        force *= throwFactor;
        newDiscusManaer.rigidbody.isKinematic = false;
        newDiscusManaer.rigidbody.AddForce(force, ForceMode.Force);
        newDiscusManaer.rigidbody.AddTorque(0f, 0f, -50f);

        discusManager.gameObject.active = false;
        DiscusHasBeenReleased = true;

        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
        {
            newDiscusManaer.DiscusHasLandedEvent += new DiscusHasLandedEventHandler(newDiscusManaer_DiscusHasLandedEvent);
        }
        else
        {
            // The server and a local game measure the distance on landing. A client marks the
            // attempt valid at once without listening for a landing.
            if (gameManager.IsServer)
            {
                newDiscusManaer.DiscusHasLandedEvent += new DiscusHasLandedEventHandler(newDiscusManaer_DiscusHasLandedEvent);
            }
            else
            {
                DistanceAttemptValid = true;
            }
        }
    }

    /// <summary>
    /// Degrees of rotation counted so far in the current spin phase.
    /// </summary>
    private float cumulativeDifference = 0;
    /// <summary>
    /// One-shot guard so that each attempt spawns only one thrown discus.
    /// </summary>
    private bool discusReplaced;

    void newDiscusManaer_DiscusHasLandedEvent()
    {
        DistanceAttempt = Vector3.Distance(startOfDiscusFieldPosition.position, newDiscusManaer.transform.position);
        DistanceAttemptValid = true;
    }

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {

        // Every state except Throwing starts its timer at 0, while Throwing carries on from the
        // spin timer.
        if (playerState != PlayerStateEnum.Throwing)
        {
            playerPathTimer = 0;
        }
        if (playerState == PlayerStateEnum.None)
        {

        }
        else if (playerState == PlayerStateEnum.Waiting)
        {

        }
        else if (playerState == PlayerStateEnum.Spinning)
        {
            ActualPlayerModelLerped = ActualPlayerModel.transform.position;
        }
        else if (playerState == PlayerStateEnum.Throwing)
        {


        }
        else if (playerState == PlayerStateEnum.AfterThrow)
        {

        }
        else if (playerState == PlayerStateEnum.ThrowSuccess)
        {

        }
        else if (playerState == PlayerStateEnum.ThrowFailure)
        {


        }
        else if (playerState == PlayerStateEnum.ThrowEarly)
        {
            // An early release spawns the discus at once with the fixed push. The server sends
            // true with angle 0, since the early throw uses no angle.
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                CurrentThrowResult = ThrowResult.Early;
                float currentEnduranceFactor = playerStatManager.GetDiscusThrowFactor();
                ReplaceDiscusWithRealEarlyThrow(currentEnduranceFactor);
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                {
                    networkManager.SendNewReleaseDiscusMessage(true, 0f, currentEnduranceFactor);
                }
            }
        }
        else if (playerState == PlayerStateEnum.ThrowLate)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                CurrentThrowResult = ThrowResult.Late;
            }
        }
        else if (playerState == PlayerStateEnum.Finished)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                // Reaching Finished hands control back to the game manager.
                gameManager.TransitionGameState();
            }
        }

    }







    private void OnNewSwipeInput()
    {

    }

    private void ResetPlayer()
    {
        playerStatManager.Reset();
        // Restoring the marker makes the first spin sample re-seed the angle instead of producing
        // a jump.
        previousAngle = -9000;
        cumulativeDifference = 0;
        DiscusHasBeenReleased = false;
        discusReplaced = false;
        DistanceAttempt = 0f;
        DistanceAttemptValid = false;
        
        // Single player always rebuilds player one. In multiplayer the other player's character is
        // removed and the current one is rebuilt from its own stats.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
        {
            DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
            CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
        }
        else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal || GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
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
    /// Builds the character under this object and attaches the components the rest of the class
    /// reads. ActualPlayerModel and SpinningDiscusPosition depend on the named bones below being
    /// found.
    /// </summary>
    private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
    {
        PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
        GameObject go = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
        go.name = currentPlayerEnum.ToString();
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(1.82589f, 0f, -1.852793f);
        go.transform.localRotation = Quaternion.identity;

        go.AddComponent(typeof(DiscusAnimationManager));
        // GetComponentInChildren includes the root object, so it finds the component that was just
        // added.
        animationManager = go.GetComponentInChildren(typeof(DiscusAnimationManager)) as DiscusAnimationManager;

        // Loop through bones and add models to the right ones
        foreach (Component component in go.GetComponentsInChildren(typeof(Transform)))
        {
            Transform boneTransform = component as Transform;
            if (boneTransform.name == "Bip01 Footsteps01")
            {
                // ActualPlayerModel reads from the PlayerModel put on this bone.
                boneTransform.gameObject.AddComponent(typeof(PlayerModel));
                playerModel = go.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
            }
            else if (boneTransform.name == "Bip01 R Hand01")
            {
                UnityEngine.Object obj = Resources.Load("Events/Discus/Discus", typeof(GameObject));
                GameObject discus = Instantiate(obj) as GameObject;
                discus.transform.parent = boneTransform;
                discus.transform.localPosition = new Vector3(-0.0661f, 0.0275f, 0.0179f);
                discus.transform.localRotation = Quaternion.identity;
                // The discus in the hand becomes discusManager. ReplaceDiscusWithReal copies its
                // pose at release.
                discusManager = discus.GetComponent(typeof(DiscusDiscusManager)) as DiscusDiscusManager;
            }
        }
    }

    private void DestroyCharacter(string characterName)
    {
        // Finds the character by the name CreateCharaacter gave it, and cleans up its animation
        // manager before destroying it.
        GameObject character = GameObject.Find(characterName);
        if (character != null)
        {
            (character.GetComponentInChildren(typeof(DiscusAnimationManager)) as DiscusAnimationManager).CleanUpForDestruction();
        }
        Destroy(character);
    }



}
