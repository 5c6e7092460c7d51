using System.Collections.Generic;
using Common.InGame;
using HighjumpEvent;
using UnityEngine;

/// <summary>
/// Turns touches into swipe-to-start, stroke and jump events for the high jump player.
/// </summary>
public class HighjumpInputManager : InputManagerBase, IHighjumpInputManager
{
    private IHighjumpPlayerManager playerManager;
    
    // in-game variables
    private float rightSwipeDistance;
    /// <summary>
    /// Strokes in progress, keyed by finger id; an entry lives from its Began to its Ended or
    /// Stationary phase.
    /// </summary>
    private Dictionary<int, Stroke> strokeDictionary = new Dictionary<int, Stroke>();
    public class Stroke
    {
        public int FingerId;
        public float Distance;
        public float StartTime;
        public bool Invalid;
    }
    
    public event NewStrokeInputEventHandler NewStrokeInput;
    public event NewSwipeInputEventHandler NewSwipeInput;
    public event NewJumpInputEventHandler NewJumpInput;

    private void Awake()
    {
        // store references to container singletons
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
    }

    protected override void ProcessAllInGameInput()
    {
        if (playerManager.PlayerState == PlayerStateEnum.Waiting)
        {
            WaitingSwipeInput();
        }
        else if (playerManager.PlayerState == PlayerStateEnum.Running ||
                 playerManager.PlayerState == PlayerStateEnum.Crashing)
        {
            // Process input while running and when crashing
            InGameInput();
        }
    }

    private void InGameInput()
    {
        int touchCount = Input.touchCount;
                
        if (touchCount > 0)
        {
            // Only the first touch is tracked while running; other fingers are ignored.
            Touch t = Input.touches[0];
            if (t.phase == TouchPhase.Began)
            {
                Stroke s = new Stroke();
                s.FingerId = t.fingerId;
                s.StartTime = Time.time;
                // A new touch replaces any stroke still stored under this finger id. A stroke is
                // removed only on Ended or Canceled.
                strokeDictionary[s.FingerId] = s;
            }
            if (t.phase == TouchPhase.Moved)
            {
                if (strokeDictionary.ContainsKey(t.fingerId))
                {
                    // deltaPosition.y over 36 in one frame marks the stroke as an upward flick
                    // rather than a run stroke.
                    if (t.deltaPosition.y > 36)
                    {
                        // upward movement beyond the limit invalidates the stroke
                        strokeDictionary[t.fingerId].Invalid = true;
                        strokeDictionary[t.fingerId].Distance -= t.deltaPosition.y;
                    }
                    else
                    {
                        // valid stroke, negative value
                        strokeDictionary[t.fingerId].Distance -= t.deltaPosition.y;
                    }
                }
            }
            if (t.phase == TouchPhase.Ended)
            {
                if (strokeDictionary.ContainsKey(t.fingerId))
                {
                    Stroke s = strokeDictionary[t.fingerId];
                    strokeDictionary.Remove(t.fingerId);
                    // Valid strokes count as runs only past 60 pixels of net downward travel;
                    // invalid ones count as a jump only past 192 pixels of net upward travel.
                    if (!s.Invalid)
                    {
                        if (s.Distance > 60)
                        {
                            float strokeDuration = Time.time-s.StartTime;
                            if (NewStrokeInput != null) NewStrokeInput(s.Distance, strokeDuration);
                        }
                    }
                    else if (-s.Distance > HighjumpConstants.JumpSwipeMinimum && NewJumpInput != null)
                    {
                        NewJumpInput();
                    }
                }
            }
            // A finger that stops holding drops its stroke, so a pause mid-swipe never yields a
            // stroke or jump.
            if (t.phase == TouchPhase.Stationary)
            {
                if (strokeDictionary.ContainsKey(t.fingerId))
                    strokeDictionary.Remove(t.fingerId);
            }
        }
    }

    /// <summary>
    /// Adds up rightward movement from every finger; each 426 pixels in total fires one start
    /// swipe.
    /// </summary>
    private void WaitingSwipeInput()
    {
        int touchCount = Input.touchCount;

        // as long as is should be there, and we are not waiting to change any states, process the
        // input
        if (!gameManager.JustChangedState && touchCount > 0)
        {
            for (int i = 0; i < touchCount; i++)
            {
                // get the touch that is a part of this loop
                Touch t = Input.GetTouch(i);

                // count how many pixel's worth of left-right swipe this touch segment was
                if (t.deltaPosition.x > 0.0f)
                {
                    // Leftward movement is not subtracted, and the count is never reset except
                    // when a swipe fires, so small moves add up across frames.
                    rightSwipeDistance += t.deltaPosition.x;

                    // summary of a swipe allows highlight of one event, as long as one could 
                    // count up the left right without messing the up-down then it is allowed
                    // to be a flick
                    if (rightSwipeDistance > 426.0f && NewSwipeInput != null)
                    {
                        // allow a swipe off of it
                        NewSwipeInput();

                        // reset it since we just let a swipe through
                        rightSwipeDistance = 0.0f;
                    }
                }
            }
        }
    }
}
