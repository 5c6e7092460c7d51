/*
 * Lists shotput network message kinds, starting with a release message.
 */
using UnityEngine;

namespace ShotputEvent
{
	public enum ShotputNetworkMessageType
	{
		NewReleaseMessage,
		UpdatePlayerPathTimer,
		PlayerStateChanged,
		RegisterNewAttempt
	}
}
