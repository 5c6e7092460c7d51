/*
 * Draws the hurdles race's immediate-mode labels and switches the picture and tutorial textures
 * between instruction pages. Awake fetches the managers and subscribes to game-state and
 * player-state events. Those handlers, and a per-frame check in MyUpdate, all go through
 * ResetInstructions(page), which stores the page and sets the enabled flag, texture and pixel
 * inset of picturesGuiTexture and tutorialsGuiTexture. On each GUI pass, EventSpecificOnGui reads
 * player and game state to draw the starting timer, the player and event names, and the race
 * attempt string. BuildPlayerSummary draws one player's summary panel, and the parameterless
 * ResetInstructions override reapplies the stored page.
 */
using UnityEngine;
using HurdlesEvent;
using Common.InGameInterfaces;
using Common.InGame;

/// <summary>
/// Drives the on-screen labels and tutorial pictures for the hurdles race. Instruction pages follow
/// game-state and player-state events, so whichever event fires last decides what is shown.
/// </summary>
public class HurdlesGuiManager : GuiManagerBase
{
    /// <summary>
    /// Supplies PlayerState, StartingTimer, RaceAttemptString, StartingAnimationsFinished and the
    /// PlayerStateChanged event that selects instruction pages.
    /// </summary>
    private IHurdlesPlayerManager playerManager;
    private IScoreManager scoreManager;
    private IHurdlesInputManager inputManager;
    /// <summary>
    /// Obtained with an as cast. It is read only for BarShouldBeIn, which gates the player and
    /// event name labels.
    /// </summary>
    private HurdlesGuiSpriteUIComponenet guiSpriteUIComponent;
    /// <summary>
    /// Public and not assigned in this class. ResetInstructions puts the Pictures textures on
    /// picturesGuiTexture and the Tutorial textures on tutorialsGuiTexture.
    /// </summary>
    public Texture2D PicturesTouchToContinue, PicturesSwipeToStart, PicturesSwipetoRun;
    public Texture2D TutorialSwipetoStart, TutorialSwipeToRun;
    public Texture2D PicturesSwipeUpToJump, TutorialSwipeUpToJump;

    /// <summary>
    /// Loaded from Resources in Awake. The as cast leaves a field null if the asset is missing or
    /// is not a Texture2D.
    /// </summary>
    private Texture2D jumpLightGreen, jumpLightRed, jumpLightOff, jump_light_outer_off;

    /// <summary>
    /// None hides both textures. Each other page maps to its own texture and inset choices in
    /// ResetInstructions.
    /// </summary>
    public enum InstructionsPage { None, TouchToContinue, SwipeToStart, SwipeToRun, SwipeUpToJump, }
    /// <summary>
    /// Last page passed to ResetInstructions. The parameterless override reapplies it, and MyUpdate
    /// compares against it so TouchToContinue is not reapplied every frame.
    /// </summary>
    private InstructionsPage CurrentInstructionPage;

    private void Awake()
    {
        // gameManager is not assigned anywhere else in this class, and it must be set before the
        // GameStateChanged subscription below.
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        inputManager = SingletonManager.GetHurdlesInputManager();
        guiSpriteUIComponent = SingletonManager.GetGuiSpriteUIComponent() as HurdlesGuiSpriteUIComponenet;
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
        jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
        jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
        jumpLightOff = Resources.Load("iPad Resources/Summary/jump_light_off") as Texture2D;
        jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;
        base.Awake();
    }

