/*
 * Awake looks up the game, player, score and input managers and the sprite HUD component. It
 * subscribes to game-state, player-state and spin-phase events, loads the three light textures,
 * and then runs the base Awake. Each event handler maps its state to an instruction page and
 * passes it to ResetInstructions, which shows or hides the picture and caption GUI textures.
 * CurrentInstructionPage is shared between the two ResetInstructions overloads. The per-frame
 * labels depend on the sprite component's bar being in, and the summary reads the score manager's
 * attempt records.
 */
using Common.InGame;
using Common.InGameInterfaces;
using ShotputEvent;
using iPadCommon;
using UnityEngine;

/// <summary>
/// Draws the shot put overlay: name and distance bar, per-player summary with one light per throw,
/// and the tutorial picture plus caption for each spin phase, driven by game, player and spin-phase
/// events.
/// </summary>
public class ShotputGuiManager : GuiManagerBase
{
    // Shotput SingletonManagers
    private IShotputPlayerManager playerManager;
    private IScoreManager scoreManager;
    private IShotputInputManager inputManager;
    /// <summary>
    /// Cast with as from the shared GUI sprite lookup, so it is null if that lookup returns another
    /// type; EventSpecificOnGui reads its BarShouldBeIn flag on every GUI pass.
    /// </summary>
    private ShotputGuiSpriteUIComponenet guiSpriteUIComponent;

    // Instructions Variables
    public Texture2D PicturesTouchToContinue;
    /// <summary>
    /// Pictures for each instruction page; ShowInstructions centres each one on screen using the
    /// texture's own width and height.
    /// </summary>
    public Texture2D PicturesSlideUpToStart;
    public Texture2D PicturesSlideAntiClock;
    public Texture2D PicturesSlideClock;
    public Texture2D PicturesSlideUpLetGo;

    /// <summary>
    /// Captions paired one-to-one with the Pictures fields above in ResetInstructions;
    /// TouchToContinue has no caption.
    /// </summary>
    public Texture2D TutorialSlideUpToStart;
    public Texture2D TutorialSlideAntiClock;
    public Texture2D TutorialSlideClock;
    public Texture2D TutorialSlideUpLetGo;
    
    // Jump Light Textures
    private Texture2D jumpLightGreen;
    private Texture2D jumpLightRed;
    private Texture2D jump_light_outer_off;

    // Current Status
    private enum InstructionsPage { None, TouchToContinue, SlideUpStart, SlideAntiClock, SlideClock, SlideUpLetGo }

    /// <summary>
    /// Remembered so the parameterless ResetInstructions can redraw the same page.
    /// </summary>
    private InstructionsPage CurrentInstructionPage;

    // Awake
    void Awake()
    {
        // setup managers        
        gameManager = CommonSingletonManager.GetGameManager();
        // Player and input managers come from the shot put SingletonManager, while game and score
        // managers come from the shared CommonSingletonManager.
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        inputManager = SingletonManager.GetShotputInputManager();

        guiSpriteUIComponent = (SingletonManager.GetGuiSpriteUIComponent() as ShotputGuiSpriteUIComponenet);
        
        // Setup Events

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        inputManager.SpinInputPhaseChanged += OnSpinInputChanged;

        // Jump Lights
        jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
        jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
        jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;

        // continue Awake
        base.Awake();
    }

