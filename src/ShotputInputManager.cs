/*
 * Awake subscribes to game-state and player-state events. ProcessAllInGameInput starts
 * SpinningInputCoroutine on a new touch: while Waiting, it needs a touch in validSpinStartArea,
 * records that finger and raises ThrowStartInput; while Spinning, any new touch restarts the
 * coroutine. The coroutine follows the recorded finger every fixed update. It advances MoveToStart
 * to Phase1 inside StartBoundingBox and then records the spin angle. On lift, it sets ThrowEarly
 * in PreThrow, or records the release point and sets Throwing in Valid. Throwing stops the
 * coroutine, and Selection resets the angle and phase.
 */
using System.Collections;
using ShotputEvent;
using Common.InGame;
using UnityEngine;

public class ShotputInputManager : InputManagerBase, IShotputInputManager
{
    // Singletons
    private IShotputPlayerManager playerManager;
    private IShotputSoundManager soundManager;
        
    // Spinning Variables
    private bool SpinningInputCoroutineInProgress = false;
    private float fingerSpinAngle;
    private Vector2 fingerThrowReleasePoint;
    /// <summary>
    /// Start area for the first touch while Waiting, tested against Unity touch positions.
    /// </summary>
    private Rect validSpinStartArea = new Rect(384f, 200f, 256f, 350f);
    /// <summary>
    /// The tracked finger must enter this box to leave MoveToStart.
    /// </summary>
    private Rect StartBoundingBox = new Rect(426f, 480f, 170.4f, 192f);
    /// <summary>
    /// Covers touch positions with y from ScreenHeightHalf to ScreenHeight across the full width;
    /// releases outside it keep the previous release point.
    /// </summary>
    private Rect validReleaseArea = new Rect(0f, Constants.ScreenHeightHalf, Constants.ScreenWidth, Constants.ScreenHeightHalf);
    private SpinInputPhase spinPhase;
    // stores the finger id of the player that started the spin
    int SpinningFingerId;
    private float spinSpeed = 0.3f;

    // Spin is Valid, for later dismissal
    private bool spinIsValid;
    /// <summary>
    /// ThrowStartInput fires once per new spin, when a valid start touch is accepted while Waiting.
    /// </summary>
    public event NewSwipeInputEventHandler NewSwipeInput;
    public event ThrowStartInputEventHandler ThrowStartInput;
    public event SpinInputPhaseChangedEventHandler SpinInputPhaseChanged;
    // Awake
    void Awake()
    {
        // setup the event handlers
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
        soundManager = SingletonManager.GetShotputSoundManager();

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
    }

    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        if (playerState == PlayerStateEnum.Throwing)
        {
            // Stopping by name works because the coroutine is always started with the string
            // overload; the flag is cleared here because the coroutine's own final line will not
            // run.
            StopCoroutine("SpinningInputCoroutine");
            SpinningInputCoroutineInProgress = false;
        }
    }

    void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.Selection)
        {
            // Selection starts each attempt at angle 0 in MoveToStart; the phase change raises
            // SpinInputPhaseChanged if the phase was different.
            ResetManager();
        }
    }

    private void ResetManager()
    {
        FingerSpinAngle = 0.0f;
        SpinPhase = SpinInputPhase.MoveToStart;
    }

