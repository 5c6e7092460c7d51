/*
 * Runs one pole-vault attempt for the local player as a per-frame state machine: swipe, stroke and
 * jump inputs move the player from idle through run-up, pole lowering, take-off and bar clearance
 * to a success or fail result. Each phase keeps a path timer that runs from 0 to 1. It drives the
 * character and pole animations and samples a footpath curve for the body position. When the timer
 * reaches 1, the next phase starts. The PlayerState setter raises PlayerStateChanged, and
 * OnPlayerStateChanged then resets the timer and applies the entry effects for that phase. In
 * Wi-Fi multiplayer only the server advances timers and states and broadcasts them; clients take
 * interpolated values instead.
 */
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;

public class PolevaultPlayerManager : ManagerBase, IPolevaultPlayerManager
{
    /// <summary>
    /// Caps how far the pole is nudged along x in each direction. TotalMovedLeft counts the nudge
    /// during IdelToReady and TotalMovedRight counts it during LowerPole.
    /// </summary>
    const float TotalToMove = 0.12f;




    /// <summary>
    /// Found once in Awake and used to build the character model for each attempt.
    /// </summary>
    private CharacterFactory characterFactory;

    private IGameManager gameManager;
    private IPolevaultSoundManager soundManager;
    private IPolevaultFootpathManager footpathManager;
    private IEquipmentManager equipmentManager;
    /// <summary>
    /// Assigned only in Wi-Fi multiplayer, as is networkManager. That is why every network call
    /// below sits behind a player-mode check.
    /// </summary>
    private NetworkInterpolationBase networkInterp;
    private PolevaultNetworkManager networkManager;
    private PolevaultPlayerStatManager playerStatManager;
    private PolevaultAnimationManager animationManager;
    /// <summary>
    /// Animation manager on the pole object, separate from animationManager on the character.
    /// CreatePolevaultPole replaces it each time a pole is built.
    /// </summary>
    private PolevaultAnimationManager poleVaultPoleAnimationManager;
    /// <summary>
    /// Component added to the character's footsteps bone in CreateCharaacter. ActualPlayerModel
    /// reads it, so it is only usable after a character has been created.
    /// </summary>
    private PlayerModel playerModel;
    private Transform startOfSandPit;
    /// <summary>
    /// Captured in Awake and restored by ResetPlayer before each attempt.
    /// </summary>
    private Vector3 startingPosition;
    private Vector3 nextPosition = Vector3.zero;
    /// <summary>
    /// Backs HeightAttempt. It holds the bar height only after GetAttempt has run for a valid jump,
    /// and it is 0 after a reset.
    /// </summary>
    private float distanceAttempt;
    private bool distanceAttemptValid;
    private bool hasJumped;
    private float TotalMovedLeft;
    private float TotalMovedRight;

    public event PlayerStateChangedEventHandler PlayerStateChanged;



    public GameObject RigidbodyPole { get; set; }

