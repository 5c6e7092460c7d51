/*
 * Lists the kinds of network message sent during the long jump event.
 */
using UnityEngine;

namespace LongjumpEvent
{
	public enum LongJumpNetworkMessageType
	{
		NewJumpInput,
		UpdatePlayerPathTimer,
		PlayerStateChanged,
		RegisterNewAttempt
	}
}
