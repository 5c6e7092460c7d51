/*
 * Turns touch input into the discus spin. While the player is Waiting, a touch that begins inside
 * validSpinStartArea sets the player to Spinning, records that finger and starts
 * SpinningInputCoroutine. The coroutine follows that finger on each fixed step: it moves the spin
 * phase from MoveToStart to Phase1 once the finger reaches StartBoundingBox, then stores the
 * finger's angle around the screen centre in FingerSpinAngle. Lifting the finger in PreThrow sets
 * ThrowEarly, and lifting it in Throw records the release point and sets Throwing. Phase changes
 * are announced through SpinInputPhaseChanged, and each Selection state puts the phase back to
 * MoveToStart.
 */
using System.Collections;
using DiscusEvent;
using Common;
using Common.InGame;
using UnityEngine;

public class DiscusInputManager : InputManagerBase, IDiscusInputManager
{
    // Radius for having your finger on the circle, and having the angle read
    private const float fingerSpace = 100f;
    private const float doubleFingerSpace = 200;

    // Singletons
    private DiscusEvent.IDiscusPlayerManager playerManager;
    private IDiscusSoundManager soundManager;
        
    // Spinning Variables
    private bool SpinningInputCoroutineInProgress = false;
    private float fingerSpinAngle;
    private Vector2 fingerThrowReleasePoint;
    /// <summary>
    /// Screen-space rects tested with Rect.Contains against touch positions. The start area spans x
    /// 384 to 640 and y 200 to 550, and StartBoundingBox spans x 426 to 596.4 and y 480 to 672. The
    /// release area covers the full width, with a y range starting at ScreenHeightHalf and
    /// ScreenHeightHalf tall.
    /// </summary>
    private Rect validSpinStartArea = new Rect(384f, 200f, 256f, 350f);
    private Rect StartBoundingBox = new Rect(426f, 480f, 170.4f, 192f);
    private Rect validReleaseArea = new Rect(0f, Constants.ScreenHeightHalf, Constants.ScreenWidth, Constants.ScreenHeightHalf);
    private DiscusEvent.SpinInputPhase spinPhase;
    // stores the finger id of the player that started the spin
    int SpinningFingerId;
    private float spinSpeed = 0.3f;
    // Left/right Swipe Variables
    private float rightSwipeDistance = 0;

    // Spin is Valid, for later dismissal
    private bool spinIsValid;
    public event NewSwipeInputEventHandler NewSwipeInput;
    public event ThrowStartInputEventHandler ThrowStartInput;
    /// <summary>
    /// Raised by the SpinPhase setter only when the phase really changes; DiscusGuiManager
    /// subscribes to it to choose instruction pages.
    /// </summary>
    public event DiscusEvent.SpinInputPhaseChangedEventHandler SpinInputPhaseChanged;
    // Awake
    void Awake()
    {
        // setup the event handlers
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = DiscusEvent.SingletonManager.GetPlayerManager();
        soundManager = DiscusEvent.SingletonManager.GetDiscusSoundManager();

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
    }

    void OnPlayerStateChanged(DiscusEvent.PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.Spinning:
                break;
            case PlayerStateEnum.Throwing:
                // Stopping by name works because the coroutine was started with the string
                // overload of StartCoroutine. Clearing the flag lets a later Waiting state start a
                // new one.
                StopCoroutine("SpinningInputCoroutine");
                SpinningInputCoroutineInProgress = false;
                break;
            case PlayerStateEnum.AfterThrow:
                break;
            case PlayerStateEnum.AfterLand:
                break;
            case PlayerStateEnum.ThrowSuccess:
                break;
            case PlayerStateEnum.ThrowFailure:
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

    void OnGameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.NewGame:
                break;
            case GameState.LoadGame:
                break;
            case GameState.PreGame:
                break;
            case GameState.Selection:
                // Each Selection returns the angle to 0 and the phase to MoveToStart.
                ResetManager();
                break;
            case GameState.Countdown:
                break;
            case GameState.InGame:
                break;
            case GameState.PostGame:
                break;
            case GameState.EventSummary:
                break;
            default:
                break;
        }
    }

    private void ResetManager()
    {
        FingerSpinAngle = 0.0f;
        // Going through the property raises SpinInputPhaseChanged only if the phase was not
        // already MoveToStart.
        SpinPhase = SpinInputPhase.MoveToStart;
    }

