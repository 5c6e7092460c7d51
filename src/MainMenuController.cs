/*
 * Runs the main menu as a state machine keyed on MenuOption, using Unity's immediate-mode GUI.
 * Assigning CurrentMenu raises MenuOptionChanged only when the value really changes.
 * OnChangeMenuState, subscribed in Awake, does the one-time work for the new state: it configures
 * the shared scrollable list, sets the game mode in GameModeSingleton, or loads an event scene.
 * OnGUI then draws the current state every GUI pass, and its buttons move the menu along by
 * assigning CurrentMenu again. Settings are loaded from GameModeSingleton in Awake and saved when
 * the application quits.
 */
using UnityEngine;
using MainMenu;

/// <summary>
/// Other components can subscribe to MenuOptionChanged through the IMainMenuController interface to
/// follow menu changes.
/// </summary>
public class MainMenuController : MonoBehaviour , MainMenu.IMainMenuController
{
	/// <summary>
	/// Drawn by CreditsMenuOption as a single tall label that scrolls upward inside a clipped
	/// group.
	/// </summary>
	private const string CreditText = "\r\n\t\r\n\t\r\n\r\nGame Designer:\r\nJordan Fielding\r\n \r\nProducer:\r\nRowan Hale\r\n \r\nProgrammer:\r\nCasey Brooks\r\n \r\nMusic:\r\nMorgan Ellery\r\n\r\nAnimator: \r\nRiley Quinn\r\n\r\nInterface Designer:\r\nTaylor Ashford\r\n\t\r\n3D Artists:\r\nJamie Corwin\r\nRowan Hale\r\n\r\nTexture Artists:\r\nJamie Corwin\r\nTaylor Ashford\r\nAvery Linwood\r\n\r\nConcept Artist:\r\nDrew Pemberton\r\n\r\nAdditional Thanks:\r\nHarper Vale\r\nAwesome Fighter Animation\r\n\r\n";

	private string titleString = string.Empty;
	/// <summary>
	/// Full-screen rectangles sized for a 1024x768 screen in GUI coordinates, where y grows
	/// downward.
	/// </summary>
	private Rect  sizeOfBackgroun = new Rect(0,0,1024,768); 
	private Rect  sizeofNewBackground = new Rect(0,0,1024,768); 
	private Rect  sizeOfTitleString = new Rect(319.5f,34f,426f,240f); 
	/// <summary>
	/// Holds the same style name that some GUI.Label calls below pass as a literal.
	/// </summary>
	string LargeFontStyleString = "LargeFontStyle";
	
	/// <summary>
	/// The list, high-score, sound and network components are taken from this GameObject in Awake;
	/// the pentathlon, options and character lists are found anywhere in the scene.
	/// </summary>
	private NewGUIStyleList scrollableList;
	private HighScoreDisplay highScoresDisplay;
	private PentathlonEventSelection pentathlonEventSelection;
	private OptionsScreen optionsScreen;
	private CharacterSelectionScrollableList charSelectionScrollList;
	private MainMenuSoundManager mainMenuSoundManager;
	private MainMenuNetworkController mainMenuNetworkController;
	
	//GUI Textures
	private Texture2D backgroundScreen = null;
	private Texture2D newBackgroundScreen = null;
	private Texture2D loadingScreen = null;
	
	/// <summary>
	/// The Back button's area in the lower-left corner, shared by every screen that calls
	/// BackButtonIfPressed.
	/// </summary>
	private Rect backButtonRect = new Rect(10.65f,628f,137f,119f);
	
	public Texture2D playerOvalTexture {get; set;}
	public GUISkin myGuiSkin;
	public AudioClip okClickAudioClip = null;
	
	/// <summary>
	/// Starts as None, so the first assignment in Start always differs from it and raises the
	/// change event.
	/// </summary>
	private MainMenu.MenuOption currentMenu = MainMenu.MenuOption.None;
	
	private bool isLoadingLevel = false;
	
	/// <summary>
	/// Raised by the CurrentMenu setter with the new state. The controller subscribes its own
	/// OnChangeMenuState in Awake.
	/// </summary>
	public event MenuChangedEventHandler MenuOptionChanged;
	public MainMenuNetworkWaitingStageEnum MainMenuNetworkWaitingStage {get; set;}

