/*
 * Holds two curves found by object name in Awake. It answers position queries and waypoint moves
 * by picking the curve for the player state: RunUpCurve for Running and CrossLineCurve for
 * CrossLine.
 */
using System;
using Common.InGameInterfaces;
using UnityEngine;
using HurdlesEvent;

public class HurdlesFootpathManager : MonoBehaviour, IHurdlesFootpathManager
{
	IHurdlesPositionableBezierCurveManager runUpCurve;
	IHurdlesPositionableBezierCurveManager crossLineCurve;
	
	void Awake()
	{
		runUpCurve = GameObject.Find("RunUpCurve").GetComponent(typeof(IHurdlesPositionableBezierCurveManager)) as IHurdlesPositionableBezierCurveManager;
		crossLineCurve = GameObject.Find("CrossLineCurve").GetComponent(typeof(IHurdlesPositionableBezierCurveManager)) as IHurdlesPositionableBezierCurveManager;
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
		IHurdlesPositionableBezierCurveManager curve = GetPositionableCurveForState(state);
	
		if (MoveAll)
		{
			curve.MoveAllWaypoint(position);
		}
		else
		{
			curve.MoveFirstWaypoint(position);	
		}
	}
	
	IHurdlesPositionableBezierCurveManager GetPositionableCurveForState(PlayerStateEnum state)
	{
		// Both fields already hold the positionable type, so this cast succeeds for either curve.
		return GetCurveForState(state) as IHurdlesPositionableBezierCurveManager;
	}
	
	IBezierCurveManager GetCurveForState(PlayerStateEnum state)
	{
		switch ( state )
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
			default:
				break;			
		}
		
		// Every state except Running and CrossLine breaks out of the switch and lands here, so
		// callers must only ask during those two states.
		throw new Exception("Invalid PlayerStateEnum passed intoFootpathManager");
	}

}
