/*
 * Pole vault sound contract: curve-driven sound updates and a bar collision sound.
 */
using UnityEngine;
using PolevaultEvent;

namespace PolevaultEvent
{
	public interface IPolevaultSoundManager
	{
		void UpdateCurvesounds( float timePoint, PlayerStateEnum playerState );
		void PlayerBarCollisionSound();
	}
}