    protected override void EventSpecificOnGui()
    {
        // The countdown value appears only while the player is in ReadyToSet. It is formatted to
        // two decimals, so 3.456 shows as 3.46.
        if (playerManager.PlayerState == PlayerStateEnum.ReadyToSet){
            string Text = string.Empty;
            
            Text = string.Format("{0:0.00}", playerManager.StartingTimer);              
		    GUI.Label(new Rect(185, 424,100,50), Text,"LargeFontStyleLeftAll");
	    }
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            string player;
            // Outside MultiplayerWifi, the name follows CurrentPlayer. Under Wi-Fi it follows the
            // device role: the server shows Player1 and any other device shows Player2.
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
                player = (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne) ? Player1 : Player2 ;
            else
                player = (gameManager.IsServer) ? Player1 : Player2;

            GUI.Label(iPadCommon.ResConstants.PlayerNameText, player, "MedFontStyle");
            GUI.Label(iPadCommon.ResConstants.EventNameText, "110m Hurdles", "MedLargeFontStyle");
        }
		// Because && binds tighter than ||, the attempt string shows in two cases: in InGame when
		// the player is in one of the seven listed states, or in PostGame whatever the player
		// state is.
		if (gameManager.CurrentGameState == GameState.InGame
			&& (playerManager.PlayerState == PlayerStateEnum.WaitingToStart || playerManager.PlayerState == PlayerStateEnum.StartingToRun || playerManager.PlayerState == PlayerStateEnum.Running || playerManager.PlayerState == PlayerStateEnum.CrossLine || playerManager.PlayerState == PlayerStateEnum.SlowDown || playerManager.PlayerState == PlayerStateEnum.Win || playerManager.PlayerState == PlayerStateEnum.Lose)
			|| gameManager.CurrentGameState == GameState.PostGame)
		{
			GUI.Label(iPadCommon.ResConstants.DistanceStringTextLeft, playerManager.RaceAttemptString, "MedLargeFontStyleLeft");
		}
    }
    protected override void MyUpdate()
    {
        // The Countdown case of OnGameStateChanged sets the page to None. Once the starting
        // animations finish, this switches it to TouchToContinue, and the page check makes that
        // happen once rather than every frame.
        if(gameManager.CurrentGameState == GameState.Countdown && playerManager.StartingAnimationsFinished && CurrentInstructionPage != InstructionsPage.TouchToContinue)
		{
            ResetInstructions(InstructionsPage.TouchToContinue);
        }
    }
    
    /// <summary>
    /// Both branches draw into the same SummaryPlayerOne rects, and only the group rect built from
    /// offset moves the panel. Race time and total score appear only in EventSummary.
    /// </summary>
    protected override void BuildPlayerSummary(CurrentPlayerEnum player,float offset)
    {
		GUI.BeginGroup(iPadCommon.ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");
            
        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                // The attempt for the given player is formatted to two decimals, so 12.347 shows
                // as "Race Time 12.35s".
                GUI.Label(new Rect(100,140,120,30), string.Format("Race Time {0:0.00}s", scoreManager.AttemptsDictionarySingle[player]), "MedFontStyle");

                GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneTotal,"Total Score: "+ scoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {
            GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneText, "Player 2", "LargeFontStyle");
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(new Rect(100,140,120,30), string.Format("Race Time {0:0.00}s", scoreManager.AttemptsDictionarySingle[player]), "MedFontStyle");

                GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneTotal,"Total Score: "+ scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }
		// Closes the group opened by BeginGroup above; IMGUI needs the two calls balanced.
		GUI.EndGroup();

    }

    /// <summary>
    /// NewGame, LoadGame, PreGame and PostGame show TouchToContinue, and Countdown and EventSummary
    /// clear the page. Any other state keeps whatever page is current.
    /// </summary>
    protected void OnGameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.NewGame:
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
            default:
                break;
        }
    }
	/// <summary>
	/// ReadyToSet and StartingToRun show their swipe pages, and CrossLine clears the page. Every
	/// other player state leaves the current page as it is.
	/// </summary>
	private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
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
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the stored page back through the public overload, so the TutorialsOn and network-mode
    /// checks are evaluated again.
    /// </summary>
    protected override void ResetInstructions()
    {
        ResetInstructions(CurrentInstructionPage);
    }

    public void ResetInstructions(InstructionsPage page)
    {
        // The page is stored before the tutorial check. A page suppressed while tutorials are off
        // is therefore still remembered, and the parameterless override can show it later.
        CurrentInstructionPage = page;

        // With tutorials off, TouchToContinue is the only page that can still show. Every other
        // page hides both textures and returns.
        if (!GameOptionsSingleton.Instance.TutorialsOn && page != InstructionsPage.TouchToContinue)
        {
            picturesGuiTexture.enabled = false;
            tutorialsGuiTexture.enabled = false;
            return;
        }
        switch (page)
        {
            case InstructionsPage.None:
                picturesGuiTexture.enabled = false;
                tutorialsGuiTexture.enabled = false;
                break;
            case InstructionsPage.TouchToContinue:
                // A Wi-Fi client never shows TouchToContinue, although CurrentInstructionPage has
                // already been set to it.
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
                {
                    // Would be true if the other client has finished - other client should see nothing.
                    picturesGuiTexture.enabled = false;
                    tutorialsGuiTexture.enabled = false;
                    return;
                }
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesTouchToContinue;
                // pixelInset places the GUITexture in screen pixels. For this page and the two
                // swipe pages, the rect comes from ResConstants.
                picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPictureTouchToContinue;
                tutorialsGuiTexture.enabled = false;
                break;
            case InstructionsPage.SwipeToStart:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSwipeToStart;
                picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPictureSwipeStart;
                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSwipetoStart;
                tutorialsGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialTextSwipeStartCountdown;
                break;
            case InstructionsPage.SwipeToRun:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSwipetoRun;
                picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPicturesSwipeToRun;
                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSwipeToRun;
                tutorialsGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialTextSwipeToRun;
                break;
            case InstructionsPage.SwipeUpToJump:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSwipeUpToJump;
                // Unlike the other pages, SwipeUpToJump sizes its rects from the textures
                // themselves. The picture goes at 400,100, and the text is centred by
                // GetCenterPosX and placed vertically by GetTextPosY. Both textures need to be
                // assigned before this page is selected.
                picturesGuiTexture.pixelInset = new Rect(400, 100, PicturesSwipeUpToJump.width, PicturesSwipeUpToJump.height);
                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSwipeUpToJump;
                tutorialsGuiTexture.pixelInset = new Rect(iPadCommon.ResConstants.GetCenterPosX(TutorialSwipeUpToJump.width), iPadCommon.ResConstants.GetTextPosY(TutorialSwipeUpToJump.height), TutorialSwipeUpToJump.width, TutorialSwipeUpToJump.height);
                break;
            default:
                break;
        }
    }
	
}
