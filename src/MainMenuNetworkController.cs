/*
 * Keeps two devices' main menus in step over the network. Start subscribes to events from
 * StaticNetworkController, MainMenuController and GameKitManager, and RemoveEventHandlers undoes
 * each subscription. On connection each side sends its network mode, and only a peer with the
 * opposite mode moves the menus on. In wifi multiplayer, the server's menu changes send the chosen
 * game mode and events, which the client applies to GameModeSingleton. Both sides then swap
 * character models and move to NewGame once each has both sent and received one. Messages are
 * space-separated text whose tokens are parsed as enum names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuNetworkController : MonoBehaviour 
{
	
	private MainMenuController mainMenuController;
	private StaticNetworkController staticNetworkController;
	
	
	void Awake()
	{
		// Both objects are found scene-wide and Start subscribes to them, so each must exist in
		// the scene before this object starts.
		mainMenuController = FindObjectOfType(typeof(MainMenuController)) as MainMenuController;
		staticNetworkController = FindObjectOfType(typeof(StaticNetworkController)) as StaticNetworkController;
	}
	
	void Start()
	{
		staticNetworkController.OnConnection += staticNetworkController_OnConnection;
		staticNetworkController.OnDisconnection += staticNetworkController_OnDisconnection;
		staticNetworkController.OnMainMenuMessageReceived += staticNetworkController_OnMainMenuMessageReceived;
		mainMenuController.MenuOptionChanged += mainMenuController_MenuOptionChanged;
		GameKitManager.peerPickerCancelled += GameKitManager_peerPickerCancelled;
	}
	
	/// <summary>
	/// Mirrors the subscriptions made in Start, so that the publishers, including the static
	/// GameKitManager event, stop calling these handlers.
	/// </summary>
	public void RemoveEventHandlers()
	{
		staticNetworkController.OnConnection -= staticNetworkController_OnConnection;
		staticNetworkController.OnDisconnection -= staticNetworkController_OnDisconnection;
		staticNetworkController.OnMainMenuMessageReceived -= staticNetworkController_OnMainMenuMessageReceived;
		mainMenuController.MenuOptionChanged -= mainMenuController_MenuOptionChanged;
		GameKitManager.peerPickerCancelled -= GameKitManager_peerPickerCancelled;
	}
	
	/// <summary>
	/// Set just before this side ends the session itself, so the next disconnection is absorbed
	/// once instead of sending the menu back to MainMenu.
	/// </summary>
	public bool ManualDisconnection { get; set; }
	
	void staticNetworkController_OnDisconnection ()
	{
		if(!ManualDisconnection)
			mainMenuController.CurrentMenu = MainMenu.MenuOption.MainMenu;
		else
			ManualDisconnection = false;
	}
	
	void staticNetworkController_OnConnection ()
	{
		// Each side announces its own network mode as soon as a connection is made; the reply is
		// checked in the NetworkControlMessage case of the message handler.
		SendNetworkControlMessage();
	}
	
	/// <summary>
	/// Reached only after the peer reported a different network mode. The server goes on to pick
	/// the game type; the client enters the waiting screen at its game-mode stage.
	/// </summary>
	private void OnConnectionAfterClientServerValidated()
	{
		if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
		{
			//server is player1
			mainMenuController.CurrentMenu = MainMenu.MenuOption.GameTypeSelect;
		}
		else if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
		{
			//client is player2
			mainMenuController.MainMenuNetworkWaitingStage = MainMenu.MainMenuNetworkWaitingStageEnum.WaitingForGameMode;
			mainMenuController.CurrentMenu = MainMenu.MenuOption.NetworkWaitingSetup;
		}
	}
	
	void GameKitManager_peerPickerCancelled ()
	{
		mainMenuController.CurrentMenu = MainMenu.MenuOption.MainMenu;
	}
	
	/// <summary>
	/// Only in MultiplayerWifi does a menu change send anything, and most options send nothing.
	/// </summary>
	void mainMenuController_MenuOptionChanged (MainMenu.MenuOption menuOption)
	{
		//send changed message if we're the host - sends network messsage
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			switch(menuOption)
			{
			case MainMenu.MenuOption.None:
			case MainMenu.MenuOption.MainMenu:
			case MainMenu.MenuOption.NewGame:
			case MainMenu.MenuOption.LoadGame:
			case MainMenu.MenuOption.HighScoresMain:
			case MainMenu.MenuOption.HighScoresEvent:
			case MainMenu.MenuOption.HighScoresPentathlon:
			case MainMenu.MenuOption.OptionsiPad:
			case MainMenu.MenuOption.Training:
				break;
			
			// On the server, reaching character selection means the events are settled, so they
			// are sent to the client.
			case MainMenu.MenuOption.PlayerCharacterSelect:
				if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
				{
					SendEventSelectedMessage();
				}
				break;
			case MainMenu.MenuOption.PlayerNumberSelect:
				break;
			case MainMenu.MenuOption.GameTypeSelect:
				break;
			// On the server, reaching an event-select screen means the game mode is fixed, so it
			// is sent.
			case MainMenu.MenuOption.SingleEventSelect:
				if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
				{
					SendGameModeSelectedMessage();
				}
				break;
			case MainMenu.MenuOption.PentathlonEventSelect:
				if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
				{
					SendGameModeSelectedMessage();
				}
				break;
			case MainMenu.MenuOption.Credits:
				break;
			case MainMenu.MenuOption.NetworkModeSelect:
				break;
			case MainMenu.MenuOption.NetworkConnect:
				break;
			// The waiting screen at its character stage sends the local character pick.
			case MainMenu.MenuOption.NetworkWaitingSetup:
				if(mainMenuController.MainMenuNetworkWaitingStage == MainMenu.MainMenuNetworkWaitingStageEnum.WaitingForCharacterSelection)
				{
					SendCharacterSelectionMessage();
				}
				break;
			default:
				break;
			}
		}
	}
	
	public bool IsGameModeSelected { get; set; }
	public bool IsEventsSelected { get; set; }
	public bool IsCharacterSelected { get; set; }
	
	/// <summary>
	/// Immediate-mode GUI drawing for an OnGUI pass. It shows one status line per step the host
	/// must finish, driven by the Is...Selected flags that incoming messages set.
	/// </summary>
	public void ShowNetworkWaitingMenu()
	{
		GUI.Label(new Rect(213f,240f,639f,120f),"Waiting for Host to Setup Game","MedFontStyle");
		
		string gameModeStatusText = string.Empty;
		if(!(IsGameModeSelected))
			gameModeStatusText = "Waiting for Game Mode Selection...";
		else
			gameModeStatusText = "Game Mode Selected";
		
		GUI.Label(new Rect(213f,319.5f,639f,120f), gameModeStatusText, "MedFontStyle");
		
		string eventsStatusText = string.Empty;
		if(!(IsEventsSelected))
			eventsStatusText = "Waiting for Event Selection...";
		else
			eventsStatusText = "Events Selected";
		
		GUI.Label(new Rect(213f,426f,639f,120f), eventsStatusText, "MedFontStyle");
		
		string characterStatusText = string.Empty;
		if(!(IsCharacterSelected))
			characterStatusText = "Waiting for Character Selection...";
		else
			characterStatusText = "Character Selected";
		
		GUI.Label(new Rect(213f,532.53f,639f,120f), characterStatusText, "MedFontStyle");

	}
	
    public bool HasReceivedCharacterSelection { get; set; }
	
	public bool HasSentCharacterSelection { get; set; }
	
	/// <summary>
	/// Splits on spaces with empty entries dropped and discards the first token; the next token
	/// names the message type and later tokens carry its data. For tokens [prefix,
	/// GameModeSelected, Pentathlon], the type is GameModeSelected and the data is Pentathlon. An
	/// unknown name makes Enum.Parse throw ArgumentException.
	/// </summary>
	void staticNetworkController_OnMainMenuMessageReceived (string message)
	{
		List<string> splitList = new List<string>(message.Split(new string[]{" "},System.StringSplitOptions.RemoveEmptyEntries));
		splitList.RemoveAt(0);
		MainMenu.MainMenuNetworkMessageType networkMessageType = (MainMenu.MainMenuNetworkMessageType)Enum.Parse(typeof(MainMenu.MainMenuNetworkMessageType), splitList[0]);
		
		switch(networkMessageType)
		{
			case MainMenu.MainMenuNetworkMessageType.GameModeSelected:
				GameModeSingleton.Instance.CurrentGameMode = (GameMode)Enum.Parse(typeof(GameMode), splitList[1]);
				IsGameModeSelected = true;
				//next - wait for game event -> set event list
				mainMenuController.MainMenuNetworkWaitingStage = MainMenu.MainMenuNetworkWaitingStageEnum.WaitingForEventSelection;
				break;
			case MainMenu.MainMenuNetworkMessageType.SingleEventSelected:
				GameModeSingleton.Instance.CurrentEvent = (EventEnum)Enum.Parse(typeof(EventEnum), splitList[1]);
				IsEventsSelected = true;
				//next - wait for character select -> do character select
				mainMenuController.CurrentMenu = MainMenu.MenuOption.PlayerCharacterSelect;
				break;
			case MainMenu.MainMenuNetworkMessageType.PentathlonSelected:
				// Reads exactly five event names from tokens 1 to 5; with fewer tokens the indexer
				// throws ArgumentOutOfRangeException.
				List<EventEnum> eventList = new List<EventEnum>();
				for(int i = 1; i < 6; i++)
				{
					EventEnum newEvent = (EventEnum)Enum.Parse(typeof(EventEnum), splitList[i]);
					eventList.Add(newEvent);
				}
				GameModeSingleton.Instance.EventList = eventList;
				GameModeSingleton.Instance.SetUpForPentathlon();
				IsEventsSelected = true;
				//next - wait for character select -> do character select
				mainMenuController.CurrentMenu = MainMenu.MenuOption.PlayerCharacterSelect;
				break;
			case MainMenu.MainMenuNetworkMessageType.CharacterSelection:
				// The peer's pick fills the other player's slot: a server stores it as player two
				// and a client as player one. Only the model comes over the wire, and the name is
				// fixed locally.
				CharacterStatistics stats = new CharacterStatistics();
				stats.Name = "WIFOMan";
				stats.Model = (CharacterModel)Enum.Parse(typeof(CharacterModel), splitList[1]);
				if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
					GameModeSingleton.Instance.PlayerTwoStats = stats;
				else if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
					GameModeSingleton.Instance.PlayerOneStats = stats;
				// Together with HasSentCharacterSelection this forms a two-way handshake:
				// whichever of receiving or sending happens second moves the menu to NewGame.
				HasReceivedCharacterSelection = true;
				if(HasSentCharacterSelection)
					mainMenuController.CurrentMenu = MainMenu.MenuOption.NewGame;
				break;
			// A confirmation counts as a received selection but leaves the player stats unchanged.
			case MainMenu.MainMenuNetworkMessageType.CharacterSelectionConfirmation:
				HasReceivedCharacterSelection = true;
				if(HasSentCharacterSelection)
					mainMenuController.CurrentMenu = MainMenu.MenuOption.NewGame;
				break;
			case MainMenu.MainMenuNetworkMessageType.NetworkControlMessage:
				NetworkModeEnum receivedNetworkMode = (NetworkModeEnum)Enum.Parse(typeof(NetworkModeEnum), splitList[1]);
				// Two hosts or two clients cannot pair, so the session is invalidated and an error
				// is shown. ManualDisconnection is set first so that a following disconnection
				// event does not replace the error screen with MainMenu.
				if(GameModeSingleton.Instance.NetworkMode == receivedNetworkMode)
				{
					ManualDisconnection = true;
					GameKitBinding.invalidateSession();
					mainMenuController.DisplayErrorMessageScreen("Both players selected " + GameModeSingleton.Instance.NetworkMode);
				}
				else
					OnConnectionAfterClientServerValidated();
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Each send builds the message type name, a space and the value, for example "GameModeSelected
	/// SingleEvent", and sends it as a MainMenuMessage of type EventSpecificMessage.
	/// </summary>
	internal void SendGameModeSelectedMessage()
	{
		string messageText = string.Empty;
		
		messageText += MainMenu.MainMenuNetworkMessageType.GameModeSelected;
		messageText += " ";
		messageText += GameModeSingleton.Instance.CurrentGameMode.ToString();
		
		staticNetworkController.MySendMessage(NetworkEventMessageType.MainMenuMessage,NetworkMessageType.EventSpecificMessage, messageText);
	}
	
	internal void SendNetworkControlMessage()
	{
		string messageText = string.Empty;
		
		messageText += MainMenu.MainMenuNetworkMessageType.NetworkControlMessage;
		messageText += " ";
		messageText += GameModeSingleton.Instance.NetworkMode.ToString();
		
		staticNetworkController.MySendMessage(NetworkEventMessageType.MainMenuMessage,NetworkMessageType.EventSpecificMessage, messageText);
	}
	
	/// <summary>
	/// If the game mode is neither SingleEvent nor Pentathlon, the message text stays empty and is
	/// still sent.
	/// </summary>
	internal void SendEventSelectedMessage()
	{
		string messageText = string.Empty;
		
		if(GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent)
		{
			messageText += MainMenu.MainMenuNetworkMessageType.SingleEventSelected;
			messageText += " ";
			messageText += GameModeSingleton.Instance.CurrentEvent.ToString();
		}
		else if(GameModeSingleton.Instance.CurrentGameMode == GameMode.Pentathlon)
		{
			messageText += MainMenu.MainMenuNetworkMessageType.PentathlonSelected;
			messageText += " ";
			// Each event name is followed by a space; the receiver's split drops the trailing
			// empty entry.
			foreach(EventEnum eventEnum in GameModeSingleton.Instance.EventList)
				messageText += eventEnum.ToString() + " ";
		}
		
		staticNetworkController.MySendMessage(NetworkEventMessageType.MainMenuMessage,NetworkMessageType.EventSpecificMessage, messageText);
	}
	
	internal void SendCharacterSelectionMessage()
	{
		string messageText = string.Empty;
		
		messageText += MainMenu.MainMenuNetworkMessageType.CharacterSelection;
		messageText += " ";
		// Sends the local player's own model, player one on the server and player two on the
		// client, which is the reverse of where received picks are stored.
		if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
			messageText += GameModeSingleton.Instance.PlayerOneStats.Model.ToString();
		else if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
			messageText += GameModeSingleton.Instance.PlayerTwoStats.Model.ToString();
		
		staticNetworkController.MySendMessage(NetworkEventMessageType.MainMenuMessage,NetworkMessageType.EventSpecificMessage, messageText);
		
		if(HasReceivedCharacterSelection)
			mainMenuController.CurrentMenu = MainMenu.MenuOption.NewGame;
		
		// The flag is set after the check above, so this call moves to NewGame only if the peer's
		// selection had already arrived.
		HasSentCharacterSelection = true;
	}
	
	/// <summary>
	/// If the picker is cancelled and GameKitManager raises peerPickerCancelled, the subscribed
	/// handler returns the menu to MainMenu.
	/// </summary>
	internal void ShowPeerPicker()
	{
		GameKitBinding.showPeerPicker(false);
	}
}
