/*
 * Holds tuning values for the javelin event. The two static fields, unlike the consts, can change
 * at run time. The camera manager passes TimeToLingerOnLandedDiscus to WaitForSeconds as seconds.
 */
namespace JavelinEvent
{
	public class JavelinConstants
	{
		public const float MinimumScoreForPlayer = 0.3f;
		public const float MaximumScoreForPlayer = 1.0f;
		
		public const float PlayerRunSpeedMaximum = 0.4f;
		
		public const float ThrowSwipeMinimumY = 120.0f;
		
		public const float ThrowSwipeMinimumX = 106.5f;
		
		public const float MinimumPointThatThrowIsValidOnRunup = 0.7f;
		
		public const float PointWherePlayerStartsRunningOnRunup = 0.22f;
		
		public const float ScoreHardnessFactor = 0.4f;
		
		public static float TimeToLingerOnLandedDiscus = 1f;
		
		public static float PointBeforeWhichWeIgnoreThrows = 0.4f;



	}
}