#region Properties

    /// <summary>
    /// Gets or sets the finger spin angle.
    /// </summary>
    public float FingerSpinAngle
    {
        get { return fingerSpinAngle; }
        set
        {
            fingerSpinAngle = value;
        }
    }

    public Vector2 FingerThrowReleasePoint 
    { 
        get { return fingerThrowReleasePoint;}
	    set { fingerThrowReleasePoint = value; }
    }

    public SpinInputPhase SpinPhase
    {
        get { return spinPhase; }
        set
        {
            // Equal values are ignored, so the event fires once per real transition and its
            // handlers are not re-run for the same phase.
            if (spinPhase != value)
            {
                spinPhase = value;
                if (this.SpinInputPhaseChanged != null)
                {
                    SpinInputPhaseChanged(value);
                }
            }
        }
    }

#endregion

#region Utility Methods

    /// <summary>
    /// Wraps by at most one turn. Inputs in (-360, 720) come out in [0, 360), e.g. -30 becomes 330
    /// and 360 becomes 0, but values further out stay outside that range.
    /// </summary>
    private float LimitAngleTo360(float angle)
    {
        if (angle < 0f)
        {
            angle += 360f;
        }

        if (angle >= 360f)
        {
            angle -= 360f;
        }
        return angle;
    }

    // Find the angle between the point and the center of the screen.
    public float GetAngleBetweenPointAndCentre(Vector2 point)
    {
        // Vector of current point and centre of screen.
        Vector2 DistanceBetweenPointAndCentre = new Vector2(point.x - Constants.ScreenWidthHalf, (Constants.ScreenHeight - point.y) - Constants.ScreenHeightHalf);
        // Angle Vector 
        Vector2 AngleUpVector = new Vector2(0f, 1f);
        //Normalize the point x and y
        point *= (1f / DistanceBetweenPointAndCentre.magnitude);
        // Get the angle in radians
        float segmentRadians = Mathf.Atan2(DistanceBetweenPointAndCentre.y, DistanceBetweenPointAndCentre.x) -
                                    Mathf.Atan2(AngleUpVector.y, AngleUpVector.x);
        // Change angle to degress and adjust it so it is always 0-360.
        float angle = segmentRadians * 57.2957795f + 180f;
        // Subtracting the up vector's angle and adding 180 gives degrees in (-90, 270], counted
        // from a vector pointing straight down. (0,-d) gives 0, (d,0) gives 90, (0,d) gives 180
        // and (-d,0) gives 270, while (-d,-d) gives -45, which the wrap turns into 315.
        angle = LimitAngleTo360(angle);

        return angle;
    }

    /// <summary>
    /// Uses the same angle scheme as GetAngleBetweenPointAndCentre, except that the vertical
    /// component is ScreenHeightHalf minus point.y instead of ScreenHeight minus point.y minus
    /// ScreenHeightHalf.
    /// </summary>
    public float GetAngleBetweenPhaseChangeAndReleasePoint(Vector2 point)
    {
        // Vector of current point and centre of screen.
        Vector2 DistanceBetweenPointAndCentre = new Vector2(point.x - Constants.ScreenWidthHalf, (Constants.ScreenHeightHalf) - point.y);
        // Angle Vector 
        Vector2 AngleUpVector = new Vector2(0f, 1f);
        //Normalize the point x and y
        point *= (1f / DistanceBetweenPointAndCentre.magnitude);
        // Get the angle in radians
        float segmentRadians = Mathf.Atan2(DistanceBetweenPointAndCentre.y, DistanceBetweenPointAndCentre.x) -
                                    Mathf.Atan2(AngleUpVector.y, AngleUpVector.x);

        // Change angle to degress and adjust it so it is always 0-360.
        float angle = segmentRadians * 57.2957795f + 180f;
        angle = LimitAngleTo360(angle);

        return angle;
    }

#endregion

