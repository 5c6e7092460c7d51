/*
 * Pole vault footpath contract: it builds a curve from jump angle and power, repositions it or
 * adjusts its height, and reads positions by time and player state.
 */
using UnityEngine;
using PolevaultEvent;

namespace PolevaultEvent
{
	public interface IPolevaultFootpathManager
	{
		Vector3 GetPositionAtTime(float time, PlayerStateEnum state);
		void Initialise();
		void ResetHeight();
		void RepositionCurve( Vector3 position, PlayerStateEnum playerStateEnum, bool moveAll );
		void AdjustHeightOfCurve( float distanceOverBaseJump, PlayerStateEnum state );
		void CreatePolevaultCurve(float angleOfJump, float power);
	}
}
