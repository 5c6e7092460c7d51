/*
 * Shotput player contract: it raises PlayerStateChanged, tracks the shotput position while
 * spinning and after release, and records the distance, throw result and attempt.
 * ReplaceShotputWithReal takes a throw angle and a factor, while the early-throw variant takes
 * only a factor.
 */
using UnityEngine;
using Common.InGame;

namespace ShotputEvent
{
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	public delegate void ShotputHasLandedEventHandler();

	public interface IShotputPlayerManager
	{
		event PlayerStateChangedEventHandler PlayerStateChanged;

		PlayerStateEnum PlayerState{get;set;}
		Transform PlayerTransform{get;}
		Transform ActualPlayerModel{get;}
		Transform ShotputCurrentPosition{get;}
		Vector3 SpinningShotputPosition{get;}
		Vector3 ActualPlayerModelLerped{get;}
		bool ShotputHasBeenReleased{get;}
		float DistanceAttempt{get;set;}
		string DistanceAttemptString{get;}
		float PlayerPathTimer{get;}
		ThrowResult CurrentThrowResult{get;set;}

		ValueSuccessAttempt GetAttempt();
		void ReplaceShotputWithReal(float throwAngle, float throwFactor);
		void ReplaceShotputWithRealEarlyThrow( float throwFactor );
	}
}
