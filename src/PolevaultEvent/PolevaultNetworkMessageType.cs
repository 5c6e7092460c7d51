/*
 * Lists pole vault network message kinds, including bar height and bar position.
 */
using UnityEngine;

namespace PolevaultEvent
{
	public enum PolevaultNetworkMessageType
	{
		NewJumpInput,
		UpdatePlayerPathTimer,
		PlayerStateChanged,
		RegisterNewAttempt,
		SendBarHeight,
		SendBarPosition
	}
}
