/*
 * Draws the high jump event's immediate-mode GUI text and end-of-event player summaries, and
 * switches the tutorial instruction overlays. Awake gets shared managers from the singleton
 * containers and subscribes to game-state and player-state events. Those handlers, plus per-frame
 * checks in MyUpdate, pick an InstructionsPage and pass it to ResetInstructions, which shows or
 * hides the two inherited GUITexture overlays. CurrentInstructionPage holds the last requested
 * page, so MyUpdate can avoid re-applying it every frame and the parameterless ResetInstructions
 * can rebuild it. EventSpecificOnGui and BuildPlayerSummary draw with GUI calls, reading the
 * player, equipment and score managers.
 */
using Common.InGame;
using HighjumpEvent;
using iPadCommon;
using UnityEngine;

public class HighjumpGuiManager : GuiManagerBase
{
    // store container singletons
    private IHighjumpPlayerManager playerManager;

    private Common.InGameInterfaces.IEquipmentManager equipmentManager;

    private Common.InGameInterfaces.IScoreManager highJumpScoreManager;
    /// <summary>
    /// Obtained with an as cast in Awake; EventSpecificOnGui reads its BarShouldBeIn flag to decide
    /// whether to draw the top-bar labels.
    /// </summary>
    private HighjumpGuiSpriteUIComponenet guiSpriteUIComponent;

    /// <summary>
    /// Each value except None maps to a picture texture in ResetInstructions, and all but
    /// TouchToContinue also to a text texture; None hides both overlays.
    /// </summary>
    private enum InstructionsPage
    {
        None,

        TouchToContinue,
        SetBarHeight,
        SwipeToStart,
        SwipeToRun,
        SwipeToJump,
    }

    // Lights
    private Texture2D jumpLightGreen;
    /// <summary>
    /// These light textures are loaded from Resources in Awake; the outer frame is drawn for every
    /// attempt slot, and the green or red one over it only for a recorded attempt.
    /// </summary>
    private Texture2D jumpLightRed;
    private Texture2D jump_light_outer_off;
    /// <summary>
    /// Nothing in this class loads these instruction and tutorial textures, so they must be
    /// assigned from outside; ResetInstructions reads the width and height of several of them, so
    /// each must be set before its page is shown.
    /// </summary>
    public Texture2D InstructionTouchToContinue;
    public Texture2D InstructionSlide;
    public Texture2D InstructionSwipeAcross;
    public Texture2D InstructionSwipeDown;
    public Texture2D InstructionSwipeUpToJump;
    public Texture2D TutorialSlideBar;
    public Texture2D TutorialSwipeStart;
    public Texture2D TutorialDownToRun;
    public Texture2D TutorialUpwardsToJump;
        
    /// <summary>
    /// Set at the start of ResetInstructions even when the overlays are then suppressed for a Wi-Fi
    /// client or with tutorials off, so later comparisons and re-applies still see the intended
    /// page.
    /// </summary>
    private InstructionsPage CurrentInstructionPage;

    private void Awake()
    {
        // store references to container singletons
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
        highJumpScoreManager = SingletonManager.GetHighJumpScoreManager();
        equipmentManager = SingletonManager.GetEquipmentManager();
        guiSpriteUIComponent = SingletonManager.GetGuiSpriteUIComponent() as HighjumpGuiSpriteUIComponenet;

        
        // These subscriptions let the handlers below switch instruction pages on each state
        // transition.
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        gameManager.GameStateChanged += OnGameStateChanged;


        jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
        jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
        jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;
        base.Awake();
    }

