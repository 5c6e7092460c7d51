using UnityEngine;

namespace HighjumpEvent
{
	/// <summary>
	/// Holds only constants, and scripts read them as class members without needing an instance.
	/// </summary>
	public class HighjumpConstants : MonoBehaviour {
		
		
		//minimum length a swipe must be on screen to register the player is attempting to jump the bar
		public const float JumpSwipeMinimum = 192f;
		/// <summary>
		/// Bar heights are in metres: the bar starts at 1.40 and stays between 1.30 and 2.50.
		/// </summary>
		public const float PlayerRunSpeedMaximum = 0.4f;
		
		/// <summary>
		/// Each bar step is 0.02, so the full range from 1.30 to 2.50 is 60 steps.
		/// </summary>
		public const float BarIncrementAmmountGame = 0.02f;
		public const float BarIncrementAmmountDisplay = 0.02f;
		
		public const float InitialBarHeight = 1.40f;
		public const float BarHeightMaximum = 2.50f;
		public const float BarHeightMinimum = 1.30f;
		
		/// <summary>
		/// The run-up is measured from 1 at the start down to 0 at the bar, so the valid window
		/// runs from 0.85 down to 0.15.
		/// </summary>
		public const float MinimumPointThatJumpIsValidOnRunup = 0.85f;
		public const float MaximumPointThatJumpIsValidOnRunup = 0.15f;
		public const float MinimumScoreForPlayer = 0.3f;
		public const float MaximumScoreForPlayer = 1.0f;
		public const float JumpSweepSpotBonus = 0.3f;
		//this sorts out how the jump is scored based on how early the the player jumps - at the start it is easy to score
		//highly in the middle it is hard to get a high score and towards the end it is easy to score highly again.
		public const float JumpSweetSpotMarkerCutOffRunningSide = 0.97f;
		/// <summary>
		/// Within 0.03 of either end the sweet-spot scoring changes, giving easy high scores near
		/// the start and end of the run.
		/// </summary>
		public const float JumpSweetSpotMarkerCutOffCrashingSude = 0.03f;
		
		public const float ScoreRunSwipeValue = 0.06f;
		public const float ScoreHardnessFactor = 0.8f;
		
			
			
		/// <summary>
		/// These values are multipliers on the normal playback speed of each animation, where 1 is
		/// normal speed.
		/// </summary>
		public const float SpeedAtWhichTheRunningPartOfTheCrashCurveIsPlayed = 4f;
		public const float SpeedTheFallingDownPoleCrashAnimIsPlayed = 0.5f;
		public const float SpeedThatThePlayerJumpsWhenJumpingEarly = 1.5f;
		public const float SpeedThatTheTurnAroundPartOfJumpEarlyPlays = 0.4f;
		public const float SpeedThatTheReadyToJumpAnimationPlays = 3f;
		public const float SpeedThatTheJumpingUpAnimationPlays = 3f;
		public const float SpeedThatTheFlippingAnimationPlays = 3f;
		public const float SpeedThatTheFallingpAnimationPlays = 3f;
		public const float SpeedThatTheLandingAnimationPlays = 0.6f;
		public const float SpeedThatTheLandSuccessAnimationPlays = 0.3f;
		public const float SpeedThatTheLandFailureAnimationPlays = 0.3f;
		
	}
}
