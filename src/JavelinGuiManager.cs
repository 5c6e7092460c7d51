/*
 * Drives the javelin event's immediate-mode labels, its player summary panels and its instruction
 * overlays. Awake looks up the shared game, player, score, input and sprite managers and
 * subscribes to game-state and player-state changes. Those two handlers, and MyUpdate during the
 * run-up, each choose an InstructionsPage and pass it to ResetInstructions. ResetInstructions sets
 * the enabled flag, texture and pixelInset of the inherited picturesGuiTexture and
 * tutorialsGuiTexture. EventSpecificOnGui draws the name, distance and PB labels on each GUI pass,
 * and BuildPlayerSummary draws one player's panel with three attempt lights.
 */
using UnityEngine;
using Common.InGame;
using JavelinEvent;
using iPadCommon;


public class JavelinGuiManager : GuiManagerBase
{
    IJavelinPlayerManager playerManager;

    Common.InGameInterfaces.IScoreManager scoreManager;
    IJavelinInputManager inputManager;
    JavelinGuiSpriteUIComponenet guiSpriteUIComponent;

    public Texture2D PicturesTouchToContinue, PicturesSwipeToStart, PicturesSwipetoRun, PicturesSwipetoThrow, TutorialSwipetoStart, TutorialSwipeToRun, TutorialSwipeToThow;

    /// <summary>
    /// The green, red and outer-off textures are loaded from Resources in Awake and drawn per
    /// attempt slot in BuildPlayerSummary.
    /// </summary>
    Texture2D jumpLightGreen, jumpLightRed, jumpLightOff, jump_light_outer_off;

    /// <summary>
    /// Selects which instruction overlay is showing. None hides both GUI textures, and every other
    /// value except TouchToContinue is suppressed when tutorials are off.
    /// </summary>
    private enum InstructionsPage
    {
        None,
        TouchToContinue,
        SwipeToStart,
        SwipeToRun,
        SwipeToThrow
    }

    /// <summary>
    /// MyUpdate compares against this value so a page is not reapplied while it is already current.
    /// The parameterless ResetInstructions reapplies it. It is not updated when running as a wifi
    /// client.
    /// </summary>
    InstructionsPage CurrentInstructionPage;

    void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();

        playerManager = JavelinEvent.SingletonManager.GetPlayerManager();

        scoreManager = CommonSingletonManager.GetScoreManager();

        inputManager = JavelinEvent.SingletonManager.GetJavelinInputManager();

