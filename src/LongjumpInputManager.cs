/*
 * Turns touch input into long jump commands for the player manager. While the player is waiting,
 * rightward finger movement summed over frames triggers a swipe that starts the run. While
 * running, or late enough in the ready-to-run phase, the first touch is tracked as a Stroke from
 * Began to Ended. On release it becomes either a stroke call with its distance and duration or a
 * jump call with an angle.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.InGame;
using LongjumpEvent;

public class LongjumpInputManager : InputManagerBase , ILongjumpInputManager
{
	private ILongjumpPlayerManager playerManager;
	/// <summary>
	/// Strokes keyed by fingerId; an entry lives from TouchPhase.Began until Ended or Canceled
	/// removes it.
	/// </summary>
	private Dictionary<int, Stroke> strokeDictionary = new Dictionary<int,Stroke>();
	
	/// <summary>
	/// Accumulates across frames and is reset to zero only when it passes the 426 threshold.
	/// </summary>
	private float rightSwipeDistance;
	
	public class Stroke
	{
		public int FingerId;
		public float DistanceX;
		public float DistanceY;
		public float StartTime;
		public bool Invalid;
	}
	
	private void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		playerManager = SingletonManager.GetPlayerManager();
		gameManager.GameStateChanged += OnGameStateChanged;
	}
	
	private void OnGameStateChanged(GameState gameState)
	{
		switch(gameState)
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
		}
	}
	
	private void ResetManager()
	{
	}
	
	protected override void ProcessAllInGameInput ()
	{
		// Swipes are read only in Waiting; strokes and jumps only in Running, or in ReadyToRun
		// once PlayerPathTimer passes PointThatReadyToRunStartsRunning. Other states ignore
		// touches.
		if (playerManager.PlayerState == PlayerStateEnum.Waiting)
		{
			WaitingSwipeInput();	
		}
		else if (playerManager.PlayerState == PlayerStateEnum.Running || (playerManager.PlayerState == PlayerStateEnum.ReadyToRun && 
			playerManager.PlayerPathTimer >LongjumpConstants.PointThatReadyToRunStartsRunning))
		{
			InGameInput();
		}
	}
	
	private void InGameInput()
	{
		int touchCount = Input.touchCount;
		if (touchCount > 0)
		{
			// Only the first touch is read; other fingers are ignored in this phase.
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				Stroke stroke = new Stroke();
				stroke.FingerId = touch.fingerId;
				stroke.StartTime = Time.time;
				// A new Began for a fingerId replaces any stroke still stored for it.
				strokeDictionary[stroke.FingerId] = stroke;
			}
				
			if (touch.phase == TouchPhase.Moved && strokeDictionary.ContainsKey(touch.fingerId))
			{
				// Distances are the negated sum of deltas, so DistanceY grows when the finger
				// moves down the screen. Any single frame moving more than 36 upward marks the
				// stroke Invalid, which sends it to the jump check on release; the distance is
				// still accumulated.
				if (touch.deltaPosition.y <= 36f)
				{
				strokeDictionary[touch.fingerId].DistanceX -= touch.deltaPosition.x;
				strokeDictionary[touch.fingerId].DistanceY -= touch.deltaPosition.y;
				}
				else
				{
					strokeDictionary[touch.fingerId].Invalid = true;
				strokeDictionary[touch.fingerId].DistanceX -= touch.deltaPosition.x;
				strokeDictionary[touch.fingerId].DistanceY -= touch.deltaPosition.y;
				}
			}
				
			if (touch.phase == TouchPhase.Ended && strokeDictionary.ContainsKey(touch.fingerId))
			{
				Stroke stroke = strokeDictionary[touch.fingerId];
				strokeDictionary.Remove(touch.fingerId);
				if (!stroke.Invalid)
				{
					// A downward stroke of more than 60 counts; for example, a net 80 down over
					// 0.3 s calls NewStrokeInput(80, 0.3).
					if (stroke.DistanceY > 60f)
					{
						float time = Time.time - stroke.StartTime;
						playerManager.NewStrokeInput(stroke.DistanceY, time);
					}
				}
				else
				{
					// Negated back, these are net upward and net rightward travel, and both must
					// exceed their minimums. Net 200 up and 200 right gives Atan(1), or 45
					// degrees.
					if (-stroke.DistanceY > LongjumpConstants.JumpSwipeMinimumY && -stroke.DistanceX > LongjumpConstants.JumpSwipeMinimumX)
					{
						float jumpAngleRadians = Mathf.Atan(-stroke.DistanceY / -stroke.DistanceX);
						playerManager.NewJumpInput(jumpAngleRadians * Mathf.Rad2Deg);
					}
				}
			}
			
			if (touch.phase == TouchPhase.Canceled && strokeDictionary.ContainsKey(touch.fingerId))
			{
				strokeDictionary.Remove(touch.fingerId);
			}
		}
	}
	
	private void WaitingSwipeInput()
	{
		int touchCount = Input.touchCount;
		// Skips the frame in which the game state just changed, and sums only the rightward deltas
		// of every touch; leftward movement does not subtract.
		if (!gameManager.JustChangedState && touchCount > 0)
		{
			for (int i = 0; i < touchCount; ++i)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.deltaPosition.x > 0)
				{
					rightSwipeDistance += touch.deltaPosition.x;
					// More than 426 of rightward travel fires one swipe and restarts the count.
					if (rightSwipeDistance > 426f)
					{
						playerManager.NewSwipeInput();
						rightSwipeDistance = 0f;
					}
				}
			}
		}
	}
}
