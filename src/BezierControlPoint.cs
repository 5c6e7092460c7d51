/*
 * Wraps a transform as a Bezier control point with a side. In the editor it draws an icon, and
 * while it is selected it passes itself and its offset to the parent waypoint's
 * SetPositionOfOther.
 */
using UnityEngine;

public class BezierControlPoint : MonoBehaviour, IBezierControlPoint {

	public BezierControlPointSide side;


	#region IBezierControlPoint implementation
	
	public BezierControlPointSide Side {

		get {
			return this.side;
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

	void OnDrawGizmos () {

		// The icon is drawn only when the grandparent's curve manager reports DrawControlPoints.
		if (this.transform.parent.parent != null) {

			IBezierCurveManager manager = this.transform.parent.parent.GetComponent(typeof(IBezierCurveManager)) as IBezierCurveManager; 

			if (manager.DrawControlPoints) {

				Gizmos.DrawIcon (this.transform.position, "/Bezier/BezierControlPoint.png");
			}
		}
	}


	void OnDrawGizmosSelected() {

		if (this.transform.parent != null) {

			Component component = this.transform.parent.GetComponent(typeof(BezierWaypoint));

			if (component != null && component is BezierWaypoint) {

				BezierWaypoint waypoint = component as BezierWaypoint;

				// Points from this control point to the waypoint: a point at (1,0,0) with the
				// waypoint at the origin gives (-1,0,0).
				Vector3 distanceToWaypoint = waypoint.CurrentPosition - this.transform.position;

				waypoint.SetPositionOfOther(this, distanceToWaypoint);
			}
		}
	}
}
