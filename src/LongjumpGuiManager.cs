/*
 * Draws the long jump's on-screen text and results and switches the instruction overlay made of
 * the inherited picturesGuiTexture and tutorialsGuiTexture. Game and player state events choose an
 * instruction page. MyUpdate adds the swipe-to-jump prompt once the run-up reaches the valid
 * jumping window. ResetInstructions applies the page by enabling, texturing and placing the two
 * overlays. EventSpecificOnGui draws the player name, distance and event name while the sprite bar
 * is in, and BuildPlayerSummary draws one player's total and three jump lights.
 */
using Common.InGame;
using Common.InGameInterfaces;
using iPadCommon;
using LongjumpEvent;
using UnityEngine;

public class LongjumpGuiManager : GuiManagerBase
{
    private ILongjumpPlayerManager playerManager;
    private IScoreManager scoreManager;
    private ILongjumpInputManager inputManager;
    private LongjumpGuiSpriteUIComponenet guiSpriteUIComponent;

    /// <summary>
    /// Public textures that ResetInstructions puts on the overlays; they are not loaded in this
    /// class.
    /// </summary>
    public Texture2D PicturesTouchToContinue;
    public Texture2D PicturesSwipeToStart;
    public Texture2D PicturesSwipetoRun;
    public Texture2D PicturesSwipetoJump;

    public Texture2D TutorialSwipetoStart;
    public Texture2D TutorialSwipeToRun;
    public Texture2D TutorialSwipeToJump;

    /// <summary>
    /// Summary light textures loaded from Resources in Awake; a missing asset leaves the field
    /// null.
    /// </summary>
    private Texture2D jumpLightGreen;
    private Texture2D jumpLightRed;
    private Texture2D jumpLightOff;
    private Texture2D jump_light_outer_off;

    private enum InstructionsPage
    {
        None,
        TouchToContinue,
        SwipeToStart,
        SwipeToRun,
        SwipeToJump
    };
    /// <summary>
    /// Last page requested; kept even while the overlays are hidden, so the parameterless
    /// ResetInstructions can apply it again.
    /// </summary>
    private InstructionsPage CurrentInstructionPage;

    private void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        inputManager = SingletonManager.GetLongjumpInputManager();
        guiSpriteUIComponent = SingletonManager.GetGuiSpriteUIComponent() as LongjumpGuiSpriteUIComponenet;

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;

        jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
        jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
        jumpLightOff = Resources.Load("iPad Resources/Summary/jump_light_off") as Texture2D;
        jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;
        // base.Awake runs after the fields, subscriptions and textures are set up.
        base.Awake();
    }

    protected override void EventSpecificOnGui()
    {
        // Nothing is drawn while the sprite bar is out.
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            // Player1 and Player2 are inherited names, chosen by the singleton's current player.
            string playerName = GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne ? Player1 : Player2;
            GUI.Label(ResConstants.PlayerNameText, playerName, "MedFontStyle");

            if(guiSpriteUIComponent.distanceDisplayShouldBeShown)
            {
                GUI.Label(ResConstants.DistanceStringTextLeft, playerManager.DistanceAttemptString, "MedLargeFontStyleLeft");
            }  
            GUI.Label(ResConstants.EventNameText, "Long Jump", "MedLargeFontStyle");
        }
    }

    protected override void MyUpdate()
    {
        if (gameManager.CurrentGameState == GameState.InGame)
        {
            // Shows the swipe-to-jump prompt only while Running with PlayerPathTimer in
            // [MinimumPointThatJumpIsValidOnRunup, 1.0]. The page check stops it being reapplied
            // every frame, and Jumping, JumpEarly or NoJump later clear it.
            if (playerManager.PlayerState == PlayerStateEnum.Running &&
                playerManager.PlayerPathTimer >= LongjumpConstants.MinimumPointThatJumpIsValidOnRunup && playerManager.PlayerPathTimer <= 1.0f &&
                CurrentInstructionPage != InstructionsPage.SwipeToJump)
            {
                ResetInstructions(InstructionsPage.SwipeToJump);
            }
        }
    }

    protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
    {
        // The group rectangle depends on offset, so both players can share the same inner
        // rectangles; everything until EndGroup is placed relative to the group.
        GUI.BeginGroup(ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");
        
        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");
            
            // The total appears only in EventSummary.
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 2", "LargeFontStyle");

            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }

        // Attempt keys are 1-based, slots 1 to 3. The outer frame is drawn for every slot; a slot
        // with no recorded attempt gets no coloured light and no text.
        for (int i = 1; i < 4; i++)
        {
            GUI.DrawTexture(ResConstants.GetJumpouterLights(i), jump_light_outer_off); //back ground for all lights

            if (scoreManager.AttemptsDictionaryMulti[player].ContainsKey(i))
            {
                ValueSuccessAttempt attempt = scoreManager.AttemptsDictionaryMulti[player][i];

                // Green marks Success, red anything else.
                if (attempt.Success)
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(i), jumpLightGreen);
                }
                else
                {
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(i), jumpLightRed);
                }

                string text;

                // A value of exactly 0 reads as a foul whatever Success holds. Other values show
                // two decimals, e.g. 7.456 in slot 2 gives "Jump 2 - 7.46m".
                if (attempt.Value == 0)
                {
                    text = string.Format("Jump {0} - Foul", i);
                }
                else
                {
                    text = string.Format("Jump {0} - {1:0.00}m", i, attempt.Value);
                }

                GUI.Label(ResConstants.GetStringLights(i), text, "MedFontStyle");

            }
        }

        GUI.EndGroup();
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.None:
                break;
            case GameState.NewGame:
            case GameState.LoadGame:
            case GameState.PreGame:
                // Touch-driven states show only the touch prompt; InGame pages come from player
                // state events instead.
                ResetInstructions(InstructionsPage.TouchToContinue);
                break;
            case GameState.Selection:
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
                // EventSummary hides both overlays.
                ResetInstructions(InstructionsPage.None);
                break;
            default:
                break;
        }
    }

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                // Waiting and ReadyToRun show their swipe prompts; the jump prompt is set by
                // MyUpdate, not here.
                ResetInstructions(InstructionsPage.SwipeToStart);
                break;
            case PlayerStateEnum.ReadyToRun:
                ResetInstructions(InstructionsPage.SwipeToRun);
                break;
            case PlayerStateEnum.Running:
                break;
            case PlayerStateEnum.Jumping:
                // Once the jump starts or the attempt ends early, the overlays are cleared.
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.Landing:
                break;
            case PlayerStateEnum.LandSuccess:
                break;
            case PlayerStateEnum.LandFail:
                break;
            case PlayerStateEnum.JumpEarly:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.NoJump:
                ResetInstructions(InstructionsPage.None);
                break;
            default:
                break;
        }
    }

    protected override void ResetInstructions()
    {
        // Applies the stored page again against the current tutorial option and network role.
        ResetInstructions(CurrentInstructionPage);
    }

    private void ResetInstructions(InstructionsPage page)
    {
        // Stored before any early return, so the page is kept even when it is not shown.
        CurrentInstructionPage = page;

        // A Wi-Fi client never shows instructions.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer)
        {
            picturesGuiTexture.enabled = false;
            tutorialsGuiTexture.enabled = false;
        }
        else
        {
            // With tutorials off, only TouchToContinue is shown and any other page hides both
            // overlays. Example: SwipeToRun requested with tutorials off shows nothing, but
            // CurrentInstructionPage still becomes SwipeToRun.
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
                    // TouchToContinue uses only the picture overlay; the text overlay is turned
                    // off.
                    picturesGuiTexture.enabled = true;
                    picturesGuiTexture.texture = PicturesTouchToContinue;
                    picturesGuiTexture.pixelInset = ResConstants.TutorialPictureTouchToContinue;
                    tutorialsGuiTexture.enabled = false;
                    break;
                case InstructionsPage.SwipeToStart:
                    picturesGuiTexture.enabled = true;
                    picturesGuiTexture.texture = PicturesSwipeToStart;
                    picturesGuiTexture.pixelInset = ResConstants.TutorialPictureSwipeStart;
                    tutorialsGuiTexture.enabled = true;
                    tutorialsGuiTexture.texture = TutorialSwipetoStart;
                    tutorialsGuiTexture.pixelInset = ResConstants.TutorialTextSwipeStart;
                    break;
                case InstructionsPage.SwipeToRun:
                    picturesGuiTexture.enabled = true;
                    picturesGuiTexture.texture = PicturesSwipetoRun;
                    picturesGuiTexture.pixelInset = ResConstants.TutorialPicturesSwipeToRun;
                    tutorialsGuiTexture.enabled = true;
                    tutorialsGuiTexture.texture = TutorialSwipeToRun;
                    tutorialsGuiTexture.pixelInset = ResConstants.TutorialTextSwipeToRun;
                    break;
                case InstructionsPage.SwipeToJump:
                    picturesGuiTexture.enabled = true;
                    picturesGuiTexture.texture = PicturesSwipetoJump;
                    // This page is sized from the texture just assigned, so the texture has to be
                    // set before its width and height are read; the picture sits at a fixed (400,
                    // 100).
                    picturesGuiTexture.pixelInset = new Rect(400, 100, picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);
                    tutorialsGuiTexture.enabled = true;
                    tutorialsGuiTexture.texture = TutorialSwipeToJump;
                    // Centres the text horizontally from its width, with the ResConstants helpers
                    // giving x and y.
                    tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width),
                        ResConstants.GetTextPosY(tutorialsGuiTexture.texture.height),
                        tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);
                    break;
                default:
                    break;
            }
        }
        
    }
}
