/*
 * Builds a list of main-menu buttons and draws it as a horizontally scrolling strip on top of
 * ScrollableListBase. Awake sets the axis, touch area, spacing and scroll limits, then calls
 * AwakeBase, and Update forwards to UpdateBase every frame. SetMenuOptions refills the parallel
 * label, target and selection lists, resets scroll position and momentum, and recomputes the lower
 * scroll bound from the entry count. ShowMainMenuList draws the buttons inside a fixed group,
 * shifted by scrollPos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainMenu;

public class ScrollableList : ScrollableListBase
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
	
	Rect selectorGroupRect = new Rect(0,360,1024,528);
	
	public object CurrentSelectionObject { get; set; }
	
	public MenuOption BackButtonMenuOption { get; set; }
	
	void Awake()
	{
		scrollAxis = ScrollAxis.Horizontal;
		validScrollTouchArea = new Rect(0,0,Constants.ScreenWidth,Constants.ScreenHeight);
		
		MaxForScrollPosition = 219f;
		// numberOfOptions is still 0 here, so this gives 219 + 2 * selectorButtonWidth;
		// SetMenuOptions replaces the bound once entries exist.
		MinForScrollPosition = MaxForScrollPosition - (numberOfOptions-2) * Constants.selectorButtonWidth;
		objectSpacer = 63.9f;
		scrollIncrement = 4.26f;
		AwakeBase();
	}
	
	void Start ()
	{
		
	}
	
	public void SetMenuOptions(MenuOption option)
	{
		buttonTextList.Clear();
		menuOptionList.Clear();
		selectionObjectList.Clear();
		
		// Each rebuild starts the strip at scrollPos 0 with no leftover momentum.
		menuOption = option;
		scrollPos = 0;
		momentum = 0;
		
		switch(option)
		{
			case MenuOption.MainMenu:
				AddMenuOption("New Game",MenuOption.PlayerNumberSelect);
				AddMenuOption("High Scores",MenuOption.HighScoresMain);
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
			case MenuOption.PlayerNumberSelect:
				AddMenuOption("1 Player",MenuOption.GameTypeSelect,PlayerMode.SinglePlayer);
				AddMenuOption("2 Player",MenuOption.GameTypeSelect,PlayerMode.MultiplayerLocal);
				AddMenuOption("2P - Wifi",MenuOption.NetworkModeSelect,PlayerMode.MultiplayerWifi);
				BackButtonMenuOption = MenuOption.MainMenu;
				break;
			
			case MenuOption.GameTypeSelect:
				AddMenuOption("Single Event",MenuOption.SingleEventSelect);
				AddMenuOption("Pentathlon",MenuOption.PentathlonEventSelect);
				BackButtonMenuOption = MenuOption.PlayerNumberSelect;
				break;
			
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
		
		numberOfOptions = menuOptionList.Count;
		// With pitch p = selectorButtonWidth + objectSpacer and n entries, the bound is -p/2 -
		// p*(n-1); for example, p = 200 and n = 4 gives -100 - 600 = -700.
		MinForScrollPosition = -(Constants.selectorButtonWidth+objectSpacer)*0.5f - (Constants.selectorButtonWidth+objectSpacer)*(numberOfOptions-1);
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
		UpdateBase();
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
		// Button coordinates are relative to selectorGroupRect, which starts at y = 360 and is
		// 1024 wide and 528 high, so anything scrolled outside it is clipped.
		GUI.BeginGroup(selectorGroupRect,EmptyString,GroupStyleString);
		for(int i = 0; i < numberOfOptions; i++)
		{
			if(scrollAxis == ScrollAxis.Horizontal)
			{
				// Button i sits one pitch further right per index, and scrollPos shifts the whole
				// strip; the vertical branch stacks buttons in y from 0 instead, without the
				// middle offset.
				xval = Constants.XPositionForButtonInMiddle + (Constants.selectorButtonWidth+objectSpacer) * i + scrollPos;
				yval = 0;
			}
			else
			{
				yval = (Constants.selectorButtonHeight+objectSpacer) * i + scrollPos;
				xval = 0;
			}
			if (GUI.Button(new Rect(xval, yval, Constants.selectorButtonWidth, Constants.selectorButtonHeight), buttonTextList[i], ScrollButtonStyleString))
   			{
				// mainMenuController is not declared in this class. The selection object is stored
				// before CurrentMenu changes so it is in place for the menu change.
				StartCoroutine(PauseAfterSelectCoroutine());
				mainMenuController.PlayClickSound();
				CurrentSelectionObject = selectionObjectList[i];
				mainMenuController.CurrentMenu = menuOptionList[i];
			}
		}
		
		GUI.EndGroup();
	}
}
