/*
 * Shotput sound contract: curve-driven updates, the landing sound and the spin finger click.
 */
using UnityEngine;
using ShotputEvent;

namespace ShotputEvent
{
	public interface IShotputSoundManager
	{
		void UpdateCurvesounds( float timePoint, PlayerStateEnum playerState );
		void PlayShotputLandedSound();
		void PlaySpinFingerClick();
	}
}
