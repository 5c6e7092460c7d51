/*
 * Enumerates shotput player states, from waiting and spinning through the throw outcomes.
 */
namespace ShotputEvent
{
	public enum PlayerStateEnum
	{
		None,
		Waiting, 
		Spinning,
		Throwing,
		AfterThrow,
		AfterLand,
		ThrowSuccess,
		ThrowFailure,
		ThrowEarly,
		ThrowLate,
		Finished
	}
}
