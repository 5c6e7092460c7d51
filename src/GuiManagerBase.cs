using System;
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;

/// <summary>
/// Abstract IMGUI base for the per-event GUI. Subclasses supply the instructions reset, the
/// event-specific drawing and the per-player summary, and this base draws the shared pause, summary
/// and loading screens.
/// </summary>
public abstract class GuiManagerBase : ManagerBase
{
    protected const string Player1 = "PLAYER 1";
    protected const string Player2 = "PLAYER 2";

    /// <summary>
    /// Full 1024x768 layout rectangle that the loading screen background is drawn into.
    /// </summary>
    private readonly Rect sizeofNewBackground = new Rect(0, 0, 1024f, 768f);

    private ISoundManager soundManager;

    private Texture2D newBackgroundScreen;

    private Texture2D loadingScreen;

    private Texture2D pausedBackgroundScreen;

    private Texture2D pentathlongSummaryBackground;

    protected GUITexture picturesGuiTexture;

    protected GUITexture tutorialsGuiTexture;

    protected IGameManager gameManager;

    public GUISkin myGuiSkin;

    protected float currentPB;

    protected string pbSuffix = string.Empty;

    /// <summary>
    /// Button rectangles in 1024x768 layout units. The "Low" pair sits 24 units lower, and only the
    /// pentathlon summary uses it.
    /// </summary>
    protected Rect ButtonRectLeft = new Rect(21.3f, 576, 426f, 168f);
    protected Rect ButtonRectRight = new Rect(576.7f, 576, 426f, 168f);

    protected Rect ButtonRectLeftLow= new Rect(21.3f, 600, 426f, 168f);
    protected Rect ButtonRectRightLow = new Rect(576.7f, 600, 426f, 168f);

    protected Rect pbRectangle = new Rect(0, 95, 50, 15);


    private string summaryStringEvents = string.Empty;

    private string summaryStringPlayerOne = string.Empty;

    private string summaryStringPlayerTwo = string.Empty;

    protected void Awake()
    {
        soundManager = CommonSingletonManager.GetCommonSoundManager();
        pausedBackgroundScreen =
            Resources.Load("iPad Resources/BackgroundScreens/pause_main_bg") as Texture2D;
        pentathlongSummaryBackground =
            Resources.Load("iPad Resources/BackgroundScreens/iPad_game_results") as Texture2D;
        picturesGuiTexture = GameObject.Find("Pictures").GetComponent(typeof(GUITexture)) as GUITexture;
        tutorialsGuiTexture = GameObject.Find("Tutorial").GetComponent(typeof(GUITexture)) as GUITexture;

        newBackgroundScreen =
            Resources.Load("iPad Resources/BackgroundScreens/iPad_02_background") as Texture2D;
        loadingScreen =
            Resources.Load("iPad Resources/BackgroundScreens/iPad_06_loading_bg_image") as Texture2D;

        PausedStateChanged += OnPausedStateChanged;
        // gameManager is never set inside this class, so a subclass has to assign it before this
        // Awake runs, or this line will throw.
        gameManager.GameStateChanged += gameManager_GameStateChanged;
    }

    private void gameManager_GameStateChanged(GameState gameState)
    {
        if (gameState == GameState.PentathlonSummary)
        {
            GetPentathlonSummaryStrings();

            // Both ready flags are cleared on entering the summary, so the handshake for the next
            // step starts fresh and an earlier "ready" cannot move both players on.
            gameManager.NetworkHimReadyToContinue = false;
            gameManager.NetworkMeReadyToContinue = false;
        }

        else if(gameState == GameState.NewGame)
        {
            // Cleared again for a new game so no ready state from the previous game carries over
            // into the first handshake.
            gameManager.NetworkHimReadyToContinue = false;
            gameManager.NetworkMeReadyToContinue = false;
            
        }
        else if (gameState == GameState.Selection)
        {
            // The personal best is read once per Selection and cached, so OnGUI does not load it
            // on every frame; it stays stale if the event changes without a new Selection state.
            currentPB = SaveLoadManager.LoadPBForEvent
                (GameModeSingleton.Instance.CurrentEvent);
            pbSuffix = GetScoreSuffix(GameModeSingleton.Instance.CurrentEvent);
        }
    }