    /// <summary>
    /// Draws only while the sprite component reports its top bar in, so these labels appear with
    /// that bar. The height is printed with two decimals and an m suffix, e.g. a CurrentBarHeight
    /// of 2.1 prints as 2.10m.
    /// </summary>
    protected override void EventSpecificOnGui()
    {
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            string curPlayer = (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne)
                                   ? Player1
                                   : Player2;

            // put text in here that updates this frame
            GUI.Label(ResConstants.PlayerNameText, curPlayer, "MedFontStyle");
            GUI.Label(ResConstants.DistanceStringText, string.Format("{0:0.00}m", equipmentManager.CurrentBarHeight), "MedLargeFontStyle");
            GUI.Label(ResConstants.EventNameText, "High Jump", "MedLargeFontStyle");
            
        }      
    }

    /// <summary>
    /// Only during InGame, and only while running or crashing, is the page derived per frame from
    /// PlayerPathTimer; other player states are handled by OnPlayerStateChanged. Each branch
    /// compares against CurrentInstructionPage first, so ResetInstructions runs once per change
    /// instead of every frame.
    /// </summary>
    protected override void MyUpdate()
    {
        if (gameManager.CurrentGameState == GameState.InGame)
        {
            if (playerManager.PlayerState == PlayerStateEnum.Waiting)
            {
                return;
            }

            if (playerManager.PlayerState == PlayerStateEnum.Running)
            {
                // The jump prompt appears once PlayerPathTimer reaches
                // MinimumPointThatJumpIsValidOnRunup and while it is at most 1.0; outside that
                // window the current page is kept.
                if (playerManager.PlayerPathTimer >= HighjumpConstants.MinimumPointThatJumpIsValidOnRunup && playerManager.PlayerPathTimer <= 1.0f)
                {
                    if (CurrentInstructionPage != InstructionsPage.SwipeToJump)
                    {
                        ResetInstructions(InstructionsPage.SwipeToJump);
                    }
                }
            }
            else if (playerManager.PlayerState == PlayerStateEnum.Crashing)
            {
                // player path timer goes from 0 to .85
                // crash timer goes from .85 to 1
                float crashTimer = playerManager.PlayerPathTimer * 0.85f;

                // instructions are written for timings
                // [0,.15]
                // [.15,1]

                // time to show transition between running and crashing in game
                if (crashTimer >= 0.0f && crashTimer <= 0.15f)
                {
                    // The crash timer is PlayerPathTimer scaled by 0.85, so the prompt stays while
                    // PlayerPathTimer is at most about 0.176 (0.15 / 0.85). For example, 0.1 gives
                    // 0.085 and keeps SwipeToJump, while 0.5 gives 0.425 and clears the overlays.
                    if (CurrentInstructionPage != InstructionsPage.SwipeToJump)
                    {
                        ResetInstructions(InstructionsPage.SwipeToJump);
                    }
                }

                // crashing instructions
                else
                {
                    // The sprite component separately slides its top bar in once the unscaled
                    // PlayerPathTimer passes 0.15.
                    if (CurrentInstructionPage != InstructionsPage.None)
                    {
                        ResetInstructions(InstructionsPage.None);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Everything is drawn inside a GUI group placed by offset, so the rectangles below are
    /// relative to that background. The total score line appears only in the EventSummary state.
    /// </summary>
    protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
    {
        GUI.BeginGroup(ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");

        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");

            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + highJumpScoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {
            GUI.Label(ResConstants.SummaryPlayerTwoText, "Player 2", "LargeFontStyle");

            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerTwoTotal, "Total Score: " + highJumpScoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }

        // Displayed lights
        for (int i = 1; i < 4; i++)
        {
            // Attempt slots run 1 to 3, matching the integer keys of this player's entry in
            // AttemptsDictionaryMulti; the frame is drawn even when a slot has no attempt.
            GUI.DrawTexture(ResConstants.GetJumpouterLights(i), jump_light_outer_off);

            // If an attempt is present for this player, show it
            if (highJumpScoreManager.AttemptsDictionaryMulti[player].ContainsKey(i))
            {
                // A recorded attempt draws green on success and red otherwise, plus a label built
                // from its number and Value, e.g. "Jump 2 - 1.85m".
                ValueSuccessAttempt attempt = highJumpScoreManager.AttemptsDictionaryMulti[player][i];

                // draw the appropriate color light for the attempt
                if (attempt.Success)
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(i), jumpLightGreen);
                }
                else
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(i), jumpLightRed);
                }
                string currentText = string.Format("Jump {0} - {1:0.00}m", i, attempt.Value);
                GUI.Label(ResConstants.GetStringLights(i), currentText, "MedFontStyle");
            }
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// InGame leaves the page alone because OnPlayerStateChanged and MyUpdate drive pages during
    /// play; None and unlisted states change nothing.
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
                ResetInstructions(InstructionsPage.SetBarHeight);
                break;

            case GameState.Countdown:
                ResetInstructions(InstructionsPage.TouchToContinue);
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
    /// Waiting and Starting show their swipe prompts, and ReadyToJump and EarlyJump clear the
    /// overlays. Every other state keeps the current page, leaving the running and crashing prompts
    /// to MyUpdate.
    /// </summary>
    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;

            case PlayerStateEnum.Waiting:
                ResetInstructions(InstructionsPage.SwipeToStart);
                break;

            case PlayerStateEnum.Starting:
                ResetInstructions(InstructionsPage.SwipeToRun);
                break;

            case PlayerStateEnum.Running:
                break;

            case PlayerStateEnum.ReadyToJump:
                ResetInstructions(InstructionsPage.None);
                break;

            case PlayerStateEnum.JumpingUp:
                break;

            case PlayerStateEnum.EarlyJump:
                ResetInstructions(InstructionsPage.None);
                break;

            case PlayerStateEnum.Flipping:
                break;

            case PlayerStateEnum.Falling:
                break;

            case PlayerStateEnum.Landing:
                break;

            case PlayerStateEnum.LandSuccess:
                break;

            case PlayerStateEnum.LandFailure:
                break;

            case PlayerStateEnum.Crashing:
                break;

            case PlayerStateEnum.Finished:
                break;

            default:
                break;
        }
    }

    #region Instructions

    /// <summary>
    /// Re-applies CurrentInstructionPage without changing it, rebuilding the overlays from the last
    /// requested page.
    /// </summary>
    protected override void ResetInstructions()
    {
        ResetInstructions(CurrentInstructionPage);
    }

    /// <summary>
    /// Stores the page first, then shows nothing on a Wi-Fi multiplayer client. With tutorials off
    /// it also shows nothing, except for TouchToContinue, which is shown regardless of that option.
    /// </summary>
    private void ResetInstructions(InstructionsPage page)
    {
        CurrentInstructionPage = page;

        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer)
        {
            this.picturesGuiTexture.enabled = false;
            this.tutorialsGuiTexture.enabled = false;
            return;
        }
        else if(!GameOptionsSingleton.Instance.TutorialsOn && page != InstructionsPage.TouchToContinue)
        {
            this.picturesGuiTexture.enabled = false;
            this.tutorialsGuiTexture.enabled = false;
            return;
        }

        // Cases that size from the texture assign it before reading its width and height for
        // pixelInset, so that order must be kept; the others use fixed ResConstants rectangles.
        switch (page)
        {
            case InstructionsPage.None:
                this.picturesGuiTexture.enabled = false;
                this.tutorialsGuiTexture.enabled = false;
                break;

            case InstructionsPage.TouchToContinue:
                this.picturesGuiTexture.enabled = true;
                this.picturesGuiTexture.texture = InstructionTouchToContinue;
                this.picturesGuiTexture.pixelInset = ResConstants.TutorialPictureTouchToContinue;
                this.tutorialsGuiTexture.enabled = false;
                break;

            case InstructionsPage.SetBarHeight:
                this.picturesGuiTexture.enabled = true;
                this.picturesGuiTexture.texture = InstructionSlide;
                // The picture is centred horizontally at y 0 at its natural size; the text below
                // is also centred, with y from GetTextPosY.
                this.picturesGuiTexture.pixelInset = new Rect(
                    ResConstants.GetCenterPosX(this.picturesGuiTexture.texture.width),
                    0,
                    this.picturesGuiTexture.texture.width,
                    this.picturesGuiTexture.texture.height);
                this.tutorialsGuiTexture.enabled = true;
                this.tutorialsGuiTexture.texture = TutorialSlideBar;
                this.tutorialsGuiTexture.pixelInset = new Rect(
                    ResConstants.GetCenterPosX(this.tutorialsGuiTexture.texture.width),
                    ResConstants.GetTextPosY(this.tutorialsGuiTexture.texture.height),
                    this.tutorialsGuiTexture.texture.width,
                    this.tutorialsGuiTexture.texture.height);
                break;

            case InstructionsPage.SwipeToStart:
                this.picturesGuiTexture.enabled = true;
                this.picturesGuiTexture.texture = InstructionSwipeAcross;
                this.picturesGuiTexture.pixelInset = ResConstants.TutorialPictureSwipeStart;
                this.tutorialsGuiTexture.enabled = true;
                this.tutorialsGuiTexture.texture = TutorialSwipeStart;
                this.tutorialsGuiTexture.pixelInset = ResConstants.TutorialTextSwipeStart;
                break;

            case InstructionsPage.SwipeToRun:
                this.picturesGuiTexture.enabled = true;
                this.picturesGuiTexture.texture = InstructionSwipeDown;
                this.picturesGuiTexture.pixelInset = ResConstants.TutorialPicturesSwipeToRun;
                this.tutorialsGuiTexture.enabled = true;
                this.tutorialsGuiTexture.texture = TutorialDownToRun;
                this.tutorialsGuiTexture.pixelInset = ResConstants.TutorialTextSwipeToRun;
                break;

            case InstructionsPage.SwipeToJump:
                this.picturesGuiTexture.enabled = true;
                this.picturesGuiTexture.texture = InstructionSwipeUpToJump;
                // Unlike the centred text below it, the jump picture sits at a fixed 400, 100
                // pixel offset at its own size.
                this.picturesGuiTexture.pixelInset = new Rect(
                    400,
                    100,
                    this.picturesGuiTexture.texture.width,
                    this.picturesGuiTexture.texture.height);
                this.tutorialsGuiTexture.enabled = true;
                this.tutorialsGuiTexture.texture = TutorialUpwardsToJump;
                this.tutorialsGuiTexture.pixelInset = new Rect(
                    ResConstants.GetCenterPosX(this.tutorialsGuiTexture.texture.width),
                    ResConstants.GetTextPosY(this.tutorialsGuiTexture.texture.height),
                    this.tutorialsGuiTexture.texture.width,
                    this.tutorialsGuiTexture.texture.height);
                break;

            default:
                break;
        }
    }

    #endregion

}
