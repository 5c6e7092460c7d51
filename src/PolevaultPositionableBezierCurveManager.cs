/*
 * Reshapes an inherited Bezier waypoint list into a jump arc. Initialise must run before
 * ResetHeight, because it snapshots each waypoint position in list order and ResetHeight writes
 * them back by index. MoveAllWaypoint shifts the whole object so that waypoint 0 lands on a
 * target. CreateJumpingCurve and AdjustHeightOfCurve edit waypoints 0 and 1 and their handles.
 */
using System.Collections.Generic;
using UnityEngine;
using PolevaultEvent;

public class PolevaultPositionableBezierCurveManager : BezierCurveManager, IBezierCurveManager, IPolevaultPositionableBezierCurveManager
{
	private List<Vector3> originalPositions = new List<Vector3>();
	
	public void Initialise()
	{
		foreach (IBezierWaypoint point in waypointList)
		{
			originalPositions.Add(point.CurrentPosition);
		}	
	}
	
	public void MoveFirstWaypoint (Vector3 desiredPosition)
	{
		waypointList[0].CurrentPosition = desiredPosition;
	}

	public void MoveAllWaypoint (Vector3 desiredPosition)
	{
		IBezierWaypoint firstWaypoint = waypointList[0];
        Vector3 originalPosition = firstWaypoint.CurrentPosition;
		// The offset is the first waypoint minus the target. For example, waypoint (0,0,5) and
		// target (0,0,2) give (0,0,3), and subtracting that moves the transform 3 units back along
		// z.
		Vector3 distanceToMove = originalPosition - desiredPosition;
		transform.position -= distanceToMove;
	}
	
	public void ResetRotation()
	{
		transform.rotation = Quaternion.identity;
	}
	
	public void ResetHeight()
	{
		int index = 0;
		foreach (Vector3 position in originalPositions)
		{
			waypointList[index].CurrentPosition = position;
			index++;
		}
	}
	
	public void CreateJumpingCurve (Vector3 forceVector)
	{
        waypointList[0].RightPoint.CurrentPosition = waypointList[0].CurrentPosition + forceVector;
        // The peak sits twice the force's z ahead of the start. Its left handle shares the point
        // used by the start's right handle. For example, force (0,4,3) puts the peak at
        // start+(0,0,6) and both handles at start+(0,4,3).
        waypointList[1].CurrentPosition = waypointList[0].CurrentPosition + new Vector3(0, 0, forceVector.z * 2);
        waypointList[1].LeftPoint.CurrentPosition = waypointList[0].CurrentPosition + forceVector;
	}
    
    public void AdjustHeightOfCurve(float distanceOverBaseJump)
    {
        // A positive distance raises waypoint 1 and a negative one lowers it by the same amount.
        // Zero takes the else branch and leaves the peak unchanged.
        if(distanceOverBaseJump > 0)
        {
            IBezierWaypoint peakWaypoint = waypointList[1];
            peakWaypoint.CurrentPosition = peakWaypoint.CurrentPosition + new Vector3(0,distanceOverBaseJump,0);
        }
        else
        {
            IBezierWaypoint peakWaypoint = waypointList[1];
            peakWaypoint.CurrentPosition = peakWaypoint.CurrentPosition + new Vector3(0, distanceOverBaseJump, 0);
        }
    }
}
