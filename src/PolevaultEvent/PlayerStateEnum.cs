/*
 * Enumerates pole vault player states, from idle through the run and jump timing to the outcome.
 */
namespace PolevaultEvent
{
	public enum PlayerStateEnum
	{
		None,
		Idle,
		IdelToReady,
		Running,
		LowerPole,
		RunningPole,
		JumpEarly,
		JumpLate,
		StartJump,
		JumpOver,
		JumpSuccess,
		JumpFail,
		Finished
	}
}
