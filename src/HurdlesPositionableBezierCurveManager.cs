/*
 * Moves and raises the waypoints of a Bezier curve for a hurdle jump, and can undo the height
 * changes. Initialise stores each waypoint's position in originalPositions. ResetHeight later
 * writes those positions back by index, so Initialise must run before ResetHeight.
 */
using System.Collections.Generic;
using HurdlesEvent;
using UnityEngine;

public class HurdlesPositionableBezierCurveManager : BezierCurveManager, IBezierCurveManager,IHurdlesPositionableBezierCurveManager  {

	private List<Vector3> originalPositions = new List<Vector3>();

	public void Initialise(){
		foreach (IBezierWaypoint waypoint in waypointList){
			originalPositions.Add(waypoint.CurrentPosition);
		}
	}
	
	public void MoveFirstWaypoint(Vector3 desiredPosition){
		waypointList[0].CurrentPosition = desiredPosition;
	}
	
	public void MoveAllWaypoint(Vector3 desiredPosition){
		IBezierWaypoint pos = waypointList[0];
		
		// The whole curve moves by shifting this transform rather than editing waypoints. Example:
		// first waypoint at (2,0,0) and target (5,0,0) give distMoved (-3,0,0), so the transform
		// moves +3 in x.
		Vector3 distMoved = pos.CurrentPosition - desiredPosition;
		
		this.transform.position -= distMoved;
	}
	
	public void AdjustHeightOfCurve(float distanceOverBaseJump){
		IBezierWaypoint pos1 = waypointList[1];
		IBezierWaypoint pos2 = waypointList[2];
		
		// Waypoint 1 rises by half the amount and waypoint 2 by the full amount. Repeated calls
		// add up until ResetHeight restores the stored positions.
		pos1.CurrentPosition += new Vector3(0,distanceOverBaseJump*0.5f,0);
		pos2.CurrentPosition += new Vector3(0,distanceOverBaseJump,0);
	}

	public void ResetRotation(){
		this.transform.rotation = Quaternion.identity;
	}

	public void ResetHeight(){
		int waypointCounter = 0;
		foreach (Vector3 originialPosition in originalPositions){
			waypointList[waypointCounter].CurrentPosition = originialPosition;
			
			waypointCounter++;
		}
	}
	

}
