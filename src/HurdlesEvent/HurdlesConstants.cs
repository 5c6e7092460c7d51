/*
 * Holds fixed tuning values for the hurdles event: score limits, maximum run speed and minimum
 * jump-swipe sizes.
 */
using UnityEngine;

namespace HurdlesEvent {
	public class HurdlesConstants{
		public const float MinimumScoreForPlayer = 0.3f;
		public const float MaximumScoreForPlayer = 1f;
		public const float  PlayerRunSpeedMaximum = .4f;
		public const float JumpSwipeMinimumY = 120;
		public const float JumpSwipeMinimumX = 106.5f;
	}
}
