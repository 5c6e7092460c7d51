using UnityEngine;
using System.Collections.Generic;
using JavelinEvent;
using Common.InGameInterfaces;

/// <summary>
/// Reason we have this class is it allows us to reposition transform without messing
/// with the bezier curve. If we attempted to set SetPath on all the waypoint game objects,
/// suffered precision issues that slightly modified the game artwork. Its also annoyign to
/// have to sit there keeping everything proper, so we have this class here as a convenient shorthand
/// </summary>
public class JavelinPositionableBezierCurveManager : BezierCurveManager, IBezierCurveManager, IJavelinPositionableBezierCurveManager
{
    List<Vector3> originalPositions = new List<Vector3>();

    /// <summary>
    /// Call once after waypointList is filled. A second call appends duplicates to
    /// originalPositions.
    /// </summary>
    public void Initialise()
    {
        foreach (IBezierWaypoint waypoint in waypointList)
        {
            originalPositions.Add(waypoint.CurrentPosition);
        }
    }

    public void MoveFirstWaypoint(Vector3 desiredPosition)
    {
        waypointList[0].CurrentPosition = desiredPosition;
    }

    /// <summary>
    /// This shifts the whole transform so the first waypoint lands on desiredPosition, leaving the
    /// waypoints' local positions untouched. For example, with the first waypoint at (5,0,0) and a
    /// desired position of (2,0,0), the transform moves by (-3,0,0).
    /// </summary>
    public void MoveAllWaypoint(Vector3 desiredPosition)
    {
        IBezierWaypoint waypoint = waypointList[0];
        Vector3 directionVal = (waypoint.CurrentPosition - desiredPosition);
        transform.position -= directionVal;
    }

    public void ResetRotation()
    {
        transform.rotation = Quaternion.identity;   //Same as 0,0,0
    }

    public void ResetHeight()
    {
        // This relies on originalPositions matching waypointList in order and count, which
        // Initialise sets up.
        int i = 0;
        foreach (Vector3 pos in originalPositions)
        {
            waypointList[i].CurrentPosition = pos;
            i++;
        }
    }
}
