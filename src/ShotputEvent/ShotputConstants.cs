/*
 * Shared shotput constants for throw-angle validity and post-landing linger time.
 */
using UnityEngine;

namespace ShotputEvent
{
    public class ShotputConstants
    {
        public const float AngleThatThrowIsValid = 50.0f;
        public const float TimeToLingerOnLandedShotput = 2.0f;
    }
}
