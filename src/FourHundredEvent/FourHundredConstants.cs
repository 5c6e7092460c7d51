/*
 * Fixed tuning numbers: a player score range of 0.3 to 1.0 and a maximum run speed.
 */
namespace FourHundredEvent
{
  public class FourHundredConstants
  {
    public const float MinimumScoreForPlayer = 0.3f;
    public const float MaximumScoreForPlayer = 1.0f;
    
    public const float PlayerRunSpeedMaximum = 0.4f;
  }
}