    protected override void EventSpecificOnGui()
    {
        // The labels follow the sprite bar, so the name, distance and event title appear only
        // while the top bar is slid in.
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            // Player
            string playerName = GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne ? Player1 : Player2;
            GUI.Label(ResConstants.PlayerNameText, playerName, "MedFontStyle");
            GUI.Label(ResConstants.DistanceStringTextLeft, playerManager.DistanceAttemptString, "MedLargeFontStyleLeft");

            GUI.Label(ResConstants.EventNameText, "Shot Put", "MedLargeFontStyle");
        }
    }

    /// <summary>
    /// Labels use rects relative to the background group opened at the offset rect, so both players
    /// can share the same layout positions.
    /// </summary>
    protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
    {
        // Pause Background
        GUI.BeginGroup(ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");

        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");
            // The running total appears only in EventSummary; in other states the summary shows
            // just the name and the attempt lights.
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {
            // Player two reuses the SummaryPlayerOne rects; only the group rect from offset moves
            // them.
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 2", "LargeFontStyle");
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }

        // Attempts are keyed 1 to 3; the outer ring is always drawn, the red or green light only
        // once that attempt is recorded.
        for (int attempt = 1; attempt < 4; attempt++)
        {
            GUI.DrawTexture(ResConstants.GetJumpouterLights(attempt), jump_light_outer_off);
            // Attempts not yet in the player's dictionary show only the outer ring and no caption,
            // so a player with one throw shows one light and one line.
            if (scoreManager.AttemptsDictionaryMulti[player].ContainsKey(attempt))
            {
                ValueSuccessAttempt attemptResult = scoreManager.AttemptsDictionaryMulti[player][attempt];
                if (attemptResult.Success)
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(attempt), jumpLightGreen);
                }
                else
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(attempt), jumpLightRed);
                }

                string value = "";
                // A value of exactly zero is shown as a foul, whatever Success says; any other
                // value prints with two decimals, e.g. 15.5 gives "Throw 2 - 15.50m".
                if (attemptResult.Value == 0f)
                {
                    value = string.Format("Throw {0} - Foul", attempt);
                }
                else
                {
                    value = string.Format("Throw {0} - {1:0.00}m", attempt, attemptResult.Value);
                }

                GUI.Label(ResConstants.GetStringLights(attempt), value, "MedFontStyle");
            }
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Called for every game-state change; any state not listed leaves the current instruction page
    /// as it is.
    /// </summary>
    protected void OnGameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.NewGame:
            case GameState.LoadGame:
            case GameState.PreGame:
            case GameState.Countdown:
            case GameState.PostGame:
                // Entering a new game, the pre-game, the countdown and the post-game show the
                // touch-to-continue picture.
                ResetInstructions(InstructionsPage.TouchToContinue);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waiting asks the player to slide up to start, and any throw outcome that follows the spin
    /// clears both textures.
    /// </summary>
    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.Waiting:
                ResetInstructions(InstructionsPage.SlideUpStart);
                break;
            case PlayerStateEnum.Throwing:
            case PlayerStateEnum.ThrowEarly:
            case PlayerStateEnum.ThrowLate:
                ResetInstructions(InstructionsPage.None);
                break;
            default:
                break;
        }
    }

    public void UpdateScoresAfterAttempt()
    {
        
    }

    // Spin Input Phase Changed
    void OnSpinInputChanged(SpinInputPhase phase)
    {
        // Phase1 and Phase3 both use the anticlockwise page and Phase2 the clockwise one; other
        // phases, such as MoveToStart or Valid, keep whatever page is showing.
        switch (phase)
        {
            case SpinInputPhase.Phase1:
            case SpinInputPhase.Phase3:
                ResetInstructions(InstructionsPage.SlideAntiClock);                
                break;
            case SpinInputPhase.Phase2:
                ResetInstructions(InstructionsPage.SlideClock);                
                break;
            case SpinInputPhase.PreThrow:
                ResetInstructions(InstructionsPage.SlideUpLetGo);                
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Overrides the base hook with no page argument, redrawing the last stored page, for example
    /// after the tutorial option changes.
    /// </summary>
    protected override void ResetInstructions()
    {
        ResetInstructions(CurrentInstructionPage);
    }

    private void ResetInstructions(InstructionsPage page)
    {
        // A wifi client hides both textures and returns before storing the page, so
        // CurrentInstructionPage keeps its previous value on that device.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi
            && GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
        {
            picturesGuiTexture.enabled = false;
            tutorialsGuiTexture.enabled = false;
            return;
        }

        // The page is stored before the tutorials check, so the parameterless overload can later
        // show it if tutorials are on by then.
        CurrentInstructionPage = page;
        // With tutorials off, only TouchToContinue still shows; every other page, None included,
        // hides both textures.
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
                picturesGuiTexture.enabled = true;
                // TouchToContinue uses a fixed rect from ResConstants rather than centring on the
                // texture size, and it hides the caption.
                picturesGuiTexture.texture = PicturesTouchToContinue;
                picturesGuiTexture.pixelInset = ResConstants.TutorialPictureTouchToContinue;

                tutorialsGuiTexture.enabled = false;
                break;
            case InstructionsPage.SlideUpStart:
                ShowInstructions(PicturesSlideUpToStart, TutorialSlideUpToStart);
                break;
            case InstructionsPage.SlideAntiClock:
                ShowInstructions(PicturesSlideAntiClock, TutorialSlideAntiClock);
                break;
            case InstructionsPage.SlideClock:
                ShowInstructions(PicturesSlideClock, TutorialSlideClock);
                break;
            case InstructionsPage.SlideUpLetGo:
                ShowInstructions(PicturesSlideUpLetGo, TutorialSlideUpLetGo);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The picture is centred on screen from its own size, and the caption centred horizontally
    /// at the height shared with the discus layout.
    /// </summary>
    private void ShowInstructions(Texture2D picture, Texture2D tutorial)
    {
        picturesGuiTexture.enabled = true;
        picturesGuiTexture.texture = picture;
        // Reads the picture's width and height, so a page with a null texture field cannot be
        // drawn here.
        picturesGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(picture.width), ResConstants.GetCenterPosY(picture.height), picture.width, picture.height);

        tutorialsGuiTexture.enabled = true;
        tutorialsGuiTexture.texture = tutorial;
        tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorial.width), ResConstants.GetTextPosYDiscusShotput(tutorial.height), tutorial.width, tutorial.height);
    }
}
