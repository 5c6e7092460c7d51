/*
 * Builds and draws a vertical column of menu buttons for one MainMenu screen. SetMenuOptions
 * refills three parallel lists (label, target menu and optional selection object) and picks a
 * layout. ShowMainMenuList, called during a GUI pass, handles the back button when one is set and
 * draws one button per entry. A click stores the entry's selection object before setting the
 * controller's CurrentMenu, so the object is in place when the menu changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainMenu;

public class NewGUIStyleList : MonoBehaviour
{
	const string ScrollButtonStyleString = "ScrollButtonStyle";
	const string GroupStyleString = "GroupStyle";
	const string EmptyString = "";
	
	int numberOfOptions;
	List<string> buttonTextList = new List<string>();
	List<MenuOption> menuOptionList = new List<MenuOption>();
	List<object> selectionObjectList = new List<object>();
	
	float xval;
	float yval;
	
	public object CurrentSelectionObject { get; set; }
	
	public MenuOption BackButtonMenuOption { get; set; }
	
	protected IMainMenuController mainMenuController;
	
	void Awake()
	{
		// Finds the concrete MainMenuController and uses it through IMainMenuController; the
		// result is null if none is in the scene or the type doesn't implement the interface.
		mainMenuController = FindObjectOfType(typeof(MainMenuController)) as IMainMenuController;
	}
	
	void Start ()
	{
		
	}
	
	int ButtonSizeX;
	int ButtonSizeY;
	int rowSpacer;
	int XValue;
	int yOffset;
	
	public void SetMenuOptions(MenuOption option)
	{
		buttonTextList.Clear();
		menuOptionList.Clear();
		selectionObjectList.Clear();
		
		// The main menu gets smaller, tighter buttons. XValue centres each button on x = 512: 512
		// - 300*0.5 = 362 for the main menu and 512 - 163 = 349 otherwise.
		if(option == MenuOption.MainMenu)
		{
			ButtonSizeX = 300;
			ButtonSizeY = 84;
			rowSpacer = 101;
			XValue = 512 - (int)(ButtonSizeX * 0.5f);
			yOffset = 264;
		}
		else
		{
			ButtonSizeX = 326;
			ButtonSizeY = 91;
			rowSpacer = 144;
			XValue = 512 - (int)(ButtonSizeX * 0.5f);
			yOffset = 192;
		}
		
		switch(option)
		{
			case MenuOption.MainMenu:
				AddMenuOption("New Game",MenuOption.PlayerNumberSelect);
				AddMenuOption("High Scores",MenuOption.HighScoresMain);
				AddMenuOption("Achievements",MenuOption.AchievementsMain);
				AddMenuOption("Options",MenuOption.OptionsiPad);
				AddMenuOption("Credits",MenuOption.Credits);
				BackButtonMenuOption = MenuOption.None;
				break;
			
			case MenuOption.NewGame:
			case MenuOption.LoadGame:
			case MenuOption.HighScoresMain:
				AddMenuOption("Single Events",MenuOption.HighScoresEvent);
				AddMenuOption("Pentathlon",MenuOption.HighScoresPentathlon);
				BackButtonMenuOption = MenuOption.MainMenu;
				break;
			
			case MenuOption.Training:
			case MenuOption.PlayerCharacterSelect:
			// Load Game appears only when PlayerPrefs has the saved-game key. The selection object
			// holds a PlayerMode here and a NetworkModeEnum under NetworkModeSelect, so readers of
			// CurrentSelectionObject must check its type.
			case MenuOption.PlayerNumberSelect:
				AddMenuOption("1 Player",MenuOption.GameTypeSelect,PlayerMode.SinglePlayer);
				AddMenuOption("2 Player",MenuOption.GameTypeSelect,PlayerMode.MultiplayerLocal);
				AddMenuOption("2P - Bluetooth",MenuOption.NetworkModeSelect,PlayerMode.MultiplayerWifi);
				if (PlayerPrefs.HasKey(Constants.SavedGameIsPresent))
					AddMenuOption("Load Game",MenuOption.LoadGame);
				BackButtonMenuOption = MenuOption.MainMenu;
				break;
			
			case MenuOption.GameTypeSelect:
				AddMenuOption("Single Event",MenuOption.SingleEventSelect);
				AddMenuOption("Pentathlon",MenuOption.PentathlonEventSelect);
				AddMenuOption("Training",MenuOption.Training);
				BackButtonMenuOption = MenuOption.PlayerNumberSelect;
				break;
			
			// BackButtonMenuOption is not assigned here or in the cases below, so it keeps
			// whatever the previous screen set.
			case MenuOption.NetworkModeSelect:
				AddMenuOption("Host Game",MenuOption.NetworkConnect,NetworkModeEnum.Server);
				AddMenuOption("Join Game",MenuOption.NetworkConnect,NetworkModeEnum.Client);
				break;
			
			case MenuOption.NetworkConnect:
			
				break;
			
			case MenuOption.NetworkWaitingSetup:
			
				break;
			
			default:
			
				break;
		}
		
		// ShowMainMenuList loops over this count, so it must be refreshed after each rebuild;
		// screens with no entries draw no buttons.
		numberOfOptions = menuOptionList.Count;
	}
	
	void AddMenuOption(string text, MenuOption option)
	{
		AddMenuOption(text, option, null);
	}
	
	void AddMenuOption(string text, MenuOption option, object selectionObject)
	{
		buttonTextList.Add(text);
		menuOptionList.Add(option);
		selectionObjectList.Add(selectionObject);
	}
	
	void Update ()
	{
	}

	bool PauseAfterSelect { get; set; }
	
	IEnumerator PauseAfterSelectCoroutine()
	{
		PauseAfterSelect = true;
		
		yield return new WaitForSeconds(0.3f);
		
		PauseAfterSelect = false;
	}
	
	public void ShowMainMenuList()
	{
		if(BackButtonMenuOption != MenuOption.None)
		{
			mainMenuController.BackButtonIfPressed(BackButtonMenuOption);
		}
		
		int i = 0;
		// Row i sits at yOffset + rowSpacer*i; for example, the third main-menu button (i = 2) is
		// at y = 264 + 202 = 466.
		for(i = 0; i < numberOfOptions; i++)
		{
			if (GUI.Button(new Rect(XValue, yOffset+(rowSpacer*i), ButtonSizeX, ButtonSizeY), buttonTextList[i], "EventButtonStyle"))
   			{
				StartCoroutine(PauseAfterSelectCoroutine());
				mainMenuController.PlayClickSound();
				// The selection object is stored before CurrentMenu changes, so whatever reacts to
				// the menu change can already read it.
				CurrentSelectionObject = selectionObjectList[i];
				mainMenuController.CurrentMenu = menuOptionList[i];
			}
		}
	}
}