	private EventEnum selectedEvent;

	/// <summary>
	/// The credits label's upward offset in pixels; it grows by 36 per second once the pause has
	/// run out.
	/// </summary>
	private float creditsScrollPosition = 0;
	/// <summary>
	/// The pause in seconds before the credits start to scroll; it is reset to 2 on entering
	/// Credits and after each wrap.
	/// </summary>
	private float creditsScrollJustChangedBuffer = 2;

	/// <summary>
	/// Writes GameModeSingleton's values back to storage, which Awake loads on startup.
	/// </summary>
	private void OnApplicationQuit()
	{
		GameModeSingleton.Instance.SaveValues();
	}

	void Awake ()
	{
		GameModeSingleton.Instance.LoadValues();

		// Each lookup returns null if this GameObject has no such component, and the later calls
		// on that field would then fail.
		scrollableList = GetComponent(typeof(NewGUIStyleList)) as NewGUIStyleList;
		highScoresDisplay = GetComponent(typeof(HighScoreDisplay)) as HighScoreDisplay;
		mainMenuSoundManager = GetComponent(typeof(MainMenuSoundManager)) as MainMenuSoundManager;
		mainMenuNetworkController = GetComponent(typeof(MainMenuNetworkController)) as MainMenuNetworkController;
		
		pentathlonEventSelection = FindObjectOfType(typeof(PentathlonEventSelection)) as PentathlonEventSelection;
		optionsScreen = FindObjectOfType(typeof(OptionsScreen)) as OptionsScreen;
		charSelectionScrollList = FindObjectOfType(typeof(CharacterSelectionScrollableList)) as CharacterSelectionScrollableList;
		
		//Textures
		backgroundScreen = Resources.Load("iPad Resources/BackgroundScreens/iPad_01_background") as Texture2D;
		newBackgroundScreen = Resources.Load("iPad Resources/BackgroundScreens/iPad_02_background") as Texture2D;
		loadingScreen = Resources.Load("iPad Resources/BackgroundScreens/iPad_06_loading_bg_image") as Texture2D;
		playerOvalTexture = Resources.Load("iPad Resources/CharacterSelection/iPad_05_player_number_oval") as Texture2D;
		
		// This is done in Awake so the handler is already attached when Start assigns the first
		// menu state.
		MenuOptionChanged += OnChangeMenuState;
	}
	
	void Start()
	{
		// A scene can set ReturnToErrorScreen before it loads the menu so that the menu opens on
		// the error. The flag is cleared so that later returns open the normal main menu.
		if (GameModeSingleton.Instance.ReturnToErrorScreen) {
			CurrentMenu = MainMenu.MenuOption.ErrorMessageScreen;
			GameModeSingleton.Instance.ReturnToErrorScreen = false;
		} else {
			CurrentMenu = MainMenu.MenuOption.MainMenu;
		}
	}

	public MainMenu.MenuOption CurrentMenu
	{
		get{return currentMenu;}	
		set{
			// Handlers can assign CurrentMenu again while running. This check stops an assignment
			// of the current value from raising the event a second time.
			if(currentMenu != value)
			{
				currentMenu = value;
				
				if (MenuOptionChanged != null) {
					MenuOptionChanged(currentMenu);
				}
			}
		}	
	}