        guiSpriteUIComponent = JavelinEvent.SingletonManager.GetGuiSpriteUIComponent() as JavelinGuiSpriteUIComponenet;
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);




        jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
        jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
        jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;

        // Called last, so the base Awake runs with these managers already resolved and the
        // handlers already attached.
        base.Awake();
    }

    protected override void EventSpecificOnGui()
    {
        // The name, distance and event labels are drawn only while the sprite component reports
        // its top bar as in, so the text appears together with the bar.
        if (guiSpriteUIComponent.BarShouldBeIn)
        {
            // The inherited Player1 or Player2 name is chosen from the current player in
            // GameModeSingleton.
            string playerName = (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne) ? Player1 : Player2;
            GUI.Label(ResConstants.PlayerNameText, playerName, "MedFontStyle");
            GUI.Label(ResConstants.DistanceStringTextLeft, playerManager.DistanceAttemptString, "MedLargeFontStyleLeft");
            GUI.Label(ResConstants.EventNameText, "Javelin", "MedLargeFontStyle");
        }




        if (playerManager.PlayerState == PlayerStateEnum.Waiting)
        {
            // A currentPB of 0 means there is no personal best, so no label is drawn. For example,
            // 64.5 is formatted as "PB:64.50" followed by pbSuffix.
            if (currentPB != 0)
            {
                GUI.Label(pbRectangle, string.Format("PB:{0:0.00}{1}", currentPB, pbSuffix), "MedLargeFontStyleLeft");
            }
        }
    }

    protected override void MyUpdate()
    {
        if (gameManager.CurrentGameState == GameState.InGame)
        {
            if (playerManager.PlayerState == PlayerStateEnum.Waiting)
            {
            }
            else if (playerManager.PlayerState == PlayerStateEnum.RunUp)
            {

                // Once the path timer passes the running point, the swipe-to-run page is shown.
                if (playerManager.PlayerPathTimer > JavelinConstants.PointWherePlayerStartsRunningOnRunup && CurrentInstructionPage != InstructionsPage.SwipeToRun)
                    ResetInstructions(InstructionsPage.SwipeToRun);
                // Within the window from MinimumPointThatThrowIsValidOnRunup to 1.0, the throw
                // page is requested. When both checks hold in one frame, this call runs second, so
                // the throw page is what remains afterward. Above 1.0, only the first check can
                // fire.
                if (playerManager.PlayerPathTimer >= JavelinConstants.MinimumPointThatThrowIsValidOnRunup && playerManager.PlayerPathTimer <= 1.0f && CurrentInstructionPage != InstructionsPage.SwipeToThrow)
                    ResetInstructions(InstructionsPage.SwipeToThrow);
            }
        }
    }

    protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
    {

        // The group is placed by offset, so every rect drawn before EndGroup is relative to this
        // panel.
        GUI.BeginGroup(ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");
        if (player == CurrentPlayerEnum.PlayerOne)
        {
            GUI.Label(ResConstants.SummaryPlayerOneText, "Player 1", "LargeFontStyle");

            // Score totals are shown only on the event summary and not on the pause screen.
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {
                GUI.Label(ResConstants.SummaryPlayerOneTotal, "Total Score: " + scoreManager.PlayerOneScoreTotal, "MedFontStyle");
            }
        }
        else
        {

            GUI.Label(ResConstants.SummaryPlayerTwoText, "Player 2", "LargeFontStyle");
            if (gameManager.CurrentGameState == GameState.EventSummary)
            {

                GUI.Label(ResConstants.SummaryPlayerTwoTotal, "Total Score: " + scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
            }
        }




        // i runs over 1, 2 and 3, which are the attempt numbers used as dictionary keys. The outer
        // light is drawn for every slot, but the coloured light and the text are drawn only for
        // attempts already recorded.
        for (int i = 1; i < 4; i++)
        {
            GUI.DrawTexture(ResConstants.GetJumpouterLights(i), jump_light_outer_off);


            //draw the lights M1-M3


            if (scoreManager.AttemptsDictionaryMulti[player].ContainsKey(i))
            {

                ValueSuccessAttempt attempt = scoreManager.AttemptsDictionaryMulti[player][i];
                if (attempt.Success)
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(i), jumpLightGreen);
                else
                    GUI.DrawTexture(ResConstants.GetRedGreenLights(i), jumpLightRed);

                string valueString;
                // A value of exactly 0.0 is shown as a foul whatever Success says. Otherwise
                // attempt 2 with 52.3 reads "Throw 2 - 52.30m".
                if (attempt.Value == 0.0f)
                {
                    valueString = "Throw " + i + " - Foul";
                }
                else
                {
                    valueString = "Throw " + i + " - " + attempt.Value.ToString("0.00") + "m";
                }



                GUI.Label(ResConstants.GetStringLights(i), valueString, "MedFontStyle");
            }
            else
            {
            }


        }
        // Closes the group opened at the start of this method. The two calls must stay paired.
        GUI.EndGroup();
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        // NewGame, LoadGame, PreGame, Countdown and PostGame show touch-to-continue, and
        // EventSummary hides both overlays. Any other state leaves the current page as it is.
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

    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        // Waiting shows swipe-to-start, while RunUp and the three throw states clear the overlay.
        // During the run-up, MyUpdate then raises the run and throw pages from the path timer.
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                ResetInstructions(InstructionsPage.SwipeToStart);

                break;
            case PlayerStateEnum.IdelToReady:
                break;
            case PlayerStateEnum.ReadyLoop:
                break;
            case PlayerStateEnum.RunUp:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.ThrowNormal:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.ThrowLate:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.ThrowEarly:
                ResetInstructions(InstructionsPage.None);
                break;
            case PlayerStateEnum.WaitingToLand:
                break;
            case PlayerStateEnum.AfterLand:
                break;
            case PlayerStateEnum.ThrowSuccess:
                break;
            case PlayerStateEnum.ThrowFailure:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Reapplies the stored page so the overlays follow the current tutorial option and network
    /// mode.
    /// </summary>
    protected override void ResetInstructions()
    {
        ResetInstructions(CurrentInstructionPage);
    }

    private void ResetInstructions(InstructionsPage page)
    {
        // A wifi client hides both overlays and returns before storing the page.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client)

        {
            picturesGuiTexture.enabled = false;
            tutorialsGuiTexture.enabled = false;
            return;
        }

        CurrentInstructionPage = page;
        // With tutorials off, only touch-to-continue is shown. The requested page is still stored
        // above, so a later ResetInstructions() shows it if tutorials are on by then.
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
            case InstructionsPage.SwipeToThrow:

                picturesGuiTexture.enabled = true;
                picturesGuiTexture.texture = PicturesSwipetoThrow;
                // The picture is placed at a fixed (400, 100) and sized to its own texture instead
                // of using a ResConstants rect.
                picturesGuiTexture.pixelInset = new Rect(400, 100, picturesGuiTexture.texture.width, picturesGuiTexture.texture.height);
                tutorialsGuiTexture.enabled = true;
                tutorialsGuiTexture.texture = TutorialSwipeToThow;
                // The text is centred horizontally, and positioned vertically, by ResConstants
                // helpers that take the texture's own width and height.
                tutorialsGuiTexture.pixelInset = new Rect(ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width), ResConstants.GetTextPosY(tutorialsGuiTexture.texture.height), tutorialsGuiTexture.texture.width, tutorialsGuiTexture.texture.height);
                break;
            default:
                break;
        }
    }


}
