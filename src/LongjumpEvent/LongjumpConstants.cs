/*
 * Tuning values for the long jump: score bounds, a run speed cap, minimum swipe distances on each
 * axis, and the run-up points where jumping becomes valid and running begins.
 */
using UnityEngine;

namespace LongjumpEvent
{
    public class LongjumpConstants
    {
        public const float MinimumScoreForPlayer = 0.3f;
        public const float MaximumScoreForPlayer = 1f;
        public const float PlayerRunSpeedMaximum = 0.4f;

        public const float JumpSwipeMinimumY = 192;
        public const float JumpSwipeMinimumX = 170.4f;

        public const float MinimumPointThatJumpIsValidOnRunup = 0.8f;
        public const float PointThatReadyToRunStartsRunning = 0.6f;

        public const float ScoreHardnessFactor = 0.4f;

    }
}
