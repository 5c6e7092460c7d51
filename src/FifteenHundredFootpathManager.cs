/*
 * Maps runner states to footpath curves found by scene object name in Awake: Running uses
 * "RunUpCurve" and CrossLine uses "CrossLineCurve". Callers ask for a position at a curve time.
 * They can also move either the curve's first waypoint or all its waypoints to a new position.
 */
using System;
using UnityEngine;
using FifteenHundredEvent;

public class FifteenHundredFootpathManager : MonoBehaviour, IFifteenHundredFootpathManager 
{
	private IFifteenHundredPositionableBezierCurveManager runUpCurve;
	private IFifteenHundredPositionableBezierCurveManager crossLineCurve;

	void Awake()
	{
		runUpCurve = GameObject.Find("RunUpCurve").GetComponent(typeof(IFifteenHundredPositionableBezierCurveManager)) as IFifteenHundredPositionableBezierCurveManager;
		crossLineCurve = GameObject.Find("CrossLineCurve").GetComponent(typeof(IFifteenHundredPositionableBezierCurveManager)) as IFifteenHundredPositionableBezierCurveManager;
	}

	public void Initialise()
	{

	}

	public Vector3 GetPositionAtTime(float time, PlayerStateEnum state)
	{
		return GetCurveForState(state).GetPositionAtTime(time);
	}

	public void RepositionCurve(Vector3 position, PlayerStateEnum state, bool MoveAll)
	{
		IFifteenHundredPositionableBezierCurveManager curveManager = GetPositionableCurveForState(state);

		if(MoveAll)
		{
			curveManager.MoveAllWaypoint(position);
		}
		else
		{
			curveManager.MoveFirstWaypoint(position);
		}
	}

	private IFifteenHundredPositionableBezierCurveManager GetPositionableCurveForState(PlayerStateEnum state)
	{
		// The as-cast succeeds for both stored curves, since each is declared with the
		// positionable type.
		return GetCurveForState(state) as IFifteenHundredPositionableBezierCurveManager;
	}

	private IBezierCurveManager GetCurveForState(PlayerStateEnum state)
	{
		switch(state)
		{
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.ReadyToSet:
			break;
		case PlayerStateEnum.StartingToRun:
			break;
		case PlayerStateEnum.Running:
			return runUpCurve;
			
		case PlayerStateEnum.CrossLine:
			return crossLineCurve;
		case PlayerStateEnum.SlowDown:
			break;
		case PlayerStateEnum.Win:
			break;
		case PlayerStateEnum.Lose:
			break;
		}

		// Any state other than Running or CrossLine, including None, reaches this throw, so both
		// position lookups and repositioning fail for those states.
		throw new Exception("Invalid PlayerStateEnum passed intoFootpathManager");
	}

	public void ResetHeight()
	{
	}
}