	/// <summary>
	/// Does the one-time work for each state as it is entered. Some cases assign CurrentMenu, which
	/// runs this handler again before the outer call finishes. The final line then sets the title
	/// from the outer menuOption, so the outer state's title is the one that stays.
	/// </summary>
	void OnChangeMenuState(MainMenu.MenuOption menuOption) 
	{
		switch (menuOption) 
		{
			case MainMenu.MenuOption.HighScoresEvent: {
				highScoresDisplay.RefreshScores();		
				break;
			}
			case MainMenu.MenuOption.HighScoresPentathlon: {
				highScoresDisplay.RefreshScoresPentathlon();		
				break;
			}

			// Going back to the main menu always resets the player mode to single player.
			case MainMenu.MenuOption.MainMenu:
				GameModeSingleton.Instance.CurrentPlayerMode = PlayerMode.SinglePlayer;
				scrollableList.SetMenuOptions(menuOption);
			break;

			case MainMenu.MenuOption.HighScoresMain:
					print("Trying to show leaderboard");
					// The Game Center leaderboard shows as an overlay over the high scores screen.
					GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);		
					scrollableList.SetMenuOptions(menuOption);
				break;
			// Shows the achievements overlay and goes straight back to MainMenu. The nested call
			// sets an empty title, and the outer line sets an empty title too, through the default
			// case of GetTitleString.
			case MainMenu.MenuOption.AchievementsMain:
					print("Trying to show Achievements");
					GameCenterBinding.showAchievements();		
					CurrentMenu = MainMenu.MenuOption.MainMenu;
				break;

			case MainMenu.MenuOption.PlayerNumberSelect:
				scrollableList.SetMenuOptions(menuOption);
			break;
			
			// Event handlers are removed before Application.LoadLevel leaves this scene. The scene
			// name comes from CurrentEvent, which SingleEventSelect or the pentathlon setup chose
			// earlier.
			case MainMenu.MenuOption.NewGame:
				GameModeSingleton.Instance.LoadSavedGame = false;
				mainMenuSoundManager.RemoveEventHandlers();
				mainMenuNetworkController.RemoveEventHandlers();

				Application.LoadLevel(GameModeSingleton.Instance.GetEventSceneString(GameModeSingleton.Instance.CurrentEvent));
			break;
			
			case MainMenu.MenuOption.LoadGame:
				// Runs before the scene name is read, so GetEventSceneString receives CurrentEvent
				// as it stands after the stats load.
				SaveLoadManager.LoadGameStats();
				GameModeSingleton.Instance.LoadSavedGame = true;
				mainMenuSoundManager.RemoveEventHandlers();
				mainMenuNetworkController.RemoveEventHandlers();
				Application.LoadLevel(GameModeSingleton.Instance.GetEventSceneString(GameModeSingleton.Instance.CurrentEvent));
			break;

			// The order matters. The nested switch to SingleEventSelect first sets
			// GameMode.SingleEvent and the title "Single Event". The next line then sets
			// GameMode.Training, and the outer call sets the title to "Training". The Back button
			// on the event screen therefore returns to MainMenu.
			case MainMenu.MenuOption.Training:
				CurrentMenu = MainMenu.MenuOption.SingleEventSelect;
				GameModeSingleton.Instance.CurrentGameMode = GameMode.Training;
			break;
	
			case MainMenu.MenuOption.PlayerCharacterSelect:
			break;
			case MainMenu.MenuOption.GameTypeSelect:
				scrollableList.SetMenuOptions(menuOption);
				// The player mode is taken only when the list's selection is a boxed PlayerMode.
				// Any other selection leaves CurrentPlayerMode as it was.
				if (scrollableList.CurrentSelectionObject is PlayerMode) {
					GameModeSingleton.Instance.CurrentPlayerMode = (PlayerMode)(int)scrollableList.CurrentSelectionObject;
				}
			break;

			// Unlike GameTypeSelect, this checks only for null before casting the selection
			// through int to PlayerMode.
			case MainMenu.MenuOption.NetworkModeSelect:
				scrollableList.SetMenuOptions(menuOption);				
				if (scrollableList.CurrentSelectionObject != null) {
					GameModeSingleton.Instance.CurrentPlayerMode = (PlayerMode)(int)scrollableList.CurrentSelectionObject;
				}
				break;

			case MainMenu.MenuOption.SingleEventSelect:
				GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
				break;
			case MainMenu.MenuOption.PentathlonEventSelect:
				GameModeSingleton.Instance.CurrentGameMode = GameMode.Pentathlon;
				// event change is handled by the pentathlon event list.
			break;

			// Restarts the credits from the top with the 2-second pause on every visit.
			case MainMenu.MenuOption.Credits:
				creditsScrollPosition = 0;
				creditsScrollJustChangedBuffer = 2;
			break;

			// Needs a non-null selection that unboxes to int, because it is cast through int to
			// NetworkModeEnum before the peer picker opens.
			case MainMenu.MenuOption.NetworkConnect:
				GameModeSingleton.Instance.NetworkMode = (NetworkModeEnum)(int)scrollableList.CurrentSelectionObject;
				mainMenuNetworkController.ShowPeerPicker();
			break;
			
			default:
			break;
		}
		
