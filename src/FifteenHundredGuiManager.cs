/*
 * Draws the 1500m event's HUD and instruction overlays on top of GuiManagerBase. The
 * immediate-mode GUI shows the start countdown while the runner is ReadyToSet and the player and
 * event names while the sprite bar is in. It shows the race time during active race states or
 * PostGame, and per-player summary panels at EventSummary. Instruction pictures and text are
 * switched by the game-state and player-state handlers and by MyUpdate. All of these go through
 * ResetInstructions, which remembers the current page and applies the tutorials option.
 */
using FifteenHundredEvent;

using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using iPadCommon;

public class FifteenHundredGuiManager : GuiManagerBase 
{
	/// <summary>
	/// Instruction overlay pages; None hides both overlay textures.
	/// </summary>
	private enum InstructionsPage
	{
		None,
		TouchToContinue,
		SwipeToStart,
		SwipeToRun
	}

	/// <summary>
	/// Overlay images for each page, kept in public fields so Unity can serialize them.
	/// </summary>
	public Texture2D PicturesTouchToContinue;
	public Texture2D PicturesSwipeToStart;
	public Texture2D PicturesSwipetoRun;

	public Texture2D TutorialSwipetoStart;
	public Texture2D TutorialSwipeToRun;

	private IFifteenHundredPlayerManager playerManager;
	private IScoreManager scoreManager;
	private IFifteenHundredInputManager inputManager;
	private FifteenHundredGuiSpriteUIComponenet guiSpriteUIComponent;

	private InstructionsPage CurrentInstructionPage;

	void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		
		playerManager = SingletonManager.GetPlayerManager();
		scoreManager = CommonSingletonManager.GetScoreManager();
		inputManager = SingletonManager.GetFifteenHundredInputManager();
		
		guiSpriteUIComponent = SingletonManager.GetGuiSpriteUIComponent() as FifteenHundredGuiSpriteUIComponenet;
		
