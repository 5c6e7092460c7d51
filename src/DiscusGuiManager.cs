/*
 * Drives the discus event's immediate-mode overlay and its instruction pictures. Awake gathers the
 * shared managers, subscribes to game-state, player-state and spin-phase events, and loads the
 * jump-light textures. Each of those events maps to an InstructionsPage that goes to
 * ResetInstructions(page), which stores the page in CurrentInstructionPage and shows, hides and
 * positions the picture and tutorial GUITextures. EventSpecificOnGui and BuildPlayerSummary are
 * base overrides that draw the player bar and each player's summary, with three attempt lights
 * filled from the score manager. The parameterless ResetInstructions override redraws whichever
 * page was stored last.
 */
using Common.InGame;
using Common.InGameInterfaces;
using Common;
using DiscusEvent;
using iPadCommon;
using UnityEngine;

public class DiscusGuiManager : GuiManagerBase
{
    // Discus SingletonManagers
    private IDiscusPlayerManager playerManager;
    private IScoreManager scoreManager;
    private IDiscusInputManager inputManager;
    /// <summary>
    /// Obtained in Awake through an as-cast, so it is null if the returned sprite component is of
    /// another type; EventSpecificOnGui reads BarShouldBeIn from it on every GUI pass.
    /// </summary>
    private DiscusGuiSpriteUIComponenet guiSpriteUIComponent;

    // Instructions Variables
    public Texture2D PicturesTouchToContinue;
    /// <summary>
    /// Pictures textures are set in the inspector and go into picturesGuiTexture; ResetInstructions
    /// reads each assigned texture's width and height to size and centre its inset.
    /// </summary>
    public Texture2D PicturesSlideUpToStart;
    public Texture2D PicturesSlideAntiClock;
    public Texture2D PicturesSlickClock;
    public Texture2D PicturesSlideAntiClockx3;
    public Texture2D PicturesSlideUpLetGo;

    /// <summary>
    /// Tutorial textures go into tutorialsGuiTexture, centred horizontally and placed vertically by
    /// ResConstants.GetTextPosYDiscusShotput; TouchToContinue has no tutorial counterpart.
    /// </summary>
    public Texture2D TutorialSlideUpToStart;
    public Texture2D TutorialSlideAntiClock;
    public Texture2D TutorialSlideClock;
    public Texture2D TutorialSlideAntiClockx3;
    public Texture2D TutorialSlideUpLetGo;
    
    // Jump Light Textures
    private Texture2D jumpLightGreen;
    /// <summary>
    /// Loaded from Resources in Awake; BuildPlayerSummary draws the outer-off frame for every
    /// attempt slot and the green or red light over it for each recorded attempt.
    /// </summary>
    private Texture2D jumpLightRed;
    private Texture2D jumpLightOff;
    private Texture2D jump_light_outer_off;

    // Current Status
    private enum InstructionsPage { None, TouchToContinue, SlideUpStart, SlideAntiClock, SlideClock, SlideAntiClockx3, SlideUpLetGo }

    /// <summary>
    /// Last page requested while not a Wi-Fi client; it is stored even when tutorials are off, so
    /// the parameterless ResetInstructions can bring it back later. Starts as None.
    /// </summary>
    private InstructionsPage CurrentInstructionPage;

    // Awake
    void Awake()
    {
        // setup managers        
        gameManager = CommonSingletonManager.GetGameManager();
        // gameManager is an inherited field assigned here before base.Awake runs at the end of
        // this method.
        playerManager = DiscusEvent.SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        inputManager = DiscusEvent.SingletonManager.GetDiscusInputManager();

        guiSpriteUIComponent = (DiscusEvent.SingletonManager.GetGuiSpriteUIComponent() as DiscusGuiSpriteUIComponenet);
        
        // Setup Events

        gameManager.GameStateChanged += OnGameStateChanged;
        // The handlers below turn these three event streams into instruction pages.
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        inputManager.SpinInputPhaseChanged += OnSpinInputChanged;

        // Jump Lights
        jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
        // Resources.Load returns null for a missing asset, and the as-cast gives null for an asset
        // that is not a Texture2D.
        jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
        jumpLightOff = Resources.Load("iPad Resources/Summary/jump_light_off") as Texture2D;
        jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;

        // continue Awake
        base.Awake();
    }

