/*
 * Enumerates main menu network waiting stages: none, game mode, event selection and character
 * selection.
 */
using UnityEngine;
using Common.InGame;
using MainMenu;




namespace MainMenu
{
	public enum MainMenuNetworkWaitingStageEnum
	{
		None,
		WaitingForGameMode,
		WaitingForEventSelection,
		WaitingForCharacterSelection
	}
}
