using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path made of cubic Bezier segments joining its waypoints, which sit under this object in
/// order. Each segment runs from a waypoint through its right control point and the next
/// waypoint's left control point to that next waypoint. Time runs from 0 at the first waypoint to 1
/// at the last, each segment taking an equal share.
/// </summary>
public class BezierCurveManager : MonoBehaviour, IBezierCurveManager {

	private const float DistanceTimeStep = 0.001f;

	public bool drawGizmos = true;
	public bool drawControlPoints = true;

	protected List<IBezierWaypoint> waypointList = new List<IBezierWaypoint>();

	void Awake () {

		foreach (IBezierWaypoint waypoint in this.GetComponentsInChildren(typeof(IBezierWaypoint))) {

			this.waypointList.Add(waypoint);
		}
	}


	#region IBezierCurveManager implementation

	/// <summary>
	/// A time past 1 wraps round to the start, so a looping flythrough goes round again.
	/// </summary>
	public Vector3 GetPositionAtTime (float time) {

		if (time > 1) {

			time -= Mathf.Floor(time);
		}
		time = Mathf.Clamp01(time);

		int segmentCount = this.waypointList.Count - 1;
		float curveTime = time * segmentCount;
		int segment = Mathf.Min((int)curveTime, segmentCount - 1);
		float t = curveTime - segment;

		IBezierWaypoint from = this.waypointList[segment];
		IBezierWaypoint to = this.waypointList[segment + 1];

		Vector3 p0 = from.CurrentPosition;
		Vector3 p1 = from.RightPoint.CurrentPosition;
		Vector3 p2 = to.LeftPoint.CurrentPosition;
		Vector3 p3 = to.CurrentPosition;
		float u = 1 - t;

		return (u * u * u) * p0 + (3 * u * u * t) * p1 + (3 * u * t * t) * p2 + (t * t * t) * p3;
	}

	/// <summary>
	/// Walks on along the curve from the point at the given time until the given distance is
	/// covered, or the end of the curve is reached.
	/// </summary>
	public Vector3 GetPositionAtDistance (float distance, float time) {

		Vector3 position = this.GetPositionAtTime(time);
		float travelled = 0;

		while (travelled < distance && time < 1) {

			time = Mathf.Min(time + DistanceTimeStep, 1);
			Vector3 next = this.GetPositionAtTime(time);
			travelled += Vector3.Distance(position, next);
			position = next;
		}

		return position;
	}

	public bool DrawGizmos {

		get {
			return this.drawGizmos;
		}
	}

	public bool DrawControlPoints {

		get {
			return this.drawControlPoints;
		}
	}

	#endregion
}