    /// <summary>
    /// Draws an editor icon at the player's position in the scene view. It has no effect at
    /// runtime.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position,"/Bezier/BezierControlPoint.png");
    }

    public Transform PlayerTransform
    {
        get
        {
            return transform;
        }
    }

    /// <summary>
    /// Throws if called before a character with the footsteps bone exists, because playerModel is
    /// only assigned in CreateCharaacter.
    /// </summary>
    public Transform ActualPlayerModel
    {
        get
        {
            return playerModel.transform;
        }
    }

    public float HeightAttempt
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
    /// Formats the stored height to two decimals, so 4.5 becomes "4.50m". When the attempt is not
    /// valid it gives "Foul" instead.
    /// </summary>
    public string DistanceAttemptString
    {
        get
        {
            if (DistanceAttemptValid)
            {
                return string.Format("{0:0.00}m", HeightAttempt);
            }
            else
            {
                return "Foul";
            }
        }
    }

    /// <summary>
    /// Set in NewJumpInput so that only the first jump press of an attempt counts. ResetPlayer
    /// clears it.
    /// </summary>
    public bool HasJumped
    {
        get
        {
            return hasJumped;
        }
        set
        {
            hasJumped = value;


        }
    }

    


    void Start()
    {

    }


    /// <summary>
    /// Connects the shared managers and subscribes to game-state and player-state events. The
    /// handlers run in subscription order whenever PlayerState changes. It also records the spawn
    /// position, which ResetPlayer returns the player to.
    /// </summary>
    void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        soundManager = SingletonManager.GetPolevaultSoundManager();
        footpathManager = SingletonManager.GetPolevaultFootpathManager();
        equipmentManager = SingletonManager.GetEquipmentManager();

        gameManager.GameStateChanged += OnGameStateChanged;

        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            networkManager = SingletonManager.GetPolevaultNetworkManager();
            networkInterp = CommonSingletonManager.GetNetworkInterpolationBase();
        }

        playerStatManager = PolevaultPlayerStatManager.Instance;

        GameModeSingleton.Instance.CurrentEvent = EventEnum.Polevault;

        this.PausedStateChanged += new PausedStateChangedEventHandler(OnPauseStateChanged);
        characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;

        PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);

        startingPosition = transform.position;

        startOfSandPit = GameObject.Find("StartOfSandPit").transform;

        // Only stores the current frame delta in AverageDeltaTime. Path timing itself uses
        // GetDeltaTime.
        UpdateAverageDeltaTime(Time.deltaTime);
    }

    void OnPauseStateChanged(bool paused)
    { 
    
    }

    /// <summary>
    /// In seconds. Once the bar has been touched, the server sends the bar pose at most about every
    /// 16th frame at 60 fps, because the accumulated time must exceed 0.25.
    /// </summary>
    public const float BarPositionUpdateTimerThreshold = 0.25f;
    public float BarPositionUpdateTimer { get; set; }


    /// <summary>
    /// Does nothing outside InGame. The state switch assumes every phase timer starts at 0, which
    /// OnPlayerStateChanged guarantees on each state change. If PlayerRunSpeedMaximum times
    /// ScoreTotal is 0, the run phases never advance and the player stops on the runway.
    /// </summary>
    protected override void MyUpdate()
    {

        if (gameManager.CurrentGameState != GameState.InGame)
        {
            return;
        }

       
        



        //if this is a multiplayer game and if this small is the server, update everyone else....
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
           

            if (gameManager.IsServer)
            {

                // Sent every frame while in game, so clients always have the latest timer, score
                // and endurance values to interpolate.
                networkManager.SendPlayerPathTimerUpdate(this.playerState, this.PlayerPathTimer, playerStatManager.ScoreTotal, playerStatManager.EventEndurance, playerStatManager.GameEndurance);

                if (equipmentManager.BarHasBeenTouchedByPlayer)
                {
                    BarPositionUpdateTimer += Time.deltaTime;

                    if(BarPositionUpdateTimer > BarPositionUpdateTimerThreshold)
                    {
                        networkManager.SendBarPositionMessage(equipmentManager.BarPosition, equipmentManager.BarRotation);
                        BarPositionUpdateTimer = 0;
                    }
                }


            }
            else
            {
                // Clients never advance the timer or change state themselves. They overwrite the
                // timer and score with the interpolated server values, and state changes come
                // through network messages.
                networkInterp.UpdateValues();
                playerStatManager.ScoreTotal = networkInterp.ScoreTotal;
                this.PlayerPathTimer = networkInterp.PlayerPathTimer;

            }
        }



        // Sound curves follow the same timer and state as the visuals, so they stay in step on
        // both server and clients.
        soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);


        switch (PlayerState)
        {

            case PlayerStateEnum.None:
                break;

            case PlayerStateEnum.Idle:

                break;

            case PlayerStateEnum.IdelToReady:

                playerStatManager.UpdatePerformanceStats();

                // Uses a strict greater-than, unlike the other phases' >= 1. A timer of exactly 1
                // keeps IdelToReady for one more frame.
                if (playerPathTimer > 1)
                {

                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {

                        PlayerState = PlayerStateEnum.Running;
                    }
                }
                else
                {
                    // After 65% of the ready animation the pole slides toward +x at 0.12 units per
                    // second until 0.12 has accumulated. At 60 fps that is about 0.002 per frame,
                    // taking about 1 s. The final step can overshoot the cap by one frame's
                    // amount.
                    if (PlayerPathTimer > 0.65 && TotalMovedLeft < TotalToMove)
                    {

                        float amountToMove = TotalToMove * Time.deltaTime;
                        
                        TotalMovedLeft += amountToMove;
                        poleVaultPoleAnimationManager.transform.position += new Vector3(amountToMove, 0, 0);
                    }




                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);

                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {



                        // Before the threshold in PolevaultConstants the wind-up runs at a fixed
                        // 0.4 per second, so it takes about 2.5 s to cover the whole phase. After
                        // that point the rate scales with the player's score.
                        if (PlayerPathTimer < PolevaultConstants.PointThatReadyToRunStartsRunning)
                        {
                            PlayerPathTimer += GetDeltaTime() * 0.4f;
                        }
                        else
                        {
                            PlayerPathTimer += GetDeltaTime() * (PolevaultConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotal) * 1.3f;
                        }
                    }
                }
                break;

            case PlayerStateEnum.Running:
                playerStatManager.UpdatePerformanceStats();

                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerState = PlayerStateEnum.LowerPole;
                    }
                }
                else
                {
                    // The animation receives six times the path progress while the body position
                    // uses the plain progress on the footpath curve.
                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer * 6);
                    poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer* 6);
                    nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
                    transform.position = nextPosition;

                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        // Example rate: if PlayerRunSpeedMaximum times ScoreTotal is 0.5, the
                        // timer gains 0.9 per second and the run-up lasts about 1.1 s. Stroke
                        // input changes ScoreTotal through the stat manager, so the pace tracks
                        // performance.
                        PlayerPathTimer += GetDeltaTime() * (PolevaultConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotal) * 1.8f;
                    }
                }

                break;

            case PlayerStateEnum.LowerPole:
                playerStatManager.UpdatePerformanceStats();

                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerState = PlayerStateEnum.RunningPole;
                    }
                }
                else
                {
                    // After 49% of the phase the pole slides back toward -x at five times the
                    // earlier rate, 0.6 units per second, reaching the 0.12 cap in about 0.2 s.
                    // The -0.1 shift applied when LowerPole is entered is separate from this.
                    if (PlayerPathTimer > 0.49 && TotalMovedRight < TotalToMove)
                    {

                        float amountToMove = TotalToMove * Time.deltaTime * 5;

                        TotalMovedRight += amountToMove;
                        poleVaultPoleAnimationManager.transform.position += new Vector3(-amountToMove, 0, 0);
                    }
                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
                    transform.position = nextPosition;


                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        // The factor of 6 makes pole lowering the quickest of the score-driven
                        // phases. With the example product of 0.5 it lasts about a third of a
                        // second.
                        PlayerPathTimer += GetDeltaTime() * (PolevaultConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotal) * 6;
                    }
                }
                break;

            case PlayerStateEnum.RunningPole:
                playerStatManager.UpdatePerformanceStats();

                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {

                        // Reaching the end of the pole run without a valid jump press leads to
                        // JumpLate rather than a jump.
                        PlayerState = PlayerStateEnum.JumpLate;
                    }
                }
                else
                {

                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer*4);
                    poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer * 4);
                    nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
                    transform.position = nextPosition;

                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerPathTimer += GetDeltaTime() * (PolevaultConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotal) * 1.6f;
                    }
                }

                break;





            // Unlike the run phases, take-off does not update performance stats. Its fixed rate of
            // 0.8 per second makes it last about 1.25 s whatever the score.
            case PlayerStateEnum.StartJump:
                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerState = PlayerStateEnum.JumpOver;
                    }
                }
                else
                {
                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
                    transform.position = nextPosition;

                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerPathTimer += GetDeltaTime() * 0.8f;
                    }
                }
                break;

            case PlayerStateEnum.JumpOver:
                playerStatManager.UpdatePerformanceStats();

                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {

                        // if bar hasn't fallen off, we have jumped high enough and done it in the right technique then success. Otherwise default to a fail
                        if (!BarHasFallenOff && HasJumpedOverBarProperly && !HasJumpedUnderBar)
                        {
                            ValidJump = true;
                            PlayerState = PlayerStateEnum.JumpSuccess;

                        }
                        else
                        {
                            ValidJump = false;
                            PlayerState = PlayerStateEnum.JumpFail;
                        }
                    }
                }
                else
                {
                    // The pole is not animated here because entering JumpOver turned it into a
                    // physics object.
                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);

                    nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);


                    // A fixed offset from the curve position places the body during bar clearance.
                    // At 0.7 per second this phase lasts about 1.4 s.
                    transform.position = nextPosition + new Vector3(0.3f, -6f, 5.3f);

                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerPathTimer += GetDeltaTime() * 0.7f;
                    }
                }
                break;

            case PlayerStateEnum.JumpSuccess:
                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                      
                        PlayerState = PlayerStateEnum.Finished;
                    }
                }
                else
                {

                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);


                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        // Outcome phases all run at 0.3 per second, about 3.3 s, before Finished
                        // hands control back to the game manager.
                        PlayerPathTimer += GetDeltaTime() * 0.3f;
                    }
                }
                break;

            case PlayerStateEnum.JumpFail:
                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {

                        PlayerState = PlayerStateEnum.Finished;
                    }
                }
                else
                {

                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);


                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerPathTimer += GetDeltaTime() * 0.3f;
                    }
                }

                break;

            case PlayerStateEnum.JumpEarly:
                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {

                        PlayerState = PlayerStateEnum.Finished;
                    }
                }
                else
                {

                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);


                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerPathTimer += GetDeltaTime() * 0.3f;
                    }
                }
                break;

            case PlayerStateEnum.JumpLate:
                if (PlayerPathTimer >= 1.0f)
                {
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {

                        PlayerState = PlayerStateEnum.Finished;
                    }
                }
                else
                {
                    // The pole becomes a physics object once, 62% of the way through the late-jump
                    // animation. After that the flag stops the pole animation so that the pole's
                    // animation does not override the physics body.
                    if (PlayerPathTimer >= 0.62 && !HasTurnedPoleToRigidbody)
                    {
                        RigidbodyPole =  PolevaultPole.TurnToRigidbody();
                        HasTurnedPoleToRigidbody = true;
                    }

                    if (!HasTurnedPoleToRigidbody) {
                        poleVaultPoleAnimationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    }
                    animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
                    
                    if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                    {
                        PlayerPathTimer += GetDeltaTime() * 0.3f;
                    }
                }
                break;

             default:
                break;

        }
    }

    public bool HasTurnedPoleToRigidbody { get; set; }

    PlayerStateEnum playerState;
    /// <summary>
    /// Assigning the same state again does nothing. Because of that, setting Idle when the game
    /// enters InGame raises no event if the player is already Idle.
    /// </summary>
    public PlayerStateEnum PlayerState
    {
        get
        {
            return playerState;
        }
        set
        {
            if (playerState != value)//this might cause issues on the server...
            {
                print("Changing Player State to " + value);
                playerState = value;

                // Local handlers run before the network send, so the OnPlayerStateChanged effects
                // are already in place when the message is built. These include the snapped run-up
                // position and the jump height computed for StartJump.
                if (this.PlayerStateChanged != null)
                {
                    this.PlayerStateChanged(playerState);
                }

                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer)
                {
                    networkManager.SendPlayerStateUpdateMessage(this.PlayerState, transform.position, this.DistanceToAlterCurves);
                }
            }

        }
    }

    /// <summary>
    /// Read live from the equipment manager, so the value can change while the bar is still moving.
    /// </summary>
    public bool BarHasFallenOff
    {
        get
        {
            return equipmentManager.HasBarFallenOff();
        }
    }

    private float playerPathTimer;
    public float PlayerPathTimer
    {
        get
        {
            return playerPathTimer;
        }
        set
        {
            this.playerPathTimer = value;
        }
    }







    /// <summary>
    /// PreGame removes both possible characters and the pole, Selection rebuilds the current player
    /// through ResetPlayer, and InGame starts the attempt at Idle.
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
                if (PolevaultPole != null)
                {
                    Destroy(PolevaultPole.gameObject);
                }
                break;

            case GameState.Selection:
                ResetPlayer();
                break;

            case GameState.InGame:
                PlayerState = PlayerStateEnum.Idle;
                break;

            case GameState.PostGame:
                break;

        }
    }

    /// <summary>
    /// Records the bar height at the moment of the call as the attempt's result. GetAttempt calls
    /// it only for valid jumps.
    /// </summary>
    private void CalculateAttemptScore()
    {

        HeightAttempt = equipmentManager.CurrentBarHeight;
        DistanceAttemptValid = true;


    }


    /// <summary>
    /// Height added to the footpath curve at take-off and removed again at JumpOver. On clients it
    /// arrives through SetParametersBeforeNetworkPlayerState instead of being computed locally.
    /// </summary>
    public float DistanceToAlterCurves { get; set; }
    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        // Every phase timer restarts at 0 on each state change. The MyUpdate switch relies on this
        // to measure progress through the new phase.
        playerPathTimer = 0;

        switch (playerState)
        {

            case PlayerStateEnum.None:
                break;


            case PlayerStateEnum.Running:


                // Snaps the body to the start of the run-up curve. ValidJump is cleared here so
                // that a jump only counts if NewJumpInput sets it again.
                transform.position = footpathManager.GetPositionAtTime(0, PlayerStateEnum.Running);

                ValidJump = false;

                break;

            case PlayerStateEnum.StartJump:


                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                {
                    // Only the server or a local game asks the stat manager for the jump height.
                    // On clients the value must already have arrived with the state message.
                    DistanceToAlterCurves = playerStatManager.GetJumpHeightValue();
                }

                footpathManager.AdjustHeightOfCurve(DistanceToAlterCurves, PlayerState);



                // The take-off curve is moved to the model's ground position (height dropped to 0)
                // so that the flight starts under the body wherever the run-up ended.
                footpathManager.RepositionCurve(FlattenPosition(ActualPlayerModel.position), PlayerState, true);


                break;


            case PlayerStateEnum.LowerPole:

                // A one-off shift of -0.1 along x when lowering starts. This is in addition to the
                // gradual nudge during LowerPole.
                poleVaultPoleAnimationManager.transform.position += new Vector3(-0.1f, 0, 0);
                

                break;


            case PlayerStateEnum.JumpOver:

                // Releases the pole as a physics object and pushes it with an impulse of 5 along
                // z.
                RigidbodyPole = PolevaultPole.TurnToRigidbody();

                RigidbodyPole.rigidbody.AddForce(new Vector3(0, 0, 5), ForceMode.Impulse);
                // Subtracting the same amount undoes the raise applied at StartJump. This time the
                // curve is repositioned to the model's full position, height included.
                footpathManager.AdjustHeightOfCurve(-DistanceToAlterCurves, PlayerState);


                footpathManager.RepositionCurve(ActualPlayerModel.position, PlayerState, true);



                break;


            case PlayerStateEnum.JumpSuccess:

                equipmentManager.LockBarPosition();

                break;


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



    /// <summary>
    /// Keeps x and z but sets y to 0, so (2, 3, 4) becomes (2, 0, 4).
    /// </summary>
    Vector3 FlattenPosition(Vector3 realVector)
    {
        return new Vector3(realVector.x, 0, realVector.z);
    }



    /// <summary>
    /// A swipe only starts the attempt from Idle during play. Swipes at any other time are ignored.
    /// </summary>
    public void NewSwipeInput()
    {
        if (gameManager.CurrentGameState == GameState.InGame && PlayerState == PlayerStateEnum.Idle)
        {
            PlayerState = PlayerStateEnum.IdelToReady;
        }
    }


    /// <summary>
    /// Stroke input affects scoring only during the three run phases. Input at any other time is
    /// dropped.
    /// </summary>
    public void NewStrokeInput(float distance, float time)
    {

        if (PlayerState == PlayerStateEnum.Running || PlayerState == PlayerStateEnum.LowerPole || PlayerState == PlayerStateEnum.RunningPole)
        {
            playerStatManager.OnNewStrokeInput(distance, time);
        }
    }

    public void NewJumpInput()
    {
        if (gameManager.CurrentGameState == GameState.InGame && PlayerState == PlayerStateEnum.RunningPole && !HasJumped)
        {

            // A press before the minimum runway point gives JumpEarly, which ends as an invalid
            // attempt. Any later press during RunningPole marks the jump valid and starts
            // take-off. In both cases HasJumped blocks further presses.
            if (PlayerState == PlayerStateEnum.RunningPole && PlayerPathTimer < PolevaultConstants.MinimumPointThatJumpIsValidOnRunup)
            {

                PlayerState = PlayerStateEnum.JumpEarly;

            }
            else
            {

                ValidJump = true;


                PlayerState = PlayerStateEnum.StartJump;

            }
            HasJumped = true;
        }
    }

    

    /// <summary>
    /// Clears the per-attempt flags and pole-nudge counters, rebuilds the character for whoever is
    /// playing, and returns the body to its spawn point. ResetToIdle must come after character
    /// creation because CreateCharaacter replaces animationManager.
    /// </summary>
    void ResetPlayer()
    {
        HeightAttempt = 0;
        DistanceAttemptValid = false;
        HasJumpedOverBarProperly = false;
        HasTurnedPoleToRigidbody = false;
        HasJumpedUnderBar = false;
        TotalMovedLeft = 0;
        TotalMovedRight = 0;


        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
        {
            DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
            CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
        }
        else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal || GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {

            // In two-player modes the other player's character is removed and the current one is
            // created with that player's stats.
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



        //give the player a first real position.
        transform.position = startingPosition;

        playerPathTimer = 0;

        footpathManager.ResetHeight();

        playerStatManager.Reset();

        animationManager.ResetToIdle();

        HasJumped = false;
    }

    /// <summary>
    /// The created object is named after the player enum so that DestroyCharacter can find it later
    /// with GameObject.Find. It is parented to this object at zero local offset and rotation, so it
    /// moves with the path-driven transform.
    /// </summary>
    void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
    {

        PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);


        GameObject player = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);

        player.name= currentPlayerEnum.ToString();
        player.transform.parent = transform;//make it a child of the character...

        player.transform.localPosition = new Vector3(0, 0, 0);
        player.transform.localRotation = Quaternion.identity;

        //add an animation controller
        player.AddComponent(typeof(PolevaultAnimationManager));

        animationManager = player.GetComponentInChildren(typeof(PolevaultAnimationManager)) as PolevaultAnimationManager;


        //Add a player model, which always has the actual physical position
        Component[] charComponents = player.GetComponentsInChildren(typeof(Transform));

        foreach (Component component in charComponents)
        {
            Transform charComponent = component as Transform;
            // Only the child named "Bip01 Footsteps01" receives the PlayerModel component. If no
            // such child exists, playerModel keeps its earlier value.
            if(charComponent.name == "Bip01 Footsteps01")
            {
                charComponent.gameObject.AddComponent(typeof(PlayerModel));
                playerModel = player.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
                break;
            }

        }
        

        CreatePolevaultPole();
    }



    public PolevaultPoleManager PolevaultPole
    {
        get;
        set;
    }


    /// <summary>
    /// Builds the pole as a child of the player. It copies the eleven named clips, one for each
    /// pole phase, from a separate animation source object, then deletes that source. After that it
    /// adds the pole manager and a pole animation manager.
    /// </summary>
    void CreatePolevaultPole()
    {

        Object polePrefab = Resources.Load("Events/Polevault/pole_vault_pole", typeof(GameObject));

        GameObject polePrefabClone = Instantiate(polePrefab) as GameObject;

        polePrefabClone.transform.parent = transform;//make it a child of the character...
        polePrefabClone.transform.localPosition = new Vector3(0, 0, 0);
        polePrefabClone.transform.localRotation = Quaternion.identity;




        Object clipSource = Resources.Load("Characters/Anims/pole_vault_pole_anim", typeof(GameObject));

        GameObject clipSourceClone = Instantiate(clipSource) as GameObject;

        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_idle");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_idle_to_start");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_run_loop");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_lower_pole");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_pole_down_loop");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_start_jump");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_jump_over");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_jump_success");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_jump_fail");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_jump_early");
        AddAnimationClip(polePrefabClone, clipSourceClone, "pv_jump_late");

        Destroy(clipSourceClone);

        polePrefabClone.AddComponent(typeof(PolevaultPoleManager));


        PolevaultPole = polePrefabClone.GetComponentInChildren(typeof(PolevaultPoleManager)) as PolevaultPoleManager;

        polePrefabClone.AddComponent(typeof(PolevaultAnimationManager));

        poleVaultPoleAnimationManager = polePrefabClone.GetComponentInChildren(typeof(PolevaultAnimationManager)) as PolevaultAnimationManager;
        

    }


    /// <summary>
    /// Copies a clip from one object's Animation component to another's under the same name. The
    /// name must exist on the source.
    /// </summary>
    void AddAnimationClip(GameObject toAddTo, GameObject clipSource, string animationString)
    {

        AnimationClip clipToAdd = clipSource.animation.GetClip(animationString);
        toAddTo.animation.AddClip(clipToAdd, animationString);

    }

    public bool HasJumpedOverBarProperly { get; set; }
    public bool HasJumpedUnderBar { get; set; }

    /// <summary>
    /// Private and parameterless, so it can be reached by name through Unity's SendMessage from the
    /// bar colliders. It is cleared in ResetPlayer.
    /// </summary>
    private void HitOverBarColliderMessageReceiver()
    {
        HasJumpedOverBarProperly = true;
    }

    private void HitUnderBarColliderMessageReceiver()
    {
        HasJumpedUnderBar = true;
    }


    /// <summary>
    /// Looks up the character by name and cleans up its animation manager before destroying it. It
    /// also removes the current pole and any physics pole, whichever character name is given.
    /// </summary>
    void DestroyCharacter(string characterName)
    {
        GameObject gameObjectToDestroy = GameObject.Find(characterName);



        if (gameObjectToDestroy != null)
        {
            PolevaultAnimationManager polevaultAnimationManager = gameObjectToDestroy.GetComponentInChildren(typeof(PolevaultAnimationManager)) as PolevaultAnimationManager;

            polevaultAnimationManager.CleanUpForDestruction();
        }


        if (poleVaultPoleAnimationManager != null)
        {

            poleVaultPoleAnimationManager.CleanUpForDestruction();
            Destroy(PolevaultPole.gameObject);
        }

        if (RigidbodyPole != null) { Destroy(RigidbodyPole); }
        Destroy(gameObjectToDestroy);
    }


    private bool validJump = false;
    public bool ValidJump
    {
        get
        {
            return validJump;
        }
        set
        {
            validJump = value;
        }
    
    }

    /// <summary>
    /// Returns the bar height with success only when the jump was judged valid. Early, late and
    /// failed jumps give 0 and false.
    /// </summary>
    public ValueSuccessAttempt GetAttempt()
    {
        if (ValidJump)
        {

            CalculateAttemptScore();
            return new ValueSuccessAttempt(HeightAttempt, true);
        }
        else
        {
            return new ValueSuccessAttempt(0, false);
        }


    }

    public float PlayerScore
    {
        get
        {
            return playerStatManager.ScoreTotal;
        }
    }


    private void UpdateAverageDeltaTime(float deltaTime)
    {
        this.AverageDeltaTime = deltaTime;

    }

    private float AverageDeltaTimeTotal { get; set; }
    int AverageDeltaTimeCount { get; set; }

    public float AverageDeltaTime { get; set; }


    /// <summary>
    /// Every path timer increment goes through this single point, which currently uses the raw
    /// frame delta.
    /// </summary>
    public float GetDeltaTime()
    {
        return Time.deltaTime;
    }


    /// <summary>
    /// Used on clients to place the body and set the curve offset that the StartJump handler reads.
    /// The offset must be set before the matching state change arrives.
    /// </summary>
    public void SetParametersBeforeNetworkPlayerState(Vector3 newPosition, float distanceToAlterCurve)
    {
        transform.position = newPosition;
        DistanceToAlterCurves = distanceToAlterCurve;
    }
}
