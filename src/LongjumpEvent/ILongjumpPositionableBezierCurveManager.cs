/*
 * Extends the shared Bezier curve contract with long jump operations: resetting height and
 * rotation, moving waypoints, and building a curve from a force vector.
 */
using UnityEngine;
using LongjumpEvent;

namespace LongjumpEvent
{
	public interface ILongjumpPositionableBezierCurveManager : IBezierCurveManager
	{
		void AdjustHeightOfCurve( float distanceOverBaseJump );
		void ResetHeight();
		void ResetRotation();
		void Initialise();
		void MoveFirstWaypoint( Vector3 position );
		void MoveAllWaypoint( Vector3 position );
		void CreateJumpingCurve( Vector3 forceVector );
	}
}
