/*
 * Turns touch input into javelin player actions, routed by player state. In Waiting, rightward
 * movement from all fingers adds to one running total, and NewSwipeInput fires each time the total
 * crosses a threshold. In RunUp, only the first touch is followed as a Stroke keyed by its finger
 * id. On release, the stroke is reported as a run stroke with its duration, or as a throw angle,
 * depending on whether it was marked Invalid. Awake subscribes to game-state changes so that
 * Selection calls ResetManager.
 */
using UnityEngine;
using JavelinEvent;
using Common.InGame;
using System.Collections.Generic;

public class JavelinInputManager : InputManagerBase, IJavelinInputManager
{
    public event NewStrokeInputEventHandler NewStrokeInput;
    public event NewJumpInputEventHandler NewJumpInput;

    IJavelinPlayerManager playerManager;

    IJavelinSoundManager soundManager;

    /// <summary>
    /// Holds a stroke's touch deltas, summed with their signs flipped. Because Unity touch y grows
    /// upward, an upward drag makes DistanceY negative and a rightward drag makes DistanceX
    /// negative. Invalid marks a stroke that the release step treats as a throw.
    /// </summary>
    public class Stroke
    {
        public int FingerId;
        public float DistanceX;
        public float DistanceY;

        public float StartTime;
        public bool Invalid;

    }

    Vector2 fingerThrowReleasePoint;

    /// <summary>
    /// This total is shared across frames and fingers and is reset only when a swipe fires.
    /// </summary>
    float rightSwipeDistance;


    Dictionary<int, Stroke> strokeDictionary = new Dictionary<int, Stroke>();

    bool spinIsValid;

    void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();

        playerManager = JavelinEvent.SingletonManager.GetPlayerManager();
        soundManager = JavelinEvent.SingletonManager.GetJavelinSoundManager();

        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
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

    void ResetManager()
    {

    }


    float spinSpeed = 0.3f;
    #region IJavelinInputManager Members



    public Vector2 FingerThrowReleasePoint
    {
        get
        {
            return fingerThrowReleasePoint;
        }
        set
        {
            fingerThrowReleasePoint = value;
        }
    }

    /// <summary>
    /// Wraps only once, so inputs in [-360, 720) land in [0, 360). For example, -30 becomes 330 and
    /// 370 becomes 10.
    /// </summary>
    float LimitAngleTo360(float angle)
    {
        if (angle < 0)
        {
            angle += 360;
        }
        if (angle >= 360)
        {
            angle -= 360;
        }

        return angle;

    }

    protected override void ProcessAllInGameInput()
    {
        if (playerManager.PlayerState == PlayerStateEnum.Waiting)
            WaitingSwipeInput();
        else if (playerManager.PlayerState == PlayerStateEnum.RunUp)
            InGameInput();





    }
    void InGameInput()
    {

        int fingerCount = Input.touchCount;

        if (fingerCount > 0)
        {

            Touch mainFinger = Input.touches[0];//the first touch that is registered should be primary touch(may not be the only touch)



            if (mainFinger.phase == TouchPhase.Began)
            {
                Stroke stroke = new Stroke();
                stroke.FingerId = mainFinger.fingerId;
                stroke.StartTime = Time.time;
                // A new touch replaces any stroke still stored under this finger id. A stroke is
                // removed only on Ended or Canceled.
                strokeDictionary[stroke.FingerId] = stroke;
            }
            if (mainFinger.phase == TouchPhase.Moved)
            {
                if (strokeDictionary.ContainsKey(mainFinger.fingerId))
                {

                    // A single frame that moves more than 36 px upward marks the stroke Invalid,
                    // which makes it a throw candidate. The distance is summed in both branches.
                    if (mainFinger.deltaPosition.y <= 36)
                    {
                        strokeDictionary[mainFinger.fingerId].DistanceX -= mainFinger.deltaPosition.x;
                        strokeDictionary[mainFinger.fingerId].DistanceY -= mainFinger.deltaPosition.y;
                    }
                    else
                    {
                        strokeDictionary[mainFinger.fingerId].Invalid = true;

						strokeDictionary[mainFinger.fingerId].DistanceX -= mainFinger.deltaPosition.x;
                        strokeDictionary[mainFinger.fingerId].DistanceY -= mainFinger.deltaPosition.y;
                    }
                }
            }
            if (mainFinger.phase == TouchPhase.Ended)
            {

                if (strokeDictionary.ContainsKey(mainFinger.fingerId))
                {

                    Stroke stroke = strokeDictionary[mainFinger.fingerId];
                    strokeDictionary.Remove(mainFinger.fingerId);

                    if (!stroke.Invalid)
                    {
                        // A stroke that stays valid needs a net downward drag of more than 60 px.
                        // For example, a drag from y=500 to y=400 gives DistanceY 100, which is
                        // sent with the elapsed time.
                        if (stroke.DistanceY > 60 )
                        {
                            float time = Time.time - stroke.StartTime;

                     

                            playerManager.NewStrokeInput(stroke.DistanceY, time);

                        }


                    }
                    else
                    {
                        // An Invalid stroke counts as a throw only if it moved up and right beyond
                        // both minimums. Otherwise it is dropped.
                        if (-stroke.DistanceY > JavelinConstants.ThrowSwipeMinimumY && -stroke.DistanceX > JavelinConstants.ThrowSwipeMinimumX)
                        {
                            // Both operands are positive here, so the angle falls between 0 and 90
                            // degrees. For example, 300 up and 300 right gives atan(1), which is
                            // 45°.
                            float angle = Mathf.Atan(-stroke.DistanceY / -stroke.DistanceX);

                            playerManager.NewThrowInput(angle * Mathf.Rad2Deg);
                        }



                    }


                }


            }
            // A canceled touch removes its stroke without sending any input.
            if (mainFinger.phase == TouchPhase.Canceled)
            {
                if (strokeDictionary.ContainsKey(mainFinger.fingerId))
                {
                    strokeDictionary.Remove(mainFinger.fingerId);
                }
            }



        }
    }
    void WaitingSwipeInput()
    {

        int fingerCount = Input.touchCount;

        // No swipe is counted in a frame where the game manager reports that the state has just
        // changed.
        if (!gameManager.JustChangedState)
        {
            if (fingerCount > 0)
            {
                for (int i = 0; i < fingerCount; i++)
                {

                    Touch touch = Input.GetTouch(i);

                    // Only positive x deltas are added, so leftward movement never reduces the
                    // total.
                    if (touch.deltaPosition.x > 0)
                    {
                        rightSwipeDistance += touch.deltaPosition.x;

                        // The threshold is 426 px. For example, three frames of 150 px each reach
                        // 450 and fire on the third frame, and the total then restarts from 0.
                        if (rightSwipeDistance > 213*2)
                        {

                            playerManager.NewSwipeInput();
                            rightSwipeDistance = 0;

                        }

                    }

                }


            }

        }
    }







    public bool SpinIsValid
    {
        get
        {
            return spinIsValid;
        }
        set
        {
            spinIsValid = value;
        }
    }

    public float SpinSpeed
    {
        get
        {
            return spinSpeed;
        }
        set
        {
            spinSpeed = value;
        }
    }




    #endregion
}
