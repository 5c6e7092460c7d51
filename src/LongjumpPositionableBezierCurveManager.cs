using System.Collections.Generic;
using UnityEngine;
using LongjumpEvent;

/// <summary>
/// Controls the positioning of the bezier waypoints
/// </summary>
public class LongjumpPositionableBezierCurveManager : BezierCurveManager
    , ILongjumpPositionableBezierCurveManager
{
    /// <summary>
    /// List that holds the original position of each waypoint
    /// </summary>
    private List<Vector3> originalPositions = new List<Vector3>();

    /// <summary>
    /// Must run once before ResetHeight, and only once; a second call appends the positions again
    /// to the same list.
    /// </summary>
    public void Initialise()
    {
        foreach (IBezierWaypoint waypoint in waypointList)
        {
            originalPositions.Add(waypoint.CurrentPosition);
        }
    }

    /// <summary>
    /// Moves the first waypoint in the curve ot a new position
    /// </summary>
    /// <param name="desiredPosition"></param>
    public void MoveFirstWaypoint(Vector3 desiredPosition)
    {
        // Moves only the first waypoint, so the rest of the curve's shape changes.
        waypointList[0].CurrentPosition = desiredPosition;
    }

    /// <summary>
    /// Offsets the curve so the first waypoint is in the new position
    /// </summary>
    /// <param name="desiredPosition"></param>
    public void MoveAllWaypoint(Vector3 desiredPosition)
    {
        IBezierWaypoint firstWaypoint = waypointList[0];
        // Shifts the whole transform by the gap, so every waypoint keeps its offset. For example,
        // first waypoint at (0,0,5) and target (0,0,2): the difference is (0,0,3), and the
        // transform moves back by 3 on z.
        Vector3 difference = firstWaypoint.CurrentPosition - desiredPosition;
        base.transform.position -= difference;
    }

    /// <summary>
    /// used to modify the height of the curve in relation to the base height of the longjump
    /// </summary>
    /// <param name="distanceOverBaseJump"></param>
    public void AdjustHeightOfCurve(float distanceOverBaseJump)
    {
        // The offsets add onto the current positions, so repeated calls stack; call ResetHeight
        // first to apply one offset only. The second waypoint rises half as much as the third, for
        // example 0.4 and 0.8 for a distance of 0.8.
        IBezierWaypoint secondWaypoint = waypointList[1];
        IBezierWaypoint thirdWaypoint = waypointList[2];
        secondWaypoint.CurrentPosition = secondWaypoint.CurrentPosition + new Vector3(0f, distanceOverBaseJump * 0.5f, 0f);
        thirdWaypoint.CurrentPosition = thirdWaypoint.CurrentPosition + new Vector3(0f, distanceOverBaseJump, 0f);
    }

    /// <summary>
    /// Resets the rotation of the curve back to 0,0,0
    /// </summary>
    public void ResetRotation()
    {
        transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Restores the positions captured in Initialise by index, which relies on the waypoint order
    /// being unchanged.
    /// </summary>
    public void ResetHeight()
    {
        int counter = 0;
        foreach (Vector3 original in originalPositions)
        {
            waypointList[counter].CurrentPosition = original;
            counter++;
        }
    }

    /// <summary>
    /// The second waypoint lands 2.7 times the force's z ahead of the first. Its left handle
    /// mirrors the force on z, so the arc comes down symmetrically.
    /// </summary>
    public void CreateJumpingCurve(Vector3 forceVector)
    {
        waypointList[0].RightPoint.CurrentPosition = waypointList[0].CurrentPosition + forceVector;
        waypointList[1].CurrentPosition = waypointList[0].CurrentPosition + new Vector3(0f, 0f, forceVector.z * 2.7f);
        waypointList[1].LeftPoint.CurrentPosition = waypointList[1].CurrentPosition + new Vector3(forceVector.x, forceVector.y, -forceVector.z);
    }
}
