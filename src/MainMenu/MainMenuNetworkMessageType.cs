/*
 * Lists main menu network message kinds, covering game mode, event and character selection.
 */
using UnityEngine;

namespace MainMenu
{
	public enum MainMenuNetworkMessageType
	{
		GameModeSelected,
		SingleEventSelected,
		PentathlonSelected,
		CharacterSelection,
		CharacterSelectionConfirmation,
		NetworkControlMessage
	}
}
