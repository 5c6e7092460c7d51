using System.Collections.Generic;
using UnityEngine;
using Common.InGame;
using HurdlesEvent;

/// <summary>
/// Turns touches into NewSwipeInput, the start swipe, NewStrokeInput, the running stroke, and the
/// jump over a hurdle, depending on the player state.
/// </summary>
public class HurdlesInputManager : InputManagerBase, IHurdlesInputManager
{
    private IHurdlesPlayerManager playerManager;
	
    private float rightSwipeDistance;
	
	Dictionary<int,Stroke> strokeDictionary = new Dictionary<int,Stroke>();
	
	public event NewSwipeInputEventHandler NewSwipeInput;
    public event NewStrokeInputEventHandler NewStrokeInput;
	
	void Awake(){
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
	/// Only the first touch is read each frame. Strokes are keyed by finger id, so a finger that
	/// ends while not first keeps its entry until it begins again and overwrites it.
	/// </summary>
	private void InGameInput(){
        int touchCount = Input.touchCount;
		
		if (touchCount > 0){
			
			Touch touch = Input.touches[0];
			
			if (touch.phase == TouchPhase.Began )
			{
				Stroke stroke = new Stroke();
				stroke.FingerId = touch.fingerId;
				stroke.StartTime = Time.time;
				strokeDictionary[stroke.FingerId] = stroke;
				
			}
			
			if (touch.phase == TouchPhase.Moved && strokeDictionary.ContainsKey(touch.fingerId) )
			{
				// Screen y grows upward, so DistanceY builds up from downward movement. Any single
				// frame moving up by more than 36 pixels marks the stroke as a jump swipe, and its
				// distance is still tracked.
				if(touch.deltaPosition.y <= 36f ){
					strokeDictionary[touch.fingerId].DistanceX -= touch.deltaPosition.x;
					strokeDictionary[touch.fingerId].DistanceY -= touch.deltaPosition.y;
				}
				else{
					strokeDictionary[touch.fingerId].Invalid = true;
					strokeDictionary[touch.fingerId].DistanceX -= touch.deltaPosition.x;
					strokeDictionary[touch.fingerId].DistanceY -= touch.deltaPosition.y;
				}
			}
			
			if (touch.phase == TouchPhase.Ended && strokeDictionary.ContainsKey(touch.fingerId) )
			{
				Stroke stroke = strokeDictionary[touch.fingerId];
				strokeDictionary.Remove(touch.fingerId);
				
				if(! stroke.Invalid){
					// A stroke needs more than 60 pixels of accumulated DistanceY to count. The
					// time is measured from touch begin to end.
					if(stroke.DistanceY > 60f)
					{
						float time = Time.time - stroke.StartTime;
						
						if(NewStrokeInput != null)
							NewStrokeInput(stroke.DistanceY, time);
					}
				}
				else{
					// A jump needs more than 120 pixels up and more than 106.5 pixels right.
					if(-stroke.DistanceY > HurdlesConstants.JumpSwipeMinimumY && -stroke.DistanceX > HurdlesConstants.JumpSwipeMinimumX)
					{
						playerManager.OnNewJumpInput();
					}
				}
			}
			//Cancelled Touch
			if (touch.phase == TouchPhase.Canceled && strokeDictionary.ContainsKey(touch.fingerId))
				{
						strokeDictionary.Remove(touch.fingerId);
				}
		}

	}
	
	void WaitingSwipeInput(){
        int touchCount = Input.touchCount;
		// Input is ignored on the frame the game state changed, so the touch that caused the
		// transition cannot count as a swipe.
		if(!gameManager.JustChangedState){
			if(touchCount > 0){
				
				for (int i = 0; i < touchCount; i++) {
					Touch touch = Input.GetTouch(i);
					
					if(touch.deltaPosition.x > 0f)
					{
                        // Only rightward movement counts, summed across all touches and frames.
                        // Each 426 pixels accumulated fires one swipe and resets the sum. If no
                        // handler is attached, the count keeps growing.
                        rightSwipeDistance += touch.deltaPosition.x;

                        if (rightSwipeDistance > 426 && NewSwipeInput != null)
                        {
                        	NewSwipeInput();
                            rightSwipeDistance = 0f;
                        }
					}
					
				}
				
			}
				
		}

	}
	
	public class Stroke
	{
	public int FingerId;
	public float DistanceX;
	public float DistanceY;
	public float StartTime;
	public bool Invalid;
	}
	

}
