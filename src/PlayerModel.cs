/*
 * Shows an editor gizmo icon at this object's position.
 */
using UnityEngine;

public class PlayerModel : MonoBehaviour 
{


private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "/Bezier/BezierWaypoint.png");

	}

}
