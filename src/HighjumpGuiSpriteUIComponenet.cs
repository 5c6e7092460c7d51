/*
 * Runs the high jump event's sprite HUD: a score progress bar, a bar-height display, and up, down
 * and OK buttons for choosing the bar height. Start builds every sprite hidden, and the update and
 * event handlers do nothing until GuiIsSetUp is true. Game-state and player-state events show or
 * hide the sprites and slide the top bar and lights in or out. The ShouldBeShown flags hold the
 * intended visibility, so pausing can hide everything and unpausing can restore it. Button presses
 * go to the height selection manager, except on a Wi-Fi multiplayer client.
 */
using Common.InGame;
using HighjumpEvent;
using UnityEngine;

public class HighjumpGuiSpriteUIComponenet : GuiSpriteUiManagerBaseMulti
{
    private IHighjumpPlayerManager playerManager;
    private HighjumpPlayerStatManager statManager;

    private HighjumpHeightSelectionMananger heightSelectionManager;

    private GUIProgressBar progressBar;
    private GUISprite bar;
    /// <summary>
    /// Visibility to restore after a pause; the hidden flag alone cannot keep it, because pausing
    /// overwrites it.
    /// </summary>
    private bool progressBarShouldBeShown;

    private GUISprite heightDisplay;
    private bool heightDisplayShouldBeShown;

    private GUISpriteButton upButton;
    private GUISpriteButton downButton;
    private GUISpriteButton okButton;

    /// <summary>
    /// Maps score above MinimumScoreForPlayer to a bar value: 1/0.7 is about 1.43, so 0.35 above
    /// the minimum gives 0.5 and 0.7 above gives 1.0.
    /// </summary>
    private float OneOverScores = 1.0f/0.7f;


    /// <summary>
    /// base.Awake runs first; gameManager, used for the subscription below, is not assigned in this
    /// class.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        playerManager = SingletonManager.GetPlayerManager();
        statManager = HighjumpPlayerStatManager.Instance;

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;

