/*
 * Lets a Bezier curve be moved and raised at run time and put back afterwards. Initialise records
 * every waypoint position once, and ResetHeight copies those positions back by index, so
 * Initialise must run first. The move and height methods change either the waypoints or the
 * curve's transform.
 */
using UnityEngine;
using System.Collections.Generic;

using FifteenHundredEvent;

public class FifteenHundredPositionableBezierCurveManager : 
  BezierCurveManager, 
  IFifteenHundredPositionableBezierCurveManager 
{
  private List<Vector3> originalPositions = new List<Vector3>();
  
  public void Initialise()
  {
    foreach(var waypoint in waypointList)
    {
      originalPositions.Add(waypoint.CurrentPosition);
    }
  }

  public void MoveFirstWaypoint(Vector3 desiredPosition)
  {
    waypointList[0].CurrentPosition = desiredPosition;
  }

  /// <summary>
  /// Moves the transform, not the waypoints, by desiredPosition minus waypoint 0's position: a
  /// waypoint at (5,0,0) with target (2,0,0) shifts the curve by (-3,0,0).
  /// </summary>
  public void MoveAllWaypoint(Vector3 desiredPosition)
  {
    var waypoint = waypointList[0];

    var differentialDistance = waypoint.CurrentPosition - desiredPosition;

    this.transform.position -= differentialDistance;
  }

  public void AdjustHeightOfCurve(float distanceOverBaseJump)
  {
    var rampWaypoint = waypointList[1];
    var aboveBoardWaypoint = waypointList[2];

    // The ramp point rises by half the extra height: 2 units over base lifts waypoint 1 by 1 and
    // waypoint 2 by 2.
    rampWaypoint.CurrentPosition += new Vector3(0, distanceOverBaseJump * 0.5f, 0);
    aboveBoardWaypoint.CurrentPosition += new Vector3(0, distanceOverBaseJump, 0);

  }

  public void ResetRotation()
  {
    this.transform.rotation = Quaternion.identity;
  }

  public void ResetHeight()
  {
    int index = 0;
    foreach(var position in originalPositions)
    { 
      waypointList[index].CurrentPosition = position;
      index++;
    }
  }
}
