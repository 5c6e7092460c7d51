/*
 * Maps player states to the Bezier curves that carry a runner: Running uses the RunUpCurve object
 * and CrossLine uses the CrossLineCurve object, both found by name in Awake. GetPositionAtTime
 * samples the chosen curve at a path time. RepositionCurve moves either that curve's first
 * waypoint or all of its waypoints.
 */
using UnityEngine;

public class FourHundredFootpathManager : MonoBehaviour, FourHundredEvent.IFourHundredFootpathManager 
{

	private FourHundredEvent.IFourHundredPositionableBezierCurveManager runUpCurve;
	private FourHundredEvent.IFourHundredPositionableBezierCurveManager crossLineCurve;

	// Use this for initialization
	void Awake () 
	{	
		runUpCurve = GameObject.Find ("RunUpCurve").GetComponent(typeof(FourHundredEvent.IFourHundredPositionableBezierCurveManager)) 
																							as FourHundredEvent.IFourHundredPositionableBezierCurveManager;

		crossLineCurve = GameObject.Find ("CrossLineCurve").GetComponent(typeof(FourHundredEvent.IFourHundredPositionableBezierCurveManager)) 
																							as FourHundredEvent.IFourHundredPositionableBezierCurveManager;
	}
	
	public void Initialise()
	{
	}
	
	/// <summary>
	/// The time goes straight to the curve. The dummy passes its path timer here, and it only calls
	/// this while the timer is at most 1.
	/// </summary>
	public Vector3 GetPositionAtTime(float time, FourHundredEvent.PlayerStateEnum state)
	{
		return GetCurveForState(state).GetPositionAtTime(time);
	}
	
	public void RepositionCurve(Vector3 position, FourHundredEvent.PlayerStateEnum state, bool MoveAll)
	{
		FourHundredEvent.IFourHundredPositionableBezierCurveManager curve = GetPositionableCurveForState(state);
		
		if(MoveAll)
		{
			curve.MoveAllWaypoint(position);
		}
		else
		{
			curve.MoveFirstWaypoint(position);
		}
	}

	/// <summary>
	/// Both stored curves are held as positionable curves, so casting back from the base curve type
	/// returns the same object.
	/// </summary>
	private FourHundredEvent.IFourHundredPositionableBezierCurveManager GetPositionableCurveForState(FourHundredEvent.PlayerStateEnum state)
	{
		return GetCurveForState (state) as FourHundredEvent.IFourHundredPositionableBezierCurveManager;
	}
	

	/// <summary>
	/// Every state other than Running and CrossLine throws, so callers must only sample or
	/// reposition during those two states.
	/// </summary>
	private IBezierCurveManager GetCurveForState(FourHundredEvent.PlayerStateEnum state)
	{
		switch(state)
		{
		case FourHundredEvent.PlayerStateEnum.None:
			break;
		case FourHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FourHundredEvent.PlayerStateEnum.StartingToRun:
			break;
		case FourHundredEvent.PlayerStateEnum.Running:
			return runUpCurve;
		case FourHundredEvent.PlayerStateEnum.CrossLine:
			return crossLineCurve;
		case FourHundredEvent.PlayerStateEnum.SlowDown:
			break;
		case FourHundredEvent.PlayerStateEnum.Win:
			break;
		case FourHundredEvent.PlayerStateEnum.Lose:
			break;
		}
		
		throw new System.Exception("Invalid PlayerStateEnum passed intoFootpathManager");
	}

	public void ResetHeight()
	{
	}


}
