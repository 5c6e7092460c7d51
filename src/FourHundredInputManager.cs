/*
 * Reads raw touches each frame and turns them into one of two events according to the player
 * manager's state. Before the start, rightward movement of any touch accumulates into swipe
 * events. Once the run begins, downward drags of the first touch become stroke events that carry
 * their length and duration. Strokes are tracked per finger id in strokeDictionary, from Began
 * until Ended or Canceled removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.InGame;
using FourHundredEvent;

public class FourHundredInputManager : InputManagerBase, IFourHundredInputManager
{
    private IFourHundredPlayerManager playerManager;

    /// <summary>
    /// Kept across frames and state changes; it is cleared only when a swipe event fires.
    /// </summary>
    private float rightSwipeDistance;

    Dictionary<int, Stroke> strokeDictionary = new Dictionary<int, Stroke>();

    public event NewSwipeInputEventHandler NewSwipeInput;
    public event NewStrokeInputEventHandler NewStrokeInput;

    void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
    }

    protected override void ProcessAllInGameInput()
    {
        if (playerManager.PlayerState == PlayerStateEnum.ReadyToSet || playerManager.PlayerState == PlayerStateEnum.WaitingToStart)
        {
            WaitingSwipeInput();
        }
        else if (playerManager.PlayerState == PlayerStateEnum.StartingToRun || playerManager.PlayerState == PlayerStateEnum.Running)
        {
            InGameInput();
        }
    }

    /// <summary>
    /// Only the first touch is read each frame. A stroke is a downward drag of more than 60
    /// pixels; a frame moving up by more than 36 pixels makes it invalid.
    /// </summary>
    private void InGameInput()
    {
        if (Input.touchCount > 0)
        {
            // Other touches are ignored, so a second finger neither starts nor ends a stroke while
            // the first is down.
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began)
            {
                Stroke stroke = new Stroke();
                stroke.FingerId = touch.fingerId;
                stroke.StartTime = Time.time;
                // A Began for a finger id already in the dictionary replaces the old stroke.
                strokeDictionary[stroke.FingerId] = stroke;
            }

            if (touch.phase == TouchPhase.Moved && strokeDictionary.ContainsKey(touch.fingerId))
            {
                // Screen y grows upward, so DistanceY builds up from downward movement.
                if (touch.deltaPosition.y > 36f)
                {
                    strokeDictionary[touch.fingerId].Invalid = true;
                }
                strokeDictionary[touch.fingerId].DistanceX -= touch.deltaPosition.x;
                strokeDictionary[touch.fingerId].DistanceY -= touch.deltaPosition.y;
            }

            if (touch.phase == TouchPhase.Ended && strokeDictionary.ContainsKey(touch.fingerId))
            {
                Stroke stroke = strokeDictionary[touch.fingerId];
                strokeDictionary.Remove(touch.fingerId);

                // Example: moves with deltaPosition.y of -30, -25 and -10 leave DistanceY at 65,
                // which passes. The stroke is removed before this check, so invalid or short
                // strokes are dropped without an event.
                if (!stroke.Invalid && stroke.DistanceY > 60f)
                {
                    // The time is measured from touch begin to end.
                    float time = Time.time - stroke.StartTime;

                    if (NewStrokeInput != null)
                        NewStrokeInput(stroke.DistanceY, time);
                }
            }

            if (touch.phase == TouchPhase.Canceled && strokeDictionary.ContainsKey(touch.fingerId))
            {
                strokeDictionary.Remove(touch.fingerId);
            }
        }
    }

    void WaitingSwipeInput()
    {
        int touchCount = Input.touchCount;
        // No touch is summed in a frame where the game manager reports a state change.
        if (!gameManager.JustChangedState)
        {
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                // Only rightward movement counts, summed across all touches and frames; each 426
                // pixels fires one swipe and resets the sum.
                if (touch.deltaPosition.x > 0f)
                {
                    rightSwipeDistance += touch.deltaPosition.x;

                    // Example: deltas of 200, 150 and 100 reach 450, so one swipe fires and the 24
                    // above 426 are dropped. With no listener the sum keeps growing and is never
                    // reset.
                    if (rightSwipeDistance > 426 && NewSwipeInput != null)
                    {
                        NewSwipeInput();
                        rightSwipeDistance = 0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A class rather than a struct, so the dictionary hands back the stored object and the
    /// in-place updates to DistanceX, DistanceY and Invalid stick.
    /// </summary>
    public class Stroke
    {
        public int FingerId;
        public float DistanceX;
        public float DistanceY;
        public float StartTime;
        public bool Invalid;
    }
}
