/*
 * Fixed AI score range and run speed limit for the FifteenHundred event.
 */
namespace FifteenHundredEvent
{
	public class FifteenHundredConstants
	{
		//AI Constants
		public const float MinimumScoreForPlayer = 0.3f;
		public const float MaximumScoreForPlayer = 1f;
		
		public const float PlayerRunSpeedMaximum = 0.4f;
	}
}
