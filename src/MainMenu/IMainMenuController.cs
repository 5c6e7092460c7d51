/*
 * Main menu controller contract: changes to the current menu are announced through
 * MenuOptionChanged, alongside level loading, the click sound, back-button handling and the
 * network waiting stage.
 */
using UnityEngine;

namespace MainMenu
{
	public delegate void MenuChangedEventHandler(MenuOption menuOption);

	public interface IMainMenuController
	{
		event MenuChangedEventHandler MenuOptionChanged;


		MenuOption CurrentMenu {get;set;}

		bool IsLoadingLevel {get;set;}
		void PlayClickSound();
		void BackButtonIfPressed(MenuOption menuOption);

		Texture2D playerOvalTexture{get;set;}

		MainMenuNetworkWaitingStageEnum MainMenuNetworkWaitingStage{get;set;}

	}
}