    /// <summary>
    /// Unpausing does not re-enable the two textures directly; ResetInstructions in the subclass
    /// decides what to show again.
    /// </summary>
    protected virtual void OnPausedStateChanged(bool paused)
    {
        if (paused)
        {
            picturesGuiTexture.enabled = false;
            tutorialsGuiTexture.enabled = false;
        }
        else
        {
          
                    ResetInstructions();
        }
    }
    /// <summary>
    /// OnGui is called when Unity GUI code is run
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = myGuiSkin;

        // Only one screen is drawn per frame, and Paused takes precedence over every game state.
        // Any other state falls through to the subclass drawing.
        if (Paused)
        {
            BuildPausedScreen();
        }
        else if (gameManager.CurrentGameState == GameState.EventSummary)
        {
            BuildEventSummaryScreen();
        }
        else if (gameManager.CurrentGameState == GameState.PentathlonSummary)
        {
            BuildPentathlonSummaryScreen();
        }
        else if(gameManager.CurrentGameState == GameState.LoadingEvent)
        {
            LoadingEventScreem();
        }
        else
        {
            EventSpecificOnGui();
        }

        // If we are in either countdown or selection mode, we want to show the personal best
        if (gameManager.CurrentGameState == GameState.Countdown ||
            gameManager.CurrentGameState == GameState.Selection)
        {

           
            // A PB of zero means no stored best, so nothing is drawn. Javelin is left out here,
            // and the sprite manager skips it the same way.
            if (currentPB != 0 && GameModeSingleton.Instance.CurrentEvent != EventEnum.Javelin)
            {
                // Drawn after the state screens so it sits on top of them. For example, 12.3456
                // with suffix "s" shows as "PB:12.35s".
                GUI.Label(pbRectangle, string.Format("PB:{0:0.00}{1}", 
                    currentPB, pbSuffix), "MedLargeFontStyleLeft");
            }


        }
    }

    /// <summary>
    /// Unit shown after a score: metres for distance and height events, seconds for timed events,
    /// and an empty string for any other event.
    /// </summary>
    public static string GetScoreSuffix(EventEnum theEvent)
    {
        switch (theEvent)
        {
            case EventEnum.Highjump:
            case EventEnum.Discus:
            case EventEnum.Longjump:
            case EventEnum.Javelin:
            case EventEnum.Shotput:
            case EventEnum.Polevault:
                return "m";

            case EventEnum.HundredMetres:
            case EventEnum.FifteenHundred:
            case EventEnum.FourHundredMetres:
            case EventEnum.Hurdles:
                return "s";

            default:
                return "";
        }
    }

    #region Pause

    /// <summary>
    /// Builds the paused screen.
    /// </summary>
    protected void BuildPausedScreen()
    {
        // If we are just doing single player, draw his score
        if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
        {
            // The x offset centres a single summary; the two-player offsets of 106.5 and 534.63
            // put the summaries side by side.
            BuildPlayerSummary(CurrentPlayerEnum.PlayerOne, 319.9f);
        }
        else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
            GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            BuildPlayerSummary(CurrentPlayerEnum.PlayerOne, 106.5f);
            BuildPlayerSummary(CurrentPlayerEnum.PlayerTwo, 534.63f);
        }

        // The Quit button is anchored to the real screen height instead of the fixed 768 layout,
        // 10 units above the bottom edge.
        if (GUI.Button(new Rect(10f, Screen.height - 10 - 168f, 426f, 168f), "Quit Game", "ScrollButtonStyle"))
        {
            soundManager.PlayClickSound();
            gameManager.ReturnToMainMenu();
        }
    }

    #endregion

    #region Event Summary

   
    protected abstract void ResetInstructions();

    protected abstract void EventSpecificOnGui();

    protected abstract void BuildPlayerSummary(CurrentPlayerEnum player, float offset);

    /// <summary>
    /// Builds the event summary screen.
    /// </summary>
    protected void BuildEventSummaryScreen()
    {
        // This repeats the check OnGUI already makes, so calling this from any other state draws
        // nothing.
        if (gameManager.CurrentGameState == GameState.EventSummary)
        {
            // If only one player is playing draw one Player Summary
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
            {
                BuildPlayerSummary(CurrentPlayerEnum.PlayerOne, 319.5f);
            }
            // If two players are playing draw 2 Player Summaries
            else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
                GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                BuildPlayerSummary(CurrentPlayerEnum.PlayerOne, 106.5f);
                BuildPlayerSummary(CurrentPlayerEnum.PlayerTwo, 534.63f);
            }

            if (GUI.Button(ButtonRectLeft, "Exit", "ScrollButtonStyle"))
            {
                soundManager.PlayClickSound();
                gameManager.ReturnToMainMenu();
            }

            if (GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent)
            {
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                {
                    // If we're in network mode, just trigger state change
                    // if both parties are ready to continue
                    string continueString = string.Empty;

                    if (gameManager.NetworkMeReadyToContinue)
                    {
                        continueString = "Waiting";
                    }
                    else
                    {
                        continueString = "Play Again";
                    }

                    // The wifi handshake works like this: the first player to click sets their own
                    // flag and tells the peer; the second click sees the peer ready, confirms, and
                    // only the server changes state, so the two devices change state once, through
                    // the server.
                    if (GUI.Button(ButtonRectRight, continueString, "ScrollButtonStyle"))
                    {
                        soundManager.PlayClickSound();

                        // If the other player is ready to continue, send a message to
                        // confirm we are ready, then trigger the state transition
                        if (gameManager.NetworkHimReadyToContinue)
                        {
                            gameManager.SendPlayerReadyToContinueMessage();

                            // A client that clicks second only sends its confirmation and waits
                            // for the server to make the transition.
                            if (gameManager.IsServer)
                            {
                                gameManager.TransitionGameState();
                            }
                        }
                            // If the other player isn't ready to continue, signify self ready to continue
                            // and await the other player
                        else
                        {
                            gameManager.NetworkMeReadyToContinue = true;
                            gameManager.SendPlayerReadyToContinueMessage();
                        } // End check to see if other player is ready to play again

                    } // End check for ContinueClicked, when Continue is Labelled 'Ready To Continue'
                } // End check to see if in Network Mode for SingleEvent
                else if (GUI.Button(ButtonRectRight, "Play Again", "ScrollButtonStyle"))
                {
                    soundManager.PlayClickSound();
                    gameManager.TransitionGameState();
                }
            }
            else if(GameModeSingleton.Instance.CurrentGameMode == GameMode.Pentathlon)
            {
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                {
                    // If we're in network mode, just trigger state change
                    // if both parties are ready to continue
                    string continueString = string.Empty;

                    if (gameManager.NetworkMeReadyToContinue)
                    {
                        continueString = "Waiting";
                    }
                    else
                    {
                        continueString = "Continue";
                    }

                    // This is the same two-step ready handshake as in single-event mode, with only
                    // the button label changed.
                    if (GUI.Button(ButtonRectRight, continueString, "ScrollButtonStyle"))
                    {
                        soundManager.PlayClickSound();

                        // If the other player is ready to continue, send a message to
                        // confirm we are ready, then trigger the state transition
                        if (gameManager.NetworkHimReadyToContinue)
                        {
                            gameManager.SendPlayerReadyToContinueMessage();

                            if (gameManager.IsServer)
                            {
                                gameManager.TransitionGameState();
                            }
                        }
                            // If the other player isn't ready to continue, signify self ready to continue
                            // and await the other player
                        else
                        {
                            gameManager.NetworkMeReadyToContinue = true;
                            gameManager.SendPlayerReadyToContinueMessage();
                        } // End check to see if other player is ready to play again

                    } // End check for ContinueClicked, when Continue is Labelled 'Ready To Continue'
                } // End check to see if in Network Mode for Pentathlon
                else if (GUI.Button(ButtonRectRight, "Continue", "ScrollButtonStyle"))
                {
                    soundManager.PlayClickSound();
                    gameManager.TransitionGameState();
                }

            }
        }
    }

   
  

    #endregion

    #region Pentathlon Summary

    /// <summary>
    /// Drawn while an event scene is loading, with a fixed background, a title and an image.
    /// </summary>
    private void LoadingEventScreem()
    {
        GUI.DrawTexture(sizeofNewBackground, newBackgroundScreen);
        GUI.Label(new Rect(319.5f, 24, 426, 240f), "Loading", "LargeFontStyle");
        GUI.DrawTexture(new Rect(213f, 240f, 598.53f, 432f), loadingScreen);
    }

    /// <summary>
    /// Builds the pentathlon summary screen.
    /// </summary>
    private void BuildPentathlonSummaryScreen()
    {
        GUI.DrawTexture(new Rect(42.6f, 86.4f, 938.8f, 516f), pentathlongSummaryBackground);

        GUI.Label(new Rect(482.18f, -5, 42.6f, 72), "Game Results", "MedLargeFontStyle");

        // The labels are 840 units tall so that a multi-line summary string listing every event is
        // not clipped.
        GUI.Label(new Rect(72.42f, 108f, 213f, 840f), summaryStringEvents, "MedFontRightAl");
     
        GUI.Label(new Rect(383.4f, 108f, 213f, 840f), summaryStringPlayerOne, "MedFontStyle");
       
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
               GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            GUI.Label(new Rect(660.3f, 108f, 213f, 840f), summaryStringPlayerTwo, "MedFontStyle");
        }

        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            // On the last event there is no Next Event button, and only Main Menu is left.
            if (!GameModeSingleton.Instance.IsLastEvent)
            {
                // If we're in network mode, just trigger state change
                // if both parties are ready to continue
                string continueString = string.Empty;

                if (gameManager.NetworkMeReadyToContinue)
                {
                    continueString = "Waiting";
                }
                else
                {
                    continueString = "Next Event";
                }

                if (GUI.Button(ButtonRectRightLow, continueString, "ScrollButtonStyle"))
                {
                    soundManager.PlayClickSound();

                    // If the other player is ready to continue, send a message to
                    // confirm we are ready, then trigger the state transition
                    if (gameManager.NetworkHimReadyToContinue)
                    {
                        gameManager.SendPlayerReadyToContinueMessage();

                        if (gameManager.IsServer)
                        {
                            gameManager.TransitionGameState();
                        }
                    }
                        // If the other player isn't ready to continue, signify self ready to continue
                        // and await the other player
                    else
                    {
                        gameManager.NetworkMeReadyToContinue = true;
                        gameManager.SendPlayerReadyToContinueMessage();
                    } // End check to see if other player is ready to play again

                } // End check for ContinueClicked, when Continue is Labelled 'Ready To Continue'
            }
        }
            // If we're not in wifi mode and it's not the last event, show next event
        else
        {
            if (!GameModeSingleton.Instance.IsLastEvent)
            {
                if (GUI.Button(ButtonRectRightLow, "Next Event", "ScrollButtonStyle"))
                {

                    // Unlike the other continue buttons, this one does not play a click sound.
                    gameManager.TransitionGameState();
                }
            }
        }


        if (GUI.Button(ButtonRectLeftLow, "Main Menu", "ScrollButtonStyle"))
        {
            soundManager.PlayClickSound();
            gameManager.ReturnToMainMenu();
        }
    }

    /// <summary>
    /// Gets the strings that will be displayed in the pentathlon summary.
    /// </summary>
    private void GetPentathlonSummaryStrings()
    {
        // Clear strings
        summaryStringEvents = string.Empty;
        summaryStringPlayerOne = string.Empty;
        summaryStringPlayerTwo = string.Empty;

        summaryStringEvents = ScoreStringFormatter.CreatePentathlonSummaryStringEvents();
        summaryStringPlayerOne = ScoreStringFormatter.CreatePentathlonSummaryStringPlayerOne();

        // Get player two string if needed
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
                GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            summaryStringPlayerTwo = ScoreStringFormatter.CreatePentathlonSummaryStringPlayerTwo();
        }
    }

    #endregion
}