		gameManager.GameStateChanged += new Common.InGame.GameStateChangedEventHandler(OnGameStateChanged);
		
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		base.Awake();
	}

	protected override void EventSpecificOnGui ()
	{
		if(playerManager.PlayerState == PlayerStateEnum.ReadyToSet)
		{
			string countdownString = string.Empty;
			
			// Two decimals, e.g. a StartingTimer of 3.456 shows "3.46".
			countdownString = string.Format("{0:0.00}", playerManager.StartingTimer);
			
			GUI.Label(new Rect(185, 424, 100, 50),  countdownString, "LargeFontStyleLeftAll");
		}
		
		if(guiSpriteUIComponent.BarShouldBeIn)
		{
			string playerLabel;
			
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
			{
				// Locally the label follows the current player; in Wi‑Fi play the server is
				// Player1 and the client Player2, the same mapping the game manager uses when
				// recording times.
				playerLabel = GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne ? Player1 : Player2;
				
			}
			else
			{
				playerLabel = gameManager.IsServer ? Player1 : Player2;
			}
			
			GUI.Label(ResConstants.PlayerNameText, playerLabel, "MedFontStyle");
			
			GUI.Label(ResConstants.EventNameText, "1500m", "MedLargeFontStyle");
		}
		
		// The race time shows in InGame for every player state except None and ReadyToSet, and in
		// PostGame whatever the state.
		if(gameManager.CurrentGameState == GameState.InGame &&
		   (playerManager.PlayerState == PlayerStateEnum.WaitingToStart 
		 || playerManager.PlayerState == PlayerStateEnum.StartingToRun
		 || playerManager.PlayerState == PlayerStateEnum.Running 
		 || playerManager.PlayerState == PlayerStateEnum.CrossLine
		 || playerManager.PlayerState == PlayerStateEnum.SlowDown 
		 || playerManager.PlayerState == PlayerStateEnum.Win
		 || playerManager.PlayerState == PlayerStateEnum.Lose) 
		 || gameManager.CurrentGameState == GameState.PostGame)
		{
			GUI.Label(ResConstants.DistanceStringTextLeft, playerManager.RaceAttemptString, "MedLargeFontStyleLeft");
		}
	}

	protected override void MyUpdate ()
	{
		// Once the starting animations finish during Countdown, the touch prompt appears, matching
		// when the game manager accepts a touch; the page check stops it being reapplied every
		// frame.
		if(gameManager.CurrentGameState == GameState.Countdown && playerManager.StartingAnimationsFinished)
		{
			if(CurrentInstructionPage != InstructionsPage.TouchToContinue)
			{
				ResetInstructions(InstructionsPage.TouchToContinue);
			}
		}
	}

	protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
	{
		// Both players draw into the same rectangles inside the group; the offset passed to the
		// background rect is what separates the panels.
		GUI.BeginGroup(ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");
		
		if(player == CurrentPlayerEnum.PlayerOne)
		{
			GUI.Label(ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");
			
			
			if(gameManager.CurrentGameState == GameState.EventSummary)
			{
				// Race times come from the single-attempt dictionary, e.g. 245.1 shows as "Race
				// Time 245.10s".
				GUI.Label(new Rect(100, 140, 120, 30), string.Format("Race Time {0:0.00}s", scoreManager.AttemptsDictionarySingle[player]), "MedFontStyle");
				
				GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerOneScoreTotal.ToString(), "MedFontStyle");
			}
		}
		else
		{
			GUI.Label(ResConstants.SummaryPlayerOneText, "Player 2", "LargeFontStyle");
			
			
			if(gameManager.CurrentGameState == GameState.EventSummary)
			{
				GUI.Label(new Rect(100, 140, 120, 30), string.Format("Race Time {0:0.00}s", scoreManager.AttemptsDictionarySingle[player]), "MedFontStyle");
				
				// Player two's panel differs only in its title and in taking PlayerTwoScoreTotal.
				GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerTwoScoreTotal.ToString(), "MedFontStyle");
			}
		}
		
		
		GUI.EndGroup();
	}

	protected void OnGameStateChanged(GameState gameState)
	{
		switch(gameState)
		{
		case GameState.None:
			break;
		case GameState.NewGame:
		// NewGame, LoadGame and PreGame fall through to the same touch prompt.
		case GameState.LoadGame:
		case GameState.PreGame:
			ResetInstructions(InstructionsPage.TouchToContinue);
			
			break;
		case GameState.Selection:
			break;
			
		case GameState.Countdown:
			ResetInstructions(InstructionsPage.None);
			break;
		case GameState.InGame:
			break;
		case GameState.PostGame:
			ResetInstructions(InstructionsPage.TouchToContinue);
			break;
		case GameState.EventSummary:
			ResetInstructions(InstructionsPage.None);
			break;
		}
	}

	private void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		// ReadyToSet and StartingToRun bring up the swipe pages and CrossLine hides the overlay;
		// the other states leave the current page as it is.
		switch(playerState)
		{
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.ReadyToSet:
			ResetInstructions(InstructionsPage.SwipeToStart);
			
			break;
		case PlayerStateEnum.StartingToRun:
			ResetInstructions(InstructionsPage.SwipeToRun);
			break;
		case PlayerStateEnum.Running:
			break;
		case PlayerStateEnum.CrossLine:
			ResetInstructions(InstructionsPage.None);
			break;
		case PlayerStateEnum.SlowDown:
			break;
		case PlayerStateEnum.Win:
			break;
		case PlayerStateEnum.Lose:
			break;
		}
	}

	protected override void ResetInstructions ()
	{
		// Re-applies the stored page through the same rules.
		ResetInstructions(CurrentInstructionPage);
	}

	private void ResetInstructions(InstructionsPage page)
	{
		// The page is stored before any early return, so a later re-apply can still show it.
		CurrentInstructionPage = page;
		
		// With tutorials off, only the touch prompt can appear; every other page hides both
		// textures.
		if(!GameOptionsSingleton.Instance.TutorialsOn && page != InstructionsPage.TouchToContinue)
		{
			picturesGuiTexture.enabled = false;
			tutorialsGuiTexture.enabled = false;
			return;
		}
		
		switch(page)
		{
		case InstructionsPage.None:
			picturesGuiTexture.enabled = false;
			tutorialsGuiTexture.enabled = false;
			break;
		case InstructionsPage.TouchToContinue:
			
			// A Wi‑Fi client never shows the touch prompt, matching the game manager, which
			// ignores client touches.
			if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi &&
			   GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
			{
				picturesGuiTexture.enabled = false;
				tutorialsGuiTexture.enabled = false;
				return;
			}
			
			// The touch prompt uses only the picture texture; the text texture is hidden.
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesTouchToContinue;
			picturesGuiTexture.pixelInset = ResConstants.TutorialPictureTouchToContinue;
			tutorialsGuiTexture.enabled = false;
			break;
		case InstructionsPage.SwipeToStart:
			// Swipe pages show both a picture and a text texture, each with its own inset from
			// ResConstants.
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesSwipeToStart;
			picturesGuiTexture.pixelInset = ResConstants.TutorialPictureSwipeStart;
			
			tutorialsGuiTexture.enabled = true;
			tutorialsGuiTexture.texture = TutorialSwipetoStart;
			tutorialsGuiTexture.pixelInset = ResConstants.TutorialTextSwipeStartCountdown;
			
			break;
		case InstructionsPage.SwipeToRun:
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesSwipetoRun;
			picturesGuiTexture.pixelInset = ResConstants.TutorialPicturesSwipeToRun;
			
			tutorialsGuiTexture.enabled = true;
			tutorialsGuiTexture.texture = TutorialSwipeToRun;
			tutorialsGuiTexture.pixelInset = ResConstants.TutorialTextSwipeToRun;
			
			break;
		}
	}
}
