/*
 * Repositions and reshapes a waypoint Bezier curve. It shifts the whole curve to line it up with a
 * target, raises its middle waypoints, and restores those waypoints from a snapshot taken in
 * Initialise.
 */
using UnityEngine;
using System.Collections.Generic;

public class HundredMetresPositionableBezierCurveManager : BezierCurveManager, IBezierCurveManager, HundredMetresEvent.IHundredMetresPositionableBezierCurveManager {

	List<Vector3> originalPositions = new List<Vector3>();	
	
	/// <summary>
	/// Snapshot of waypoint positions in list order; ResetHeight restores from it by index.
	/// </summary>
	public void Initialise(){
		foreach(IBezierWaypoint waypoint in waypointList){
			originalPositions.Add(waypoint.CurrentPosition);
		}
	}

	public void MoveFirstWaypoint(Vector3 desiredPosition) {
		waypointList[0].CurrentPosition = desiredPosition;
	}	
	
	/// <summary>
	/// Moves the curve's transform by the gap between the first waypoint and the target. E.g. first
	/// at (5,0,0) and target (2,0,0) give offset (3,0,0), so the transform moves 3 along -x.
	/// </summary>
	public void MoveAllWaypoint(Vector3 desiredPosition) {
		IBezierWaypoint firstWaypoint = waypointList[0];		
		Vector3 offset = firstWaypoint.CurrentPosition - desiredPosition;
		
		base.transform.position -= offset;
	}
	
	/// <summary>
	/// Needs at least three waypoints. Raises the second by half and the third by the full
	/// distance, e.g. 2 gives +1 and +2. Calls add up until ResetHeight.
	/// </summary>
	public void AdjustHeightOfCurve(float distanceOverBaseJump) {
		IBezierWaypoint secondWaypoint = waypointList[1];
		IBezierWaypoint thirdWaypoint = waypointList[2];

		secondWaypoint.CurrentPosition += new Vector3(0, distanceOverBaseJump * .5f, 0);
		thirdWaypoint.CurrentPosition += new Vector3(0, distanceOverBaseJump, 0);
	}
	
	public void ResetRotation() {		
		transform.rotation = Quaternion.identity;		
	}
	
	public void ResetHeight() {
		int counter = 0;
		foreach(Vector3 position in originalPositions) {
			waypointList[counter].CurrentPosition = position;
			counter++;
		}
	}
}
