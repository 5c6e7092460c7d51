/*
 * Two tuning constants for the discus event: a validity angle and a linger time.
 */
namespace DiscusEvent
{
    public class DiscusConstants
    {

        public const float AngleThatThrowIsValid = 25.0f;
        public const float TimeToLingerOnLandedDiscus = 2.0f;
    }
}
