using UnityEngine;
using InControl;
using Http;
using UnityEngine.UI;
using Common.Audio;
using MHLab.PATCH.Utilities;
using UnityEngine.SceneManagement;
using GameCenter;
using Common.InGame;
using Common.Firebase;
using GooglePlayGames;
using MainMenu;
using Common.Network;




namespace MainMenu
{
	/// <summary>
	/// Network setup stages in the order the menu moves through them; None means no wait.
	/// </summary>
	public enum MainMenuNetworkWaitingStageEnum
	{
		None,
		WaitingForGameMode,
		WaitingForEventSelection,
		WaitingForCharacterSelection
	}
}
