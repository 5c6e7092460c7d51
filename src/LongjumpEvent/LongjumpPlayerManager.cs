/*
 * Declares the callback signature that reports a long jump player state change.
 */
using UnityEngine;
using Common.InGame;
using MainMenu;

namespace LongjumpEvent
{
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
}