		titleString = GetTitleString(menuOption);			
	}
	
	/// <summary>
	/// Maps a state to the heading OnGUI draws at the top. States that are not listed, such as
	/// AchievementsMain and ErrorMessageScreen, fall to the default and get an empty heading.
	/// </summary>
	string GetTitleString(MainMenu.MenuOption menuOption)
	{
		switch(menuOption)
		{
			case MainMenu.MenuOption.None: 				
			case MainMenu.MenuOption.MainMenu: return string.Empty;
				
			case MainMenu.MenuOption.NewGame:
			case MainMenu.MenuOption.LoadGame:return "Loading";
				
			case MainMenu.MenuOption.HighScoresMain:return "High Scores";
			case MainMenu.MenuOption.HighScoresEvent:return "Single Event";
			case MainMenu.MenuOption.HighScoresPentathlon:return "Pentathlon";
				
			case MainMenu.MenuOption.OptionsiPad:return "Options";
				
			case MainMenu.MenuOption.Training:return "Training";
			case MainMenu.MenuOption.PlayerCharacterSelect: return string.Empty;
			case MainMenu.MenuOption.PlayerNumberSelect: return "New Game";
			case MainMenu.MenuOption.GameTypeSelect: return "Game Mode";
			
			case MainMenu.MenuOption.SingleEventSelect: return "Single Event";
			case MainMenu.MenuOption.PentathlonEventSelect: return string.Empty;

			case MainMenu.MenuOption.Credits: return "Credits";

			case MainMenu.MenuOption.NetworkModeSelect: return string.Empty;
			case MainMenu.MenuOption.NetworkConnect: return "Connect";
			case MainMenu.MenuOption.NetworkWaitingSetup: return string.Empty;

			default:
				return string.Empty; 
		}
	}
	
	public bool IsLoadingLevel{get{return isLoadingLevel;}set{isLoadingLevel = value;} }
		
	/// <summary>
	/// Plays the click through this GameObject's AudioSource at the saved volume. Nothing is played
	/// while sound is disabled in the options.
	/// </summary>
	public void PlayClickSound()
	{
		if (GameOptionsSingleton.Instance.SoundEnabled) {
			audio.PlayOneShot(okClickAudioClip, GameOptionsSingleton.Instance.SoundVolume);
		}
	}

	/// <summary>
	/// Runs on every GUI pass and draws the screen for CurrentMenu. A button press can change
	/// CurrentMenu partway through a pass, and the following passes then draw the new state.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = myGuiSkin;

		// These four states share the scrollable list, which OnChangeMenuState loaded with the
		// right options when each state was entered.
		switch (CurrentMenu) 
		{
			case MainMenu.MenuOption.MainMenu:
			case MainMenu.MenuOption.HighScoresMain:
			case MainMenu.MenuOption.PlayerNumberSelect:
			case MainMenu.MenuOption.GameTypeSelect:

				// Only the main menu uses the first background and shows no heading. The sub-menus
				// use the second background with a title.
				if (CurrentMenu != MainMenu.MenuOption.MainMenu) {
				
					GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
					GUI.Label(sizeOfTitleString, titleString, LargeFontStyleString);
				
				} else {
					GUI.DrawTexture(sizeOfBackgroun, backgroundScreen);
				}			

				scrollableList.ShowMainMenuList();
			break;

			// These states are drawn only for the short time between the state change and the
			// scene load that OnChangeMenuState starts.
			case MainMenu.MenuOption.NewGame:
			case MainMenu.MenuOption.LoadGame:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, titleString, "LargeFontStyle");
				GUI.DrawTexture(new Rect(213,240,598.53f,432), loadingScreen);
			break;
			
			case MainMenu.MenuOption.HighScoresEvent:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, titleString, LargeFontStyleString);	
				highScoresDisplay.DisplayHighScores();		
				BackButtonIfPressed(MainMenu.MenuOption.HighScoresMain);				
			break;

			case MainMenu.MenuOption.HighScoresPentathlon:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, titleString, LargeFontStyleString);	
				highScoresDisplay.DisplayHighScoresPentathlon();		
				BackButtonIfPressed(MainMenu.MenuOption.HighScoresMain);				

			break;

			case MainMenu.MenuOption.Training:

				break;

			case MainMenu.MenuOption.PlayerCharacterSelect:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, "Character Select", "LargeFontStyle");	
				charSelectionScrollList.ShowMainMenuList();
			break;

			// A press stores the chosen event and moves on to character select. That change runs
			// OnChangeMenuState, which sets an empty title for PlayerCharacterSelect.
			case MainMenu.MenuOption.SingleEventSelect:
				if (ShowSingleEventSelectScreen())
				{
					GameModeSingleton.Instance.CurrentEvent = selectedEvent;
					CurrentMenu = MainMenu.MenuOption.PlayerCharacterSelect;
				}
			break;

			case MainMenu.MenuOption.PentathlonEventSelect:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, "Pentathlon", "LargeFontStyle");
				GUI.DrawTexture(new Rect(406.5f,108f,211f,74f), playerOvalTexture);

				GUI.Label(new Rect(457f,125f,127.8f,48f),string.Format("Select {0} events",MainMenuConstants.NumberOfEventsForPentathlon), "SmallFontStyle");

				// Returns true once the pentathlon list has a full choice. The events are copied
				// into GameModeSingleton before SetUpForPentathlon runs.
				if(pentathlonEventSelection.ShowMainMenuList())
				{
					GameModeSingleton.Instance.EventList = pentathlonEventSelection.SelectedEventsList;
					GameModeSingleton.Instance.SetUpForPentathlon();

					CurrentMenu = MainMenu.MenuOption.PlayerCharacterSelect;
				}
			break;

			case MainMenu.MenuOption.NetworkModeSelect:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				BackButtonIfPressed(MainMenu.MenuOption.PlayerNumberSelect);
				
				scrollableList.ShowMainMenuList();
			break;

			case MainMenu.MenuOption.NetworkConnect:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, titleString, LargeFontStyleString);	
			break;

			case MainMenu.MenuOption.NetworkWaitingSetup:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				mainMenuNetworkController.ShowNetworkWaitingMenu();
			break;

			case MainMenu.MenuOption.Credits:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, titleString, LargeFontStyleString);	

				CreditsMenuOption();

				BackButtonIfPressed(MainMenu.MenuOption.MainMenu);				
			break;

			case MainMenu.MenuOption.OptionsiPad:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(sizeOfTitleString, "Options", "LargeFontStyle");
				optionsScreen.ShowSpecificScreen();
				BackButtonIfPressed(MainMenu.MenuOption.MainMenu);
			break;

			// Shows the text saved by DisplayErrorMessageScreen, or by an earlier scene, below the
			// usual title area.
			case MainMenu.MenuOption.ErrorMessageScreen:
				GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
				GUI.Label(new Rect(319.5f, 360f, 426f, 240f), GameModeSingleton.Instance.ErrorMessageToShow, "MedFontStyle");
				BackButtonIfPressed(MainMenu.MenuOption.MainMenu);
			break;

			default:
			break;
		}
	}

	/// <summary>
	/// Draws a two-column grid of ten event buttons and returns true on the pass in which one is
	/// pressed, with selectedEvent set to match. Otherwise it returns false.
	/// </summary>
	private bool ShowSingleEventSelectScreen()
	{

		GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
		GUI.Label(sizeOfTitleString, titleString, "LargeFontStyle");
		GUI.DrawTexture(new Rect(406.5f,108f,211f,74f), playerOvalTexture);

		GUI.Label(new Rect(448.1f,125f,127.8f,48f),"Select your event", "SmallFontStyle");

		// The Back target depends on how the screen was reached: single event goes back to
		// GameTypeSelect, and training goes back to MainMenu.
		if (GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent) {
			BackButtonIfPressed(MainMenu.MenuOption.GameTypeSelect);	
		}
		else if (GameModeSingleton.Instance.CurrentGameMode == GameMode.Training) {
			BackButtonIfPressed(MainMenu.MenuOption.MainMenu);	
		}

		// Rows are 108 pixels apart starting at y 204. For example, row 4, with the hurdles and
		// pole vault buttons, is drawn at y 636.
		int row = 0;

		if (GUI.Button(new Rect(213,204,256f,64f),"High Jump","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Highjump;
			return true;
		} 
		else if (GUI.Button(new Rect(532.5f,204,256f,64f),"1500m","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.FifteenHundred;
			return true;
		}

		row++;

		if (GUI.Button(new Rect(213, 204 + (108 * row),256f,64f),"Long Jump","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Longjump;
			return true;
		} 
		else if (GUI.Button(new Rect(532.5f,204 + (108 * row),256f,64f),"Javelin","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Javelin;
			return true;
		}
		
		row++;

		if (GUI.Button(new Rect(213, 204 + (108 * row),256f,64f),"100m","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.HundredMetres;
			return true;
		} 
		else if (GUI.Button(new Rect(532.5f, 204 + (108 * row),256f,64f),"Discus","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Discus;
			return true;
		}
		
		row++;

		if (GUI.Button(new Rect(213,204 + (108 * row),256f,64f),"Shot Put","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Shotput;
			return true;
		} 
		else if (GUI.Button(new Rect(532.5f,204 + (108 * row),256f,64f),"400m","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.FourHundredMetres;
			return true;
		}

		row++;
		
		if (GUI.Button(new Rect(213,204 + (108 * row),256f,64f),"110m Hurdles","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Hurdles;
			return true;
		} 
		else if (GUI.Button(new Rect(532.5f,204 + (108 * row),256f,64f),"Pole Vault","EventButtonStyle")) {
			PlayClickSound();
			selectedEvent = EventEnum.Polevault;
			return true;
		}

		// No button was pressed on this pass.
		return false;
	}

	/// <summary>
	/// Stores the message before switching state, so the error screen has its text on its first
	/// drawn pass.
	/// </summary>
	public void DisplayErrorMessageScreen(string errorMessage)
	{
		GameModeSingleton.Instance.ErrorMessageToShow = errorMessage;
		CurrentMenu = MainMenu.MenuOption.ErrorMessageScreen;
	}

	//main Credits VIEW HIERARCHY: BeginGrp -> Label -> EndGrp

	private void CreditsMenuOption()
	{
		float creditPositionX = 255.6f;
		float creditPositionY = 192f;
		
		// The group clips the label to a 511.2 by 528 window, and the label's negative y offset
		// moves the text up through that window.
		GUI.BeginGroup(new Rect(creditPositionX,creditPositionY,511.2f,528));
		
		GUI.Label(new Rect(0, -creditsScrollPosition,511.2f,2400), CreditText, "CreditTextStyle");
		
		GUI.EndGroup();
		
		// Time.deltaTime is read on every OnGUI pass, including repeated passes within one frame.
		if(creditsScrollJustChangedBuffer > 0)
		{
			creditsScrollJustChangedBuffer -= Time.deltaTime;       
		}
		else
		{
			// At 36 pixels per second the offset goes past 3408 after about 94.7 seconds. It then
			// wraps back to the top with a new 2-second pause.
			creditsScrollPosition +=Time.deltaTime * 36f;
			if(creditsScrollPosition > 3408)
			{
				creditsScrollPosition = 0;
				creditsScrollJustChangedBuffer = 2;            
			}
		}
		
	}

	/// <summary>
	/// Draws an invisible, styled button at backButtonRect. When pressed, it plays the click and
	/// moves the menu to the given state.
	/// </summary>
	public void BackButtonIfPressed(MainMenu.MenuOption menuOption)
	{	
		if (GUI.Button(backButtonRect,string.Empty, "BackButtonStyle")) {
			PlayClickSound();
			CurrentMenu = menuOption;
		}
	}
}