#region Update Methods

    /// <summary>
    /// Routes spin input by player state: Waiting looks for a starting touch, and Spinning lets a
    /// fresh touch restart tracking. Other states take no spin input here.
    /// </summary>
    protected override void ProcessAllInGameInput()
    {
        if (playerManager.PlayerState == PlayerStateEnum.Waiting)
        {
            SpinningGameInput(true);
        }
        else if (playerManager.PlayerState == PlayerStateEnum.Spinning)
        {
            SpinningGameInput(false);
        }
    }

    private void SpinningGameInput(bool startingTouch)
    {
        // Only one spin coroutine runs at a time; new touches are ignored while it is in progress.
        if (!SpinningInputCoroutineInProgress)
        {
            int numberOfFingers = Input.touchCount;
            
            foreach(Touch t in Input.touches)
            {
                if (t.phase == UnityEngine.TouchPhase.Began)
                {
                    if (startingTouch)
                    {
                        // Only a Began touch inside validSpinStartArea starts a spin, e.g. (500,
                        // 300) qualifies and (700, 300) does not. The first qualifying touch wins
                        // and the loop stops there.
                        if (validSpinStartArea.Contains(t.position))
                        {
                            playerManager.PlayerState = PlayerStateEnum.Spinning;
                            SpinningFingerId = t.fingerId;
                            StartCoroutine("SpinningInputCoroutine");
                            break;
                        }
                    }
                    else
                    {
                        // While already Spinning, any new Began touch restarts the coroutine
                        // without changing SpinningFingerId, so tracking resumes only if the
                        // recorded finger is still among the touches.
                        StartCoroutine("SpinningInputCoroutine");
                        break;
                    }
                }
            }
        }
    }

    private IEnumerator SpinningInputCoroutine()
    {
        SpinningInputCoroutineInProgress = true;

        bool found = true;
        // Loops while the recorded finger is in Began, Moved or Stationary. When that finger ends,
        // is cancelled or is missing from Input.touches, found stays false and the coroutine exits
        // after one more wait.
        while (found)
        {
            found = false;
            
            foreach(Touch touch in Input.touches)
            {
	            if (touch.fingerId == SpinningFingerId)
	            {
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                    {
                        found = true;
                        ProcessSpinningTouch(touch);
                        break;
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        // The outcome depends on the phase at release: PreThrow gives an early
                        // throw and Throw gives a throw. Any earlier phase just ends tracking,
                        // leaving the player Spinning.
                        if (SpinPhase == SpinInputPhase.PreThrow)
                        {
                            playerManager.PlayerState = PlayerStateEnum.ThrowEarly;
                        }
                        else if (SpinPhase == SpinInputPhase.Throw)
                        {
                            StoreFingerThrowReleasePoint(touch.position);
                            playerManager.PlayerState = PlayerStateEnum.Throwing;
                        }
                    }
	            }
            }
            // Polls once per physics step, not once per rendered frame.
            yield return new WaitForFixedUpdate();
        }
        
        // Clearing the flag lets SpinningGameInput start tracking again on the next Began touch.
        SpinningInputCoroutineInProgress = false;
    }

    private void ProcessSpinningTouch(Touch touch)
    {
        switch (SpinPhase)
        {
            case SpinInputPhase.MoveToStart:
                // No angle is recorded until the finger enters StartBoundingBox. Entering it moves
                // the phase to Phase1 and plays the click, and the click happens only once because
                // this case no longer matches afterwards.
                if (StartBoundingBox.Contains(touch.position))
                {
                    SpinPhase = SpinInputPhase.Phase1;
                    soundManager.PlaySpinFingerClick();
                }
                break;
            case SpinInputPhase.Phase1:
                // From Phase1 on, every tracked touch overwrites FingerSpinAngle. This class does
                // not itself advance past Phase1, so later phases arrive through the public
                // SpinPhase setter.
                FingerSpinAngle = GetAngleBetweenPointAndCentre(touch.position);
                break;
            case SpinInputPhase.Phase2:
                FingerSpinAngle = GetAngleBetweenPointAndCentre(touch.position);
                break;
            case SpinInputPhase.Phase3:
                FingerSpinAngle = GetAngleBetweenPointAndCentre(touch.position);
                break;
            case SpinInputPhase.PreThrow:
                FingerSpinAngle = GetAngleBetweenPointAndCentre(touch.position);
                break;
            case SpinInputPhase.Throw:
                FingerSpinAngle = GetAngleBetweenPointAndCentre(touch.position);
                break;
            default:
                break;
        }
    }

    private void StoreFingerThrowReleasePoint(Vector2 releasePosition)
    {
        // A release outside validReleaseArea leaves the previous FingerThrowReleasePoint in place.
        if (validReleaseArea.Contains(releasePosition))
        {
            FingerThrowReleasePoint = releasePosition;
        }
    }

    private void WaitingSwipeInput()
    {
        int numberOfFingers = Input.touchCount;

        // Skipped on the frame the game state has just changed. The positive x delta of every
        // touch is summed across frames, and leftward movement is not subtracted. Once the total
        // passes 426 with a subscriber present, the event fires and the sum resets; e.g. deltas of
        // 200, 150 and 100 reach 450 and fire on the third.
        if (!gameManager.JustChangedState && numberOfFingers > 0)
        {
            for(int i = 0; i < numberOfFingers; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.deltaPosition.x > 0)
                {
                    rightSwipeDistance += touch.deltaPosition.x;
                    if (rightSwipeDistance > 426f && NewSwipeInput != null)
                    {
                        NewSwipeInput();
                        rightSwipeDistance = 0f;
                    }
                }
            }
        }        
    }
#endregion

#region ScriptManipulations

    public bool SpinIsValid
    {
        get { return spinIsValid; }
        set { spinIsValid = value; }
    }

    public float SpinSpeed
    {
        get { return spinSpeed; }
        set { spinSpeed = value; }
    }

#endregion
}
