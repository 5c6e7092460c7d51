/*
 * Turns raw touches into two events for the fifteen-hundred race. NewSwipeInput fires when
 * rightward movement builds up past a threshold while the player is getting ready. NewStrokeInput
 * fires with a stroke's vertical length and duration when a single-finger downward stroke ends
 * during the run. ProcessAllInGameInput picks one of the two readers from the player manager's
 * current state. Strokes are tracked per finger id from Began to Ended or Canceled. Game-state
 * changes are also followed, and a return to Selection resets the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.InGame;
using FifteenHundredEvent;
using Debug = UnityEngine.Debug;

    public class FifteenHundredInputManager : InputManagerBase, IFifteenHundredInputManager
    {
        #region Managers
        IFifteenHundredPlayerManager playerManager;
        FifteenHundredEvent.IFifteenHundredSoundManager soundManager;
        #endregion

        Vector2 fingerThrowReleasePoint;

        /// <summary>
        /// Builds up across frames and across touches, and is zeroed only after a swipe event has
        /// actually been raised.
        /// </summary>
        float rightSwipeDistance = 0;

        /// <summary>
        /// Keyed by finger id. InGameInput only ever adds the first touch of a frame.
        /// </summary>
        Dictionary<int, Stroke> strokeDictionary = new Dictionary<int, Stroke>();

        float spinSpeed = 0.3f;

        bool spinIsValid;

        private void Awake()
        {
            gameManager = CommonSingletonManager.GetGameManager();
            playerManager = SingletonManager.GetPlayerManager();
            soundManager = SingletonManager.GetFifteenHundredSoundManager();
            gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        }

        void OnGameStateChanged(GameState gameState)
        {
            if (gameState == GameState.None)
            {
            }
            else if (gameState == GameState.NewGame)
            {
            }
            else if (gameState == GameState.LoadGame)
            {
            }
            else if (gameState == GameState.PreGame)
            {
            }
            else if (gameState == GameState.Selection)
            {
                ResetManager();
            }
            else if (gameState == GameState.Countdown)
            {
            }
            else if (gameState == GameState.InGame)
            {
            }
            else if (gameState == GameState.PostGame)
            {
            }
            else if (gameState == GameState.EventSummary)
            {
            }
        }

        void ResetManager()
        {
        }

        /// <summary>
        /// Progress of one finger's stroke. DistanceX and DistanceY add up negated deltas, so in
        /// Unity's bottom-up screen coordinates downward travel counts as positive. Once Invalid is
        /// set it stays set for the rest of the stroke.
        /// </summary>
        public class Stroke
        {
            public int FingerId;
            public float DistanceX;
            public float DistanceY;
            public float StartTime;
            public bool Invalid;
        }

        public Vector2 FingerThrowReleasePoint
        {
            get { return fingerThrowReleasePoint; }
            set { fingerThrowReleasePoint = value; }
        }

        /// <summary>
        /// Shifts the angle by one turn at most in either direction: -30 becomes 330 and 370
        /// becomes 10. Only inputs from -360 up to 720 end up within 0 to 360.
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
            // Any state other than these four ignores touch input entirely.
            if (playerManager.PlayerState == PlayerStateEnum.ReadyToSet || playerManager.PlayerState == PlayerStateEnum.WaitingToStart)
            {
                WaitingSwipeInput();
            }
            else if (playerManager.PlayerState == PlayerStateEnum.StartingToRun || playerManager.PlayerState == PlayerStateEnum.Running)
            {
                InGameInput();
            }
        }


        void InGameInput()
        {
            int touchCount = Input.touchCount;

            // Use the first fucking touch. No multitouch allowed!
            if (touchCount > 0)
            {
                // Only the first touch of the frame is read, whatever the touch count.
                Touch myTouch = Input.touches[0];

                // If this touch is begining.... create a new stroke and add it to the list.
                if (myTouch.phase == TouchPhase.Began)
                {
                    Stroke myStroke = new Stroke();
                    myStroke.FingerId = myTouch.fingerId;
                    myStroke.StartTime = Time.time;
                    // Assigning through the indexer replaces a leftover stroke with the same
                    // finger id rather than throwing, as Add would.
                    strokeDictionary[myStroke.FingerId] = myStroke;
                }

                // This finger is still down
                if (myTouch.phase == TouchPhase.Moved)
                {
                    // If this stroke is on the list
                    if (strokeDictionary.ContainsKey(myTouch.fingerId))
                    {
                        // this finger went backwards (has stopped going up
                        if (myTouch.deltaPosition.y <= Constants.ThresholdForNegativeTouchResponses)
                        {
                            strokeDictionary[myTouch.fingerId].DistanceX -= myTouch.deltaPosition.x;
                            strokeDictionary[myTouch.fingerId].DistanceY -= myTouch.deltaPosition.y;
                        }
                        // this finger is going up too fast.. so it's an invalid stroke.
                        else
                        {
                            strokeDictionary[myTouch.fingerId].Invalid = true;
                            strokeDictionary[myTouch.fingerId].DistanceX -= myTouch.deltaPosition.x;
                            strokeDictionary[myTouch.fingerId].DistanceY -= myTouch.deltaPosition.y;
                        }
                    }
                }

                if (myTouch.phase == TouchPhase.Ended)
                {
                    if (strokeDictionary.ContainsKey(myTouch.fingerId))
                    {
                        // this is the stroke.
                        Stroke s = strokeDictionary[myTouch.fingerId];
                        // remove it
                        strokeDictionary.Remove(myTouch.fingerId);

                        if (!s.Invalid)
                        {
                            if (s.DistanceY > Constants.StrokeLengthMinimum)
                            {
                                // Duration from Began to Ended in game time: a stroke that began
                                // at 10.2 s and ended at 10.5 s reports 0.3.
                                float thisStrokeTime = Time.time - s.StartTime;

                                if (NewStrokeInput != null)
                                {
                                    NewStrokeInput(s.DistanceY, thisStrokeTime);
                                }
                            }
                        }
                        else
                        {
                        }
                    }
                }

                // A cancelled touch drops its stroke without reporting anything.
                if (myTouch.phase == TouchPhase.Canceled)
                {
                    if (strokeDictionary.ContainsKey(myTouch.fingerId))
                    {
                        // remove it
                        strokeDictionary.Remove(myTouch.fingerId);
                    }
                }
            }
        }

        void WaitingSwipeInput()
        {
            int touchCount = Input.touchCount;

            // Touches in the frame where the game state has just changed are ignored.
            if (!gameManager.JustChangedState)
            {
                if (touchCount > 0)
                {
                    for (int i = 0; i < touchCount; i++)
                    {
                        Touch myTouch = Input.GetTouch(i);
                        // Only rightward deltas are added; leftward movement is neither added nor
                        // subtracted.
                        if (myTouch.deltaPosition.x > 0)
                        {
                            rightSwipeDistance += myTouch.deltaPosition.x;
                            // The threshold is 30 × 14.20 = 426 pixels in total. For example,
                            // three frames of 150 pixels reach 450 and raise the event.
                            if (rightSwipeDistance > 30 * 14.20f)
                            {
                                if (NewSwipeInput != null)
                                {
                                    NewSwipeInput();
                                    // The reset sits inside the subscriber check, so without a
                                    // listener the distance keeps building up.
                                    rightSwipeDistance = 0;
                                }
                            }
                        }
                    }
                }
            }
        }

        // SpinIsValid
        public bool SpinIsValid
        {
            get { return spinIsValid; }
            set { spinIsValid = value; }
        }

        // SpinSpeed
        public float SpinSpeed
        {
            get { return spinSpeed; }
            set { spinSpeed = value; }
        }

        public event NewSwipeInputEventHandler NewSwipeInput;
        public event NewStrokeInputEventHandler NewStrokeInput;
    }