    /// <summary>
    /// Draws the top-bar labels only while BarShouldBeIn is true, keeping them in step with the
    /// sliding sprite bar. The name comes from the base's Player1 or Player2, chosen by
    /// GameModeSingleton's current player, and the distance text comes from the player manager.
    /// </summary>
    protected override void EventSpecificOnGui()
    {
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            // Player
            string playerName = GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne ? Player1 : Player2;
            GUI.Label(ResConstants.PlayerNameText, playerName, "MedFontStyle");
            GUI.Label(ResConstants.DistanceStringTextLeft, playerManager.DistanceAttemptString, "MedLargeFontStyleLeft");

            GUI.Label(ResConstants.EventNameText, "Discus", "MedLargeFontStyle");
        }
    }

    /// <summary>
    /// Draws one player's summary panel inside a GUI group placed by offset, so every rect inside
    /// is relative to the panel and the same SummaryPlayerOne rects serve both players. The total
    /// score line appears only in the EventSummary state.
    /// </summary>
    protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
    {
        // Pause Background
        GUI.BeginGroup(ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");

        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");
            if (gameManager.CurrentGameState == Common.InGame.GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 2", "LargeFontStyle");
            if (gameManager.CurrentGameState == Common.InGame.GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }

        // Attempts are keyed 1 to 3. The outer frame is drawn for all three slots, while the
        // coloured light and text appear only for keys already in the player's attempt dictionary,
        // so after two throws slot 3 shows just the frame.
        for (int attempt = 1; attempt < 4; attempt++)
        {
            
            GUI.DrawTexture(ResConstants.GetJumpouterLights(attempt), jump_light_outer_off);
            if (scoreManager.AttemptsDictionaryMulti[player].ContainsKey(attempt))
            {
                ValueSuccessAttempt attemptResult = scoreManager.AttemptsDictionaryMulti[player][attempt];
                // The light colour follows only the Success flag, while the text below follows
                // Value.
                if (attemptResult.Success)
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(attempt), jumpLightGreen);
                }
                else
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(attempt), jumpLightRed);
                }

                string value = "";
                // A value of exactly 0 is shown as a foul whatever Success says; any other value
                // is printed with two decimals, e.g. attempt 2 with 45.678 gives "Throw 2 -
                // 45.68m".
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

        // Closes the BeginGroup above; IMGUI groups nest, so without this everything drawn
        // afterwards would stay offset and clipped by the panel.
        GUI.EndGroup();
    }

    protected void OnGameStateChanged(Common.InGame.GameState gameState)
    {
        // NewGame, LoadGame, PreGame, Countdown and PostGame each show the touch-to-continue
        // picture; the other states leave the current page as it is.
        switch (gameState)
        {
            case Common.InGame.GameState.None:
                break;
            case Common.InGame.GameState.NewGame:
            case Common.InGame.GameState.LoadGame:
            case Common.InGame.GameState.PreGame:
                ResetInstructions(InstructionsPage.TouchToContinue);
                break;
            case Common.InGame.GameState.Selection:
                break;
            case Common.InGame.GameState.Countdown:
                ResetInstructions(InstructionsPage.TouchToContinue);                
                break;
            case Common.InGame.GameState.InGame:
                break;
            case Common.InGame.GameState.PostGame:
                ResetInstructions(InstructionsPage.TouchToContinue);
                break;
            case Common.InGame.GameState.EventSummary:
                break;
            default:
                break;
        }
    }

    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        // Waiting shows the slide-up-to-start page, and Throwing, ThrowEarly and ThrowLate hide
        // both textures once the throw is decided. The pages in between come from
        // OnSpinInputChanged.
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                ResetInstructions(InstructionsPage.SlideUpStart);
                break;
            case PlayerStateEnum.Spinning:
                break;
            case PlayerStateEnum.Throwing:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.AfterThrow:
                break;
            case PlayerStateEnum.AfterLand:
                break;
            case PlayerStateEnum.ThrowSuccess:
                break;
            case PlayerStateEnum.ThrowFailure:
                break;
            case PlayerStateEnum.ThrowEarly:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.ThrowLate:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.Finished:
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
        // Phase1 shows the anticlockwise prompt, Phase2 the clockwise one, Phase3 the triple
        // anticlockwise one and PreThrow the slide-up-and-let-go one. MoveToStart and Throw leave
        // the current page, so the SlideUpStart page set on Waiting stays up until Phase1.
        switch (phase)
        {
            case SpinInputPhase.MoveToStart:
                break;
            case SpinInputPhase.Phase1:
                ResetInstructions(InstructionsPage.SlideAntiClock);                
                break;
            case SpinInputPhase.Phase2:
                ResetInstructions(InstructionsPage.SlideClock);                
                break;
            case SpinInputPhase.Phase3:
                ResetInstructions(InstructionsPage.SlideAntiClockx3);                
                break;
            case SpinInputPhase.PreThrow:
                ResetInstructions(InstructionsPage.SlideUpLetGo);                
                break;
            case SpinInputPhase.Throw:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Re-applies the stored page, so a change in the tutorial option or network mode takes effect
    /// without waiting for a new event.
    /// </summary>
    protected override void ResetInstructions()
    {
        ResetInstructions(CurrentInstructionPage);
    }

    private void ResetInstructions(InstructionsPage page)
    {
        // Wi-Fi clients show no instructions and return before CurrentInstructionPage is updated,
        // so the stored page keeps its earlier value.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi
            && GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)
        {
            picturesGuiTexture.enabled = false;
            tutorialsGuiTexture.enabled = false;
            return;
        }

        CurrentInstructionPage = page;
        // With tutorials off only TouchToContinue is shown. Any other page is still stored, so
        // turning tutorials on and calling the parameterless overload brings it back.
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
            // Uses a fixed inset from ResConstants instead of centring on the texture, and shows
            // no tutorial text.
            case InstructionsPage.TouchToContinue:
                
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesTouchToContinue;
                picturesGuiTexture.pixelInset = ResConstants.TutorialPictureTouchToContinue;

                tutorialsGuiTexture.enabled = false;
                break;
            case InstructionsPage.SlideUpStart:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSlideUpToStart;
                // The picture is centred on both axes from its own width and height. The tutorial
                // text is centred horizontally, with its height from GetTextPosYDiscusShotput, and
                // the later pages use the same layout.
                picturesGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(picturesGuiTexture.texture.width), ResConstants.GetCenterPosY(picturesGuiTexture.texture.height), picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);

                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSlideUpToStart;
                tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width), ResConstants.GetTextPosYDiscusShotput(tutorialsGuiTexture.texture.height), tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);

                break;
            case InstructionsPage.SlideAntiClock:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSlideAntiClock;
                picturesGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(picturesGuiTexture.texture.width), ResConstants.GetCenterPosY(picturesGuiTexture.texture.height), picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);

                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSlideAntiClock;
                tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width), ResConstants.GetTextPosYDiscusShotput(tutorialsGuiTexture.texture.height), tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);
                break;
            case InstructionsPage.SlideClock:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSlickClock;
                picturesGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(picturesGuiTexture.texture.width), ResConstants.GetCenterPosY(picturesGuiTexture.texture.height), picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);

                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSlideClock;
                tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width), ResConstants.GetTextPosYDiscusShotput(tutorialsGuiTexture.texture.height), tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);
                break;
            case InstructionsPage.SlideAntiClockx3:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSlideAntiClockx3;
                picturesGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(picturesGuiTexture.texture.width), ResConstants.GetCenterPosY(picturesGuiTexture.texture.height), picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);

                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSlideClock;
                tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width), ResConstants.GetTextPosYDiscusShotput(tutorialsGuiTexture.texture.height), tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);
                break;
            case InstructionsPage.SlideUpLetGo:
                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSlideUpLetGo;
                picturesGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(picturesGuiTexture.texture.width), ResConstants.GetCenterPosY(picturesGuiTexture.texture.height), picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);

                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSlideUpLetGo;
                tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width), ResConstants.GetTextPosYDiscusShotput(tutorialsGuiTexture.texture.height), tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);
                break;
            default:
                break;
        }
    }
}
