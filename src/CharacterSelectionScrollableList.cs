/*
 * Builds a horizontally scrolling character picker from five textures, each paired with a stats
 * record, and draws it with Unity's immediate-mode GUI. The arrow buttons step CurrentCharacter,
 * and each is disabled at its end of the list. Pressing the large centre button copies the stats
 * at that index into GameModeSingleton. The player mode then picks the next menu: single player
 * goes straight to a new game, local multiplayer takes two presses, and Wi-Fi play stores the
 * stats by network role before waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectionScrollableList : ScrollableListBase
{
	private static float WidthOfCharButton = 512f;
	private static float HeightOfCharButton = 512f;
	/// <summary>
	/// Counts the entries added by AddNewCharacter, and the scroll limits in Awake are derived from
	/// it.
	/// </summary>
	private int numberOfOptions;
	/// <summary>
	/// The three lists are parallel: the same index gives one character's texture, selected texture
	/// and stats.
	/// </summary>
	private List<Texture2D> textureList = new List<Texture2D>();
	private List<Texture2D> textureListSelected = new List<Texture2D>();
	private List<CharacterStatistics> characterStatsList = new List<CharacterStatistics>();

	public int NumberOfPlayersSelected { get; set; }

	private string PlayerString { get; set; }

	private int CurrentCharacter { get; set; }

	private void Awake()
	{
		this.menuOption = MainMenu.MenuOption.PlayerCharacterSelect;
		// Each character passes the same texture as both its normal and selected image.
		this.AddNewCharacter(Resources.Load("iPad Resources/CharacterSelection/iPad_05_Pectorius") as Texture2D, Resources.Load("iPad Resources/CharacterSelection/iPad_05_Pectorius") as Texture2D, CharacterModel.Pectorius, "Pectorious");
		this.AddNewCharacter(Resources.Load("iPad Resources/CharacterSelection/iPad_05_Dashydakis") as Texture2D, Resources.Load("iPad Resources/CharacterSelection/iPad_05_Dashydakis") as Texture2D, CharacterModel.Chick1, "Chick1");
		this.AddNewCharacter(Resources.Load("iPad Resources/CharacterSelection/iPad_05_Thickilakis") as Texture2D, Resources.Load("iPad Resources/CharacterSelection/iPad_05_Thickilakis") as Texture2D, CharacterModel.Grandpa, "Grandpa");
		this.AddNewCharacter(Resources.Load("iPad Resources/CharacterSelection/iPad_05_Leggylouris") as Texture2D, Resources.Load("iPad Resources/CharacterSelection/iPad_05_Leggylouris") as Texture2D, CharacterModel.Chick2, "Chick2");
		this.AddNewCharacter(Resources.Load("iPad Resources/CharacterSelection/iPad_05_Colossalopoulos") as Texture2D, Resources.Load("iPad Resources/CharacterSelection/iPad_05_Colossalopoulos") as Texture2D, CharacterModel.Brutus, "Brutus");
		this.scrollAxis = ScrollAxis.Horizontal;
		this.validScrollTouchArea = new Rect(0f, 0f, 1024f, 768f);
		this.MaxForScrollPosition = CharacterSelectionScrollableList.HeightOfCharButton / 2f;
		// All five AddNewCharacter calls must run first. With five options, Max = 512 / 2 = 256
		// and Min = 256 - (5 - 2) * 512 = -1280.
		this.MinForScrollPosition = this.MaxForScrollPosition - (float)(this.numberOfOptions - 2) * CharacterSelectionScrollableList.HeightOfCharButton;
		this.objectSpacer = CharacterSelectionScrollableList.HeightOfCharButton * 1.5f;
		this.scrollIncrement = 2f;
		this.scrollPos = 123f;
		this.AwakeBase();
	}

	private void AddNewCharacter(Texture2D texture, Texture2D selectedTexture, CharacterModel characterModel, string name)
	{
		this.textureList.Add(texture);
		this.textureListSelected.Add(selectedTexture);
		this.characterStatsList.Add(new CharacterStatistics(characterModel, name));
		// Keeps numberOfOptions equal to the list lengths, which bounds CurrentCharacter and the
		// scroll range.
		this.numberOfOptions++;
	}

	private void Start()
	{
		this.PlayerString = "Player One";
	}

	private void Update()
	{
		this.UpdateBase();
	}

	/// <summary>
	/// Uses GUI calls, so it must run during Unity's GUI pass; each call draws and handles input
	/// for one frame.
	/// </summary>
	public void ShowMainMenuList()
	{
		GUI.DrawTexture(new Rect(406.5f, 108f, 211f, 74f), this.mainMenuController.playerOvalTexture);
		GUI.Label(new Rect(448.1f, 124f, 127.8f, 48f), this.PlayerString, "SmallFontStyle");
		this.mainMenuController.BackButtonIfPressed(MainMenu.MenuOption.SingleEventSelect);
		// Disabling the left arrow at index 0 keeps CurrentCharacter from going negative and
		// indexing textureList out of range.
		if (this.CurrentCharacter <= 0)
		{
			GUI.enabled = false;
		}
		if (GUI.Button(new Rect(40f, 324f, 76f, 132f), string.Empty, "LeftButtonStyle"))
		{
			this.mainMenuController.PlayClickSound();
			this.CurrentCharacter--;
		}
		// GUI.enabled is reset so that controls drawn later are not left greyed out.
		GUI.enabled = true;
		// The right arrow is disabled at the last index, numberOfOptions - 1 (4 with five
		// characters).
		if (this.CurrentCharacter >= this.numberOfOptions - 1)
		{
			GUI.enabled = false;
		}
		if (GUI.Button(new Rect(908f, 324f, 76f, 132f), string.Empty, "RightButtonStyle"))
		{
			this.mainMenuController.PlayClickSound();
			this.CurrentCharacter++;
		}
		GUI.enabled = true;
		if (GUI.Button(new Rect(512f - CharacterSelectionScrollableList.WidthOfCharButton * 0.5f, 184.8f, CharacterSelectionScrollableList.WidthOfCharButton, CharacterSelectionScrollableList.HeightOfCharButton), this.textureList[this.CurrentCharacter], "CharSelectStyle"))
		{
			this.mainMenuController.PlayClickSound();
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
			{
				// In local multiplayer the first press (count 0) stores player one, raises the
				// count to 1 and relabels the oval. The second press stores player two and opens
				// NewGame.
				if (this.NumberOfPlayersSelected == 1)
				{
					GameModeSingleton.Instance.PlayerTwoStats = this.characterStatsList[this.CurrentCharacter];
					this.mainMenuController.CurrentMenu = MainMenu.MenuOption.NewGame;
				}
				else
				{
					GameModeSingleton.Instance.PlayerOneStats = this.characterStatsList[this.CurrentCharacter];
					this.NumberOfPlayersSelected++;
					this.PlayerString = "Player Two";
				}
			}
			else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
			{
				GameModeSingleton.Instance.PlayerOneStats = this.characterStatsList[this.CurrentCharacter];
				this.mainMenuController.CurrentMenu = MainMenu.MenuOption.NewGame;
			}
			else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
				{
					GameModeSingleton.Instance.PlayerOneStats = this.characterStatsList[this.CurrentCharacter];
				}
				else
				{
					// Any network mode other than Server or Client throws, so the Wi-Fi branch
					// needs a role set beforehand.
					if (GameModeSingleton.Instance.NetworkMode != NetworkModeEnum.Client)
					{
						throw new Exception("Network mode not set");
					}
					GameModeSingleton.Instance.PlayerTwoStats = this.characterStatsList[this.CurrentCharacter];
				}
				// Both network roles reach the same waiting stage after storing their own player's
				// stats.
				this.mainMenuController.MainMenuNetworkWaitingStage = MainMenu.MainMenuNetworkWaitingStageEnum.WaitingForCharacterSelection;
				this.mainMenuController.CurrentMenu = MainMenu.MenuOption.NetworkWaitingSetup;
			}
		}
	}
}
