using UnityEngine;

/// <summary>
/// A point the Bezier curve passes through. It sits under the curve manager and carries its two
/// control points, one for each side, as children.
/// </summary>
public class BezierWaypoint : MonoBehaviour, IBezierWaypoint {

	private IBezierControlPoint leftPoint;
	private IBezierControlPoint rightPoint;

	void Awake () {

		foreach (BezierControlPoint point in this.GetComponentsInChildren(typeof(BezierControlPoint))) {

			if (point.Side == BezierControlPointSide.Left) {

				this.leftPoint = point;
			}
			else if (point.Side == BezierControlPointSide.Right) {

				this.rightPoint = point;
			}
		}
	}


	#region IBezierWaypoint implementation

	public IBezierControlPoint LeftPoint {

		get {
			return this.leftPoint;
		}
	}

	public IBezierControlPoint RightPoint {

		get {
			return this.rightPoint;
		}
	}

	public Vector3 CurrentPosition {
		get {
			return this.transform.position;
		}
		set {
			this.transform.position = value;
		}
	}

	#endregion

	/// <summary>
	/// Places the control point opposite the given one at the given offset from this waypoint, so
	/// the two handles stay in line and the curve stays smooth through the waypoint.
	/// </summary>
	public void SetPositionOfOther (BezierControlPoint point, Vector3 distanceToWaypoint) {

		IBezierControlPoint other = (point.Side == BezierControlPointSide.Left) ? this.rightPoint : this.leftPoint;

		if (other != null) {

			other.CurrentPosition = this.CurrentPosition + distanceToWaypoint;
		}
	}
}
