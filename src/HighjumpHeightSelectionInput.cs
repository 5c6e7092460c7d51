/*
 * Turns a vertical touch drag, begun inside a fixed screen rectangle during height selection, into
 * bar height steps sent to the height selection manager. MyUpdate accepts input only outside wifi
 * multiplayer or on the server. ProcessIPHONETouches claims the first new touch inside the
 * rectangle and starts ProcessHeightMovementTouches, which follows that finger until it lifts. The
 * touchInProgress flag stops a second drag from starting while one is being tracked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.InGame;
using HighjumpEvent;

public class HighjumpHeightSelectionInput : ManagerBase, IHeightSelectionInput {
	
	private Common.InGameInterfaces.IGameManager gameManager;
	private HighjumpHeightSelectionMananger heightSelectionManager;
	
	private bool touchInProgress = false;
	private int fingerNumber;
	private bool isPollingForKeys = false;
	
	/// <summary>
	/// Measured in screen pixels from the bottom-left: x runs from 200 up to 824 and y from 60 up
	/// to 540.
	/// </summary>
	private Rect heightChangeRect = new Rect(200,60,624,480);
	
	private const float OneOverThree = 0.333333333f;
	
	void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
		
		heightSelectionManager = SingletonManager.GetHighjumpHeightSelectionMananger();
	}
	
	/// <summary>
	/// Runs on every state change. Leaving selection stops the drag coroutine by name, and entering
	/// selection clears touchInProgress, because a stopped coroutine never resets it.
	/// </summary>
	protected void OnGameStateChanged(GameState gameState)
	{
		if (gameState != GameState.Selection)
		{
			StopCoroutine("ProcessHeightMovementTouches");
		}
		else
		{
			touchInProgress = false;
		}
	}
	
	protected override void MyUpdate()
	{
		//only receive input if not in wifi multiplayer, or if this instance is the server
		if ((GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
			|| (gameManager.IsServer))
		{
			ProcessIPHONETouches();
		}	
	}
	
	private void ProcessIPHONETouches()
	{
		if (!touchInProgress)
		{	
			int touchCount = Input.touchCount;

			if (touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					//if the touch phase is began, and it starts within the height change rect
					if (touch.phase == TouchPhase.Began)
					{	
						//if the touch started in the height change rect
						if  (heightChangeRect.Contains(touch.position))
						{
							touchInProgress = true;
							fingerNumber = touch.fingerId;
							StartCoroutine("ProcessHeightMovementTouches");
							break;
						}
					}
				}
			}
		}
	}
	
	private IEnumerator ProcessHeightMovementTouches()
	{
		
		// The touch is looked up by its stored fingerId, so the same finger is tracked even when
		// other fingers lift.
		Touch touch;
		bool touchFound = TryGetTouchByFingerId(fingerNumber, out touch);
		
		while (touchFound && (touch.phase != TouchPhase.Canceled) && (touch.phase != TouchPhase.Ended))
		{
		
			float delta = touch.deltaPosition.y;
			if (delta > 2.5)
			{
				// Every 3 pixels of movement adds a step on top of the one base step. A delta of 7
				// gives (int)2.33 = 2, so 3 steps up, and deltas between -2.5 and 2.5 send
				// nothing.
				int extraSteps = (int)(delta * OneOverThree);
				heightSelectionManager.NewHeightInput(true, (extraSteps + 1));
			}
			else if (delta < -2.5)
			{
				int extraSteps = (int)(-delta * OneOverThree);
				heightSelectionManager.NewHeightInput(false, (extraSteps + 1));
			}
			
			yield return new WaitForFixedUpdate();
			
			touchFound = TryGetTouchByFingerId(fingerNumber, out touch);
		}
		
		// Reached once the finger is gone, cancelled or ended, which frees ProcessIPHONETouches to
		// claim a new touch.
		touchInProgress = false;
	}
	
	private bool TryGetTouchByFingerId(int id, out Touch found)
	{
		foreach (Touch t in Input.touches)
		{
			if (t.fingerId == id)
			{
				found = t;
				return true;
			}
		}
		// When the finger is not found, this returns false with a default Touch, which ends the
		// tracking loop.
		found = new Touch();
		return false;
	}
	
	private void ProcessKeyboard()
	{
		if (!isPollingForKeys && Input.anyKeyDown)
		{
			StartCoroutine(PollForKeys());
		}
	}
	
	private IEnumerator PollForKeys()
	{
		// The flag and the 0.1 second wait allow at most one key action per tenth of a second. Up
		// and down move 5 steps, and return confirms.
		isPollingForKeys = true;
		
		if (Input.GetKey("up"))
		{
			heightSelectionManager.NewHeightInput(true, 5);
		}
		else if (Input.GetKey("down"))
		{
			heightSelectionManager.NewHeightInput(false, 5);
		}
		else if (Input.GetKey("return"))
		{
			heightSelectionManager.NewOKPress();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		isPollingForKeys = false;
	}
}
