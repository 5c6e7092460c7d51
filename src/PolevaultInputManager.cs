/*
 * Turns touch input into player-manager calls for the pole vault. ProcessAllInGameInput picks a
 * handler from the player state. While Idle, rightward movement from any touch is summed until it
 * passes a threshold and triggers a swipe. While Running, LowerPole or RunningPole, the first
 * touch is tracked as a stroke: downward strokes become run strokes with their duration, and
 * strokes containing upward movement can become a jump.
 */
using System.Collections.Generic;
using UnityEngine;
using PolevaultEvent;
using Common.InGame;

public class PolevaultInputManager : InputManagerBase , IPolevaultInputManager {
	
	private IPolevaultPlayerManager playerManager;
	private float rightSwipeDistance;
	/// <summary>
	/// Keyed by finger id; entries are created on Began and removed on Ended or Canceled.
	/// </summary>
	private Dictionary<int, Stroke> strokeDictionary = new Dictionary<int, Stroke>();
	
	public class Stroke
	{
		public int FingerId;
		public float DistanceX;
		public float DistanceY;
		public float StartTime;
		public bool Invalid;
	}
	
	private void Awake() {
		gameManager = CommonSingletonManager.GetGameManager();
		playerManager = SingletonManager.GetPlayerManager();
		
		gameManager.GameStateChanged += OnGameStateChanged;
	}
	
	private void OnGameStateChanged(GameState gameState)
	{
		switch (gameState)
		{
		case GameState.None :
			break;
		case GameState.NewGame :
			break;
		case GameState.LoadGame :
			break;
		case GameState.PreGame:
			break;
		case GameState.Selection :
			ResetManager();
			break;
		case GameState.Countdown :
			break;
		case GameState.InGame :
			break;
		case GameState.PostGame :
			break;
		case GameState.EventSummary :
			break;
		default:
			break;
		}
	}
	
	private void ResetManager()
	{
	}

	protected override void ProcessAllInGameInput()
	{
		if(playerManager.PlayerState == PlayerStateEnum.Idle) {
			WaitingSwipeInput();
		}
		else if(playerManager.PlayerState == PlayerStateEnum.Running ||
				playerManager.PlayerState == PlayerStateEnum.LowerPole ||
				playerManager.PlayerState == PlayerStateEnum.RunningPole) {
			InGameInput();
		}
	}
	
	private void InGameInput()
	{		
		int touchCount = Input.touchCount;
		if(touchCount > 0) {
			// Only the first touch is examined, so a second finger is ignored while the first is
			// down.
			Touch t = Input.touches[0];
			
			if(t.phase == TouchPhase.Began) {
				Stroke stroke = new Stroke();
				stroke.FingerId = t.fingerId;
				stroke.StartTime = Time.time;
				// The indexer replaces any leftover stroke with the same finger id instead of
				// throwing.
				strokeDictionary[stroke.FingerId] = stroke;
			}
			
			if(t.phase == TouchPhase.Moved) {
				if(strokeDictionary.ContainsKey(t.fingerId)) {
					
						// Unity's y grows upward, so subtracting makes downward motion positive;
						// once any frame moves upward past the threshold the stroke stays invalid,
						// but distance is still summed so the net movement can be tested for a
						// jump.
						if(t.deltaPosition.y <= Constants.ThresholdForNegativeTouchResponses) {
							strokeDictionary[t.fingerId].DistanceX -= t.deltaPosition.x;
							strokeDictionary[t.fingerId].DistanceY -= t.deltaPosition.y;
						}
						else {
							strokeDictionary[t.fingerId].Invalid = true;
							strokeDictionary[t.fingerId].DistanceX -= t.deltaPosition.x;
							strokeDictionary[t.fingerId].DistanceY -= t.deltaPosition.y;
						}
				}
			}
			
			if(t.phase == TouchPhase.Ended) {
				if(strokeDictionary.ContainsKey(t.fingerId)) {
					Stroke finalStroke = strokeDictionary[t.fingerId];
					strokeDictionary.Remove(t.fingerId);
					if(!finalStroke.Invalid) {
						// A valid stroke shorter than StrokeLengthMinimum is dropped; time is in
						// seconds since Began.
						if(finalStroke.DistanceY > Constants.StrokeLengthMinimum) {
							float time = Time.time - finalStroke.StartTime;
							playerManager.NewStrokeInput(finalStroke.DistanceY,time);
						}
					}
					else {
						// A net upward movement of 100 gives DistanceY -100, so 100 is compared
						// with JumpSwipeMinimumY.
						if(-finalStroke.DistanceY > PolevaultConstants.JumpSwipeMinimumY) {
							playerManager.NewJumpInput();
						}
						else
						{
						}
					}
					
				}
			}
			
			if(t.phase == TouchPhase.Canceled) {
				if(strokeDictionary.ContainsKey(t.fingerId)) {
					strokeDictionary.Remove(t.fingerId);
				}
			}
			
		}
	}
	
	private void WaitingSwipeInput() {
		int touchCount = Input.touchCount;
		// Only positive x movement counts, summed over all touches and frames; for example, deltas
		// of 200, 150 and 100 reach 450, which exceeds 426, fire one swipe and reset the total to
		// zero.
		if(!gameManager.JustChangedState && touchCount > 0) {
			for ( int i = 0 ; i < touchCount ; i++ ) {
				Touch tap = Input.GetTouch(i);
				if(tap.deltaPosition.x > 0.0f) {
					rightSwipeDistance += tap.deltaPosition.x;
					if(rightSwipeDistance > 426) {
						playerManager.NewSwipeInput();
						rightSwipeDistance = 0;
					}
				}
			}
		}
	}

}
