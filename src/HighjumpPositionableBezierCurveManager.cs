using System.Collections.Generic;
using Common.InGame;
using Common.InGameInterfaces;
using HighjumpEvent;
using UnityEngine;

/// <summary>
/// Bezier curve for the jump that can be moved to the take-off point and raised by the jump height.
/// </summary>
public class HighjumpPositionableBezierCurveManager : BezierCurveManager, IBezierCurveManager, IHighjumpPositionableBezierCurveManager {
		
	private List<Vector3> originalPositions = new List<Vector3>();
		
	/// <summary>
	/// Must run before ResetHeight. Calling it twice appends duplicates to the list.
	/// </summary>
	public void Initialise() {
		foreach(IBezierWaypoint waypoint in waypointList) {
			originalPositions.Add(waypoint.CurrentPosition);
		}
	}
		
	public void MoveFirstWaypoint(Vector3 desiredPosition, Vector3 direction) {
		
		//Move the first waypoint to the desired position
		
		Vector3 backDirection = -transform.forward;
		// Rotates the whole curve so that its back direction, -forward, points along direction.
		transform.rotation = Quaternion.FromToRotation(backDirection, direction);
		
		IBezierWaypoint firstWaypoint = waypointList[0];
		// Shifts the curve so that waypoint 0 lands on desiredPosition.
		Vector3 translationDistance = firstWaypoint.CurrentPosition - desiredPosition;
		transform.position -= translationDistance;
	}
	
	/// <summary>
	/// Expects at least two waypoints. Calls accumulate, so use ResetHeight between jumps.
	/// </summary>
	public void AdjustHeightOfCurve(float distanceOverBaseJump) {
		//We will have the first and second waypoints only, so change the position of the second
		IBezierWaypoint firstWaypoint = waypointList[0];
		IBezierWaypoint secondWaypoint = waypointList[1];
		secondWaypoint.CurrentPosition += new Vector3(0f, distanceOverBaseJump, 0f);
		
		//Set the position of the two handles on the waypoints based on the distance from each other
		float distanceBetweenWaypoints = Vector3.Distance( firstWaypoint.CurrentPosition, secondWaypoint.CurrentPosition );
		Vector3 unitVectorBetweenWaypoints = secondWaypoint.CurrentPosition - firstWaypoint.CurrentPosition;
		unitVectorBetweenWaypoints.Normalize();
		
		// Handles sit at one third and two thirds of the chord, which keeps the segment a straight
		// line.
		firstWaypoint.RightPoint.CurrentPosition = firstWaypoint.CurrentPosition + (distanceBetweenWaypoints / 3f) * unitVectorBetweenWaypoints;
		secondWaypoint.LeftPoint.CurrentPosition = firstWaypoint.CurrentPosition + 2f * (distanceBetweenWaypoints / 3f) * unitVectorBetweenWaypoints;
	}
	
	public void ResetRotation() {
		transform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Restores waypoint positions only. Handle points moved by AdjustHeightOfCurve are left where
	/// they are.
	/// </summary>
	public void ResetHeight() {
		int i = 0;
		foreach(Vector3 point in originalPositions) {
			waypointList[i].CurrentPosition = point;
			i++;
		}
	}
}