#region Properties

    public float FingerSpinAngle
    {
        get { return fingerSpinAngle; }
        set { fingerSpinAngle = value; }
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
            // The event is raised only on an actual change, so setting the same phase twice
            // notifies once.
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

#region Utility Methods

    private float LimitAngleTo360(float angle)
    {
        // A single add or subtract maps only inputs from -360 up to 720 into range; for example,
        // -45 becomes 315 and 400 becomes 40.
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

    /// <summary>
    /// Angle of the point around the centre of the screen, 0 straight up and growing clockwise as
    /// seen on the screen: right 90, bottom 180, left 270.
    /// </summary>
    public float GetAngleBetweenPointAndCentre(Vector2 point)
    {
        // Vector of current point and centre of screen.
        Vector2 DistanceBetweenPointAndCentre = new Vector2(point.x - Constants.ScreenWidthHalf, (Constants.ScreenHeight - point.y) - Constants.ScreenHeightHalf);
        // Angle Vector 
        Vector2 AngleUpVector = new Vector2(0f, 1f);
        // Get the angle in radians
        float segmentRadians = Mathf.Atan2(DistanceBetweenPointAndCentre.y, DistanceBetweenPointAndCentre.x) -
                                    Mathf.Atan2(AngleUpVector.y, AngleUpVector.x);
        // Change angle to degress and adjust it so it is always 0-360.
        float angle = segmentRadians * 57.2957795f + 180f;
        // Subtracting 90 degrees and adding 180 puts the raw result in the range above -90 and at
        // most 270, so only negatives need wrapping. A point left of centre and above it, where
        // Atan2 gives -135, becomes -45 and then 315. The top centre, where Atan2 gives -90
        // because y is flipped against Unity's bottom-left origin, gives 0; the right gives 90.
        angle = LimitAngleTo360(angle);

        return angle;
    }

    /// <summary>
    /// The release angle: measured around the centre of the screen as the spin is, so a release
    /// straight up gives 0 and one to the right 90.
    /// </summary>
    public float GetAngleBetweenPhaseChangeAndReleasePoint(Vector2 point)
    {
        // Uses the same centre-based measure as the spin angle, so the release and spin angles can
        // be compared directly.
        return GetAngleBetweenPointAndCentre(point);
    }

#endregion

#region Update Methods

    protected override void ProcessAllInGameInput()
    {
        // Input is read only while Waiting or Spinning; in any other player state, touches are
        // ignored.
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
        if (!SpinningInputCoroutineInProgress)
        {
            foreach(Touch t in Input.touches)
            {
                if (t.phase == UnityEngine.TouchPhase.Began)
                {
                    if (startingTouch)
                    {
                        // Only the first new touch inside the start area is taken, and the loop
                        // breaks so one frame starts one coroutine.
                        if (validSpinStartArea.Contains(t.position))
                        {
                            SpinningFingerId = t.fingerId;
                            if (ThrowStartInput != null)
                            {
                                ThrowStartInput();
                            }
                            StartCoroutine("SpinningInputCoroutine");
                            break;
                        }
                    }
                    else
                    {
                        // While Spinning, no area check is made and SpinningFingerId is not
                        // updated, so the restarted coroutine keeps following the finger recorded
                        // at the start.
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
        // The loop runs while the tracked finger is down; if that finger is absent or lifted in a
        // frame, the loop ends after that frame's yield.
        while (found)
        {
            found = false;
            
            foreach(Touch touch in Input.touches)
            {
                if (touch.fingerId == SpinningFingerId)
                {
                    // Began counts as held, so the very first frame is processed too.
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                    {
                        found = true;
                        ProcessSpinningTouch(touch);
                        break;
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        // A lift in any phase other than PreThrow or Valid, such as mid-spin,
                        // changes no state and simply ends the coroutine.
                        if (SpinPhase == SpinInputPhase.PreThrow)
                        {
                            playerManager.PlayerState = PlayerStateEnum.ThrowEarly;
                        }
                        else if (SpinPhase == SpinInputPhase.Valid)
                        {
                            // The release point is stored before the state change so that
                            // listeners to Throwing can read it.
                            StoreFingerThrowReleasePoint(touch.position);
                            playerManager.PlayerState = PlayerStateEnum.Throwing;
                        }
                    }
                }
            }
            // Touches are polled once per physics step, not once per rendered frame.
            yield return new WaitForFixedUpdate();
        }
        
        SpinningInputCoroutineInProgress = false;
    }

    private void ProcessSpinningTouch(Touch touch)
    {
        if (SpinPhase == SpinInputPhase.MoveToStart)
        {
            // Moving the finger into the start box advances to Phase1 with a click; later
            // phases only record the angle, and the player manager advances them.
            if (StartBoundingBox.Contains(touch.position))
            {
                // The phase setter raises SpinInputPhaseChanged, which makes the GUI show the
                // anticlockwise instruction.
                SpinPhase = SpinInputPhase.Phase1;
                soundManager.PlaySpinFingerClick();
            }
        }
        else
        {
            // From Phase1 onward, only the angle is updated; nothing in this class advances the
            // phase past Phase1.
            FingerSpinAngle = GetAngleBetweenPointAndCentre(touch.position);
        }
    }

    private void StoreFingerThrowReleasePoint(Vector2 releasePosition)
    {
        // Outside the release area, the point is left as it was, but the caller still sets
        // Throwing.
        if (validReleaseArea.Contains(releasePosition))
        {
            FingerThrowReleasePoint = releasePosition;
        }
    }

#endregion
}
