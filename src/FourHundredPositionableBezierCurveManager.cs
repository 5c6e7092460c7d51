using UnityEngine;
using System.Collections.Generic;
using FourHundredEvent;

/// <summary>
/// Keeps a snapshot of the waypoint positions so the curve can be moved and raised for one jump and
/// then put back by ResetHeight.
/// </summary>
public class FourHundredPositionableBezierCurveManager : BezierCurveManager, IBezierCurveManager, IFourHundredPositionableBezierCurveManager  {
	
	private List<Vector3> originalPositions = new List<Vector3>();
	
	public void Initialise()
	{
		foreach (IBezierWaypoint controlPoint in waypointList)
		{
			// Positions are stored in waypoint order, and ResetHeight depends on that order to
			// restore each point.
			originalPositions.Add(controlPoint.CurrentPosition);
		}
	}
	
	/// <summary>
	/// Moves the first waypoint to a certain position, but does not move any of the other waypoints.
	/// </summary>
	/// <param name='desiredPosition'>
	/// The position to move the first waypoint to
	/// </param>
	public void MoveFirstWaypoint(Vector3 desiredPosition)
	{
		waypointList[0].CurrentPosition = desiredPosition;
	}
	
	/// <summary>
	/// Moves the whole curve without changing any of its shape. this is done by making it's new first waypoint position the desiredPosition. 
	/// The distance it moved is cauculated and applied to all the other waypoints.
	/// </summary>
	/// <param name='desiredPosition'>
	/// Desired position for the first waypoint to be in.
	/// </param>
	public void MoveAllWaypoint(Vector3 desiredPosition)
	{
		// The offset comes from the first waypoint, but it is applied to this transform, so every
		// waypoint under it moves by the same amount and the shape is kept.
		IBezierWaypoint anchor = waypointList[0];
		
		//difference in the two
		Vector3 offset = anchor.CurrentPosition - desiredPosition;
		
		// Example: anchor at (5,0,0) and desired (3,0,0) gives an offset of (2,0,0), which moves
		// the transform by (-2,0,0).
		transform.position = transform.position - offset;
	}
	
	
	/// <summary>
	/// Adjusts the height of the curve, but leaves the staring and ending points as they were.
	/// </summary>
	/// <param name='distanceOverBaseJump'>
	/// Distance that the bar is change by
	/// </param>
	public void AdjustHeightOfCurve(float distanceOverBaseJump)
	{
		// This assumes at least three waypoints, with index 1 as the middle control point and
		// index 2 as the peak.
		IBezierWaypoint middle = waypointList[1];
		IBezierWaypoint highestPoint = waypointList[2];
		
		
		//move the middle point up
		middle.CurrentPosition = middle.CurrentPosition + new Vector3(0,distanceOverBaseJump * 0.5f,0);
		
		//move the highest point up
		highestPoint.CurrentPosition = highestPoint.CurrentPosition + new Vector3(0,distanceOverBaseJump,0);;
	}
	
	/// <summary>
	/// Resets the rotation of the curve.
	/// </summary>
	public void ResetRotation()
	{
		transform.rotation = Quaternion.identity;
	}
	
	public void ResetHeight()
	{
		// Restores the points by index, so call Initialise first; if it has never run, nothing is
		// restored.
		int counter = 0;
		foreach (Vector3 originalPosition in originalPositions)
		{
			waypointList[counter].CurrentPosition = originalPosition;
			counter++;
		}
	}
	
}
