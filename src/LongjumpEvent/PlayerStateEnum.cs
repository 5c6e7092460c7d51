/*
 * Enumerates long jump player states, from waiting and running through the landing results.
 */
namespace LongjumpEvent
{
	public enum PlayerStateEnum
	{
		None,
		Waiting,
		ReadyToRun,
		Running,
		Jumping,
		Landing,
		LandSuccess,
		LandFail,
		JumpEarly,
		NoJump
	}
}
