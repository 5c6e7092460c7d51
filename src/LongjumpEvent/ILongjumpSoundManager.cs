/*
 * Long jump sound contract: sounds are updated from a curve time point and the player state.
 */
using UnityEngine;
using LongjumpEvent;

namespace LongjumpEvent
{
	public interface ILongjumpSoundManager
	{
		void UpdateCurvesounds( float timePoint, PlayerStateEnum playerState );
	}
}