        heightSelectionManager = SingletonManager.GetHighjumpHeightSelectionMananger();
    }

    protected override void MyUpdate()
    {
        // don't run until the gui is setup
        if (!GuiIsSetUp)
            return;
        
        if(gameManager.CurrentGameState == GameState.InGame)
        {
            // Set progressbar's value
            // Higher is better, not lower
            progressBar.value = (statManager.ScoreTotal - HighjumpConstants.MinimumScoreForPlayer)*OneOverScores;

            // During a crash the top bar and lights slide in once PlayerPathTimer passes 0.15; the
            // BarShouldBeIn check skips the calls while the bar is already in.
            if (playerManager.PlayerState == PlayerStateEnum.Crashing && playerManager.PlayerPathTimer > .15f && !BarShouldBeIn)
            {
                SlideTopBarIn();
                SlideLightsIn();
            }
        }
    }

    protected override void Start()
    {
        Vector2 ts = GUISpriteUI.instance.textureSize;

        //distance progress bar
        bar = GUISpriteUI.instance.addSprite(new Rect(30, Screen.height - 120, 270, 70), new UVRect(22, 29, 270, 70, ts), 1);
        bar.hidden = true;
        // The progress bar uses the same rectangle as the bar sprite and takes it as a reference;
        // both start hidden until the InGame state shows them.
        progressBar = new GUIProgressBar(new Rect(30, Screen.height - 120, 270f, 70f), 3, new UVRect(22, 120, 270, 70, ts), bar);
        progressBar.value = 0;
        progressBar.resizeTextureOnChange = true;
        GUISpriteUI.instance.addSprite(progressBar);

        // start with the progress bar hidden
        progressBar.hidden = true;

        heightDisplay = GUISpriteUI.instance.addSprite(new Rect(824, 40, 200f, 66f), new UVRect(836, 549, 152, 66, ts), 1);
        heightDisplay.hidden = true;

        // Button x positions are measured from the right edge: on a 1024-pixel-wide screen the up
        // and down buttons start at x 893 and the OK button at 863.
        upButton = GUISpriteUI.instance.addSpriteButton( new Rect(Screen.width - 61 - 70, 200, 61f, 43f), 2, new UVRect(888, 665, 61, 43, ts));
        upButton.highlightedUVframe = new UVRect(888, 665, 61, 43, ts);
        upButton.action = onUpButtonPressed;
        upButton.hidden = true;

        downButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width - 61-70, 300, 61, 43), 2, new UVRect(887, 769, 61, 43, ts));
        downButton.highlightedUVframe = new UVRect(887, 769, 61, 43, ts);
        downButton.action = onDownButtonPressed;
        downButton.hidden = true;

        okButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width - 131 - 30, 550, 131, 131), 2, new UVRect(854, 864, 131, 131, ts));
        okButton.highlightedUVframe = new UVRect(854, 864, 131, 131, ts);
        okButton.action = onOkButtonPressed;
        okButton.hidden = true;

        base.Start();
    }

    /// <summary>
    /// Presses are ignored on a Wi-Fi multiplayer client. The up button passes true and the down
    /// button false to NewHeightInput, each with 1 as the second argument.
    /// </summary>
    public void onUpButtonPressed(GUISpriteButton sender)
    {
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
        {
            soundManager.PlayClickSound();
            heightSelectionManager.NewHeightInput(true, 1);
        }
    }

    public void onDownButtonPressed(GUISpriteButton sender)
    {
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
        {
            soundManager.PlayClickSound();
            heightSelectionManager.NewHeightInput(false, 1);
        }
    }

    public void onOkButtonPressed(GUISpriteButton sender)
    {
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
        {
            soundManager.PlayClickSound();
            heightSelectionManager.NewOKPress();
        }
    }

    /// <summary>
    /// Pausing hides the progress bar, its background and the height display; unpausing restores
    /// each from its ShouldBeShown flag. The selection buttons are not touched here.
    /// </summary>
    protected override void OnPausedStateChanged(bool paused)
    {
        if (paused)
        {
            progressBar.hidden = true;
            bar.hidden = true;
            heightDisplay.hidden = true;
        }
        else
        {
            progressBar.hidden = !progressBarShouldBeShown;
            bar.hidden = !progressBarShouldBeShown;
            heightDisplay.hidden = !heightDisplayShouldBeShown;
        }


        base.OnPausedStateChanged(paused);
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        // if in between games, don't bother about any quick actions/whatever simultaneous occurs with game stuff
        if(!GuiIsSetUp)
            return;

        if(gameState == GameState.InGame)
        {
            progressBar.value = 0.01f;
            bar.hidden = false;
            progressBar.hidden = false;
            progressBarShouldBeShown = true;
            ToggleEnduranceBars(true);

            heightDisplay.hidden = true;
            heightDisplayShouldBeShown = false;

            // in case the players start before the sliding finishes
            SlideTopBarOut();
            SlideLightsOut();
        }
        else if(gameState == GameState.Selection)
        {
            heightDisplay.hidden = false;
            heightDisplayShouldBeShown = true;
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;

            RefreshScoreLights();
            SlideTopBarIn();
            SlideLightsIn();
            SlidePauseIn();
        }
        else if(gameState == GameState.PostGame)
        {
            RefreshScoreLights();
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;
            ToggleEnduranceBars(false);
        }
        else if(gameState == GameState.EventSummary)
        {
            heightDisplay.hidden = true;
            heightDisplayShouldBeShown = false;

            SlideLightsOut();
            SlideTopBarOut();
            SlidePauseOut();
        }
        else if(gameState == GameState.PentathlonSummary)
        {
            SlideTopBarIn();
        }
        // This runs after every game state that gets past the guard, so the height buttons show
        // only in Selection and are hidden in all other states, unlisted ones included.
        ChangeHeightSelectionButtons(gameState == GameState.Selection);
    }

    private void ChangeHeightSelectionButtons(bool show)
    {
        // A Wi-Fi multiplayer client never gets the buttons, matching the press handlers that
        // ignore its input.
        if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer)
        {
            show = false;
        }
        okButton.hidden = !show;
        upButton.hidden = !show;
        downButton.hidden = !show;
    }

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        // if in between games, don't bother about any quick actions/whatever simultaneous occurs with game stuff
        if(!GuiIsSetUp)
            return;

        // Starting hides the height display. An early jump, failed landing or successful landing
        // shows it again, refreshes the lights and slides the bar and lights back in.
        if(playerState == PlayerStateEnum.Starting)
        {
            heightDisplay.hidden = true;
            heightDisplayShouldBeShown = false;
        }

        if(playerState == PlayerStateEnum.EarlyJump || playerState == PlayerStateEnum.LandFailure || playerState == PlayerStateEnum.LandSuccess)
        {
            // allow the user to see that height again
            heightDisplay.hidden = false;
            heightDisplayShouldBeShown = true;
            RefreshScoreLights();
            SlideTopBarIn();
            SlideLightsIn();
        }

        // Finished only refreshes the lights and leaves the display and bars as they are.
        if(playerState == PlayerStateEnum.Finished)
        {
            RefreshScoreLights();
        }
    }
}
