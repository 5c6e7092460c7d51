/*
 * Pole vault player contract: input methods for swipes, jumps and strokes feed the player, and
 * state changes are raised through PlayerStateChanged. The player exposes its transforms, path
 * timer, score and current attempt.
 */
using UnityEngine;
using Common.InGame;

namespace PolevaultEvent
{
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);

	public interface IPolevaultPlayerManager
	{
		event PlayerStateChangedEventHandler PlayerStateChanged;

		PlayerStateEnum PlayerState{get;set;}
		Transform PlayerTransform{get;}
		Transform ActualPlayerModel{get;}
		float PlayerPathTimer{get;}
		string DistanceAttemptString{get;}
		ValueSuccessAttempt GetAttempt();
		float PlayerScore{get;}

		void NewSwipeInput();
		void NewJumpInput();
		void NewStrokeInput(float distance, float time);
		void SetParametersBeforeNetworkPlayerState( Vector3 newPosition, float distanceToAlterCurve );
	}
}
