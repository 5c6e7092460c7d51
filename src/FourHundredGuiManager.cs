/*
 * Shows the 400m's on-screen labels and instruction pictures by reacting to two event streams:
 * game-state changes from the game manager and player-state changes from the player manager. Each
 * stream is mapped to an instruction page. Every page change goes through ResetInstructions(page),
 * which stores the page and then sets the two GUITextures inherited from GuiManagerBase, one for
 * pictures and one for tutorial text. EventSpecificOnGui draws the countdown, player name and race
 * time, and BuildPlayerSummary draws one player's block in the event summary. MyUpdate covers the
 * one change that raises no event: the end of the starting animations.
 */
using UnityEngine;
using FourHundredEvent;
using Common.InGameInterfaces;
using Common.InGame;

/// <summary>
/// Drives the on-screen labels and tutorial pictures for the 400m: the countdown, the race time,
/// the per-player summary, and the instruction pages tied to game and player state.
/// </summary>
public class FourHundredGuiManager : GuiManagerBase
{
    private IFourHundredPlayerManager playerManager;
    private IScoreManager scoreManager;
    private IFourHundredInputManager inputManager;
    /// <summary>
    /// The sprite component must be a FourHundredGuiSpriteUIComponenet, because the as cast yields
    /// null otherwise and EventSpecificOnGui reads BarShouldBeIn from it.
    /// </summary>
    private FourHundredGuiSpriteUIComponenet guiSpriteUIComponent;
    /// <summary>
    /// These textures are assigned from outside this class, and ResetInstructions picks among them
    /// by page.
    /// </summary>
    public Texture2D PicturesTouchToContinue, PicturesSwipeToStart, PicturesSwipetoRun;
    public Texture2D TutorialSwipetoStart, TutorialSwipeToRun;

    /// <summary>
    /// None hides both textures.
    /// </summary>
    private enum InstructionsPage { None, TouchToContinue, SwipeToStart, SwipeToRun, }
    /// <summary>
    /// This starts as None, the enum's default value, until the first state event arrives.
    /// </summary>
    private InstructionsPage CurrentInstructionPage;

    private void Awake()
    {
        // gameManager is a base-class field, so it must be set before base.Awake runs.
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        inputManager = SingletonManager.GetFourHundredInputManager();
        guiSpriteUIComponent = SingletonManager.GetGuiSpriteUIComponent() as FourHundredGuiSpriteUIComponenet;
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
        base.Awake();
    }

    protected override void EventSpecificOnGui()
    {
        // The countdown is drawn only while the player is in ReadyToSet.
        if (playerManager.PlayerState == PlayerStateEnum.ReadyToSet)
        {
            // The starting timer is shown to two decimals, so 3.456 is drawn as "3.46".
            GUI.Label(new Rect(185, 424, 100, 50), string.Format("{0:0.00}", playerManager.StartingTimer), "LargeFontStyleLeftAll");
        }
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            string player;
            // On one shared device the label follows whose turn it is; over Wi-Fi each device
            // labels its own side, with the server as Player 1 and the client as Player 2.
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
                player = (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne) ? Player1 : Player2;
            else
                player = (gameManager.IsServer) ? Player1 : Player2;

            GUI.Label(iPadCommon.ResConstants.PlayerNameText, player, "MedFontStyle");
            GUI.Label(iPadCommon.ResConstants.EventNameText, "400m", "MedLargeFontStyle");
        }
        // The race time shows from WaitingToStart onward during InGame, and throughout PostGame.
        if (gameManager.CurrentGameState == GameState.InGame
            && (playerManager.PlayerState == PlayerStateEnum.WaitingToStart || playerManager.PlayerState == PlayerStateEnum.StartingToRun || playerManager.PlayerState == PlayerStateEnum.Running || playerManager.PlayerState == PlayerStateEnum.CrossLine || playerManager.PlayerState == PlayerStateEnum.SlowDown || playerManager.PlayerState == PlayerStateEnum.Win || playerManager.PlayerState == PlayerStateEnum.Lose)
            || gameManager.CurrentGameState == GameState.PostGame)
        {
            // RaceAttemptString is drawn as the player manager supplies it, with no formatting
            // here.
            GUI.Label(iPadCommon.ResConstants.DistanceStringTextLeft, playerManager.RaceAttemptString, "MedLargeFontStyleLeft");
        }
    }

    protected override void MyUpdate()
    {
        // Polled each frame, because the end of the starting animations raises no event.
        if(gameManager.CurrentGameState == GameState.Countdown && playerManager.StartingAnimationsFinished && CurrentInstructionPage != InstructionsPage.TouchToContinue)
        {
            ResetInstructions(InstructionsPage.TouchToContinue);
        }
    }

    protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
    {
        // The offset moves the whole background group, so the labels inside use rects relative to
        // the group and the same code serves both players.
        GUI.BeginGroup(iPadCommon.ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");
        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                // The race time is shown in seconds to two decimals, so an attempt of 52.3 reads
                // "Race Time 52.30s"; the time and total are drawn only in EventSummary, and
                // otherwise just the player heading shows.
                GUI.Label(new Rect(100, 140, 120, 30), string.Format("Race Time {0:0.00}s", scoreManager.AttemptsDictionarySingle[player]), "MedFontStyle");

                GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {
            // Player two's labels use the same rects as player one's inside its own group, so only
            // the offset passed in separates the two blocks.
            GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneText, "Player 2", "LargeFontStyle");
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(new Rect(100, 140, 120, 30), string.Format("Race Time {0:0.00}s", scoreManager.AttemptsDictionarySingle[player]), "MedFontStyle");

                GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }
        GUI.EndGroup();
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        // NewGame, LoadGame, PreGame and PostGame show TouchToContinue, while Countdown and
        // EventSummary clear the page. Any other state leaves the current page as it is.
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
                // The page is cleared at the start of the countdown, and MyUpdate brings
                // TouchToContinue back once the starting animations finish. That matches the game
                // manager's NewSingleTouchInput, which accepts a touch during Countdown only at
                // that point.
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

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        // ReadyToSet shows SwipeToStart, StartingToRun shows SwipeToRun, and CrossLine clears the
        // page. Every other player state keeps whatever page is current.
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

    protected override void ResetInstructions()
    {
        // This rebuilds the textures from the stored page without changing it, so the current
        // tutorials option and network mode are applied to that same page.
        ResetInstructions(CurrentInstructionPage);
    }

    /// <summary>
    /// The requested page is stored even when it is not shown, so ResetInstructions() can reapply
    /// it later.
    /// </summary>
    private void ResetInstructions(InstructionsPage page)
    {
        CurrentInstructionPage = page;

        // With tutorials off, every page is hidden except TouchToContinue.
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
                // A Wi-Fi client never shows TouchToContinue, since its touches do not advance the
                // game.
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
                {
                    picturesGuiTexture.enabled = false;
                    tutorialsGuiTexture.enabled = false;
                    return;
                }
                // TouchToContinue uses only the pictures texture, and the tutorial text stays
                // hidden.
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesTouchToContinue;
                picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPictureTouchToContinue;
                tutorialsGuiTexture.enabled = false;
                break;
            case InstructionsPage.SwipeToStart:
                // Both swipe pages show a picture and a text texture, each placed with its own
                // inset from ResConstants.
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
            // Any other page value leaves both textures as they were, although the page is still
            // stored.
            default:
                break;
        }
    }
}
