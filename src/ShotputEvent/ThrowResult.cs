/*
 * Enumerates throw outcomes; None has value zero, so it is the default of an unset result.
 */
namespace ShotputEvent
{
	public enum ThrowResult
	{
		None,
		Thrown,
		Success,
		Foul,
		Early,
		Late
	}
}
