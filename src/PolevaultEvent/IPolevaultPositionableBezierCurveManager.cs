/*
 * Extends the shared Bezier curve contract for pole vault with height and rotation resets,
 * waypoint moves, and curve creation from a force vector.
 */
using UnityEngine;
using PolevaultEvent;

namespace PolevaultEvent
{
	public interface IPolevaultPositionableBezierCurveManager : IBezierCurveManager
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
