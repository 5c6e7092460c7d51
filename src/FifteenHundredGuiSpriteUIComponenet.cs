/*
 * Drives the on-screen sprites for the fifteen-hundred event: a score progress bar drawn over a
 * backing bar, a distance display, and two start-horn images. Start creates every sprite hidden
 * from one shared texture atlas. Player-state and game-state events then show or hide them, and
 * MyUpdate fills the bar from the stat manager's score while the game is in progress. Each sprite
 * has a "should be shown" flag kept next to its hidden state, and the bar and progress bar share
 * one flag. Pausing hides everything, and unpausing restores visibility from those flags.
 */
using UnityEngine;
using System.Collections;
using Common.InGame;

public class FifteenHundredGuiSpriteUIComponenet : GuiSpriteUiManagerBaseSingle
{
    #region Managers
    protected FifteenHundredEvent.IFifteenHundredPlayerManager playerManager;
    protected FifteenHundredEvent.IFifteenHundredInputManager inputManager;
    /// <summary>
    /// Source of ScoreTotal, which MyUpdate maps onto the progress bar each frame.
    /// </summary>
    FifteenHundredPlayerStatManager statManager;
    #endregion


    #region GuiSprite

    private GUISprite startHornGo;
    /// <summary>
    /// Each ShouldBeShown flag records whether its sprite is meant to be visible apart from
    /// pausing, so that OnPausedStateChanged can put back exactly what was showing.
    /// </summary>
    bool startHornGoShouldBeShown = false;
    private GUISprite startHorn;
    bool startHornShouldBeShown = false;
    private GUISprite distanceDisplay;
    bool distanceDisplayShouldBeShown = false;
    private GUIProgressBar progressBar;
    private GUISprite bar;
    bool progressBarShouldBeShown = false;

    /// <summary>
    /// Reciprocal of the player's score range, worked out once so MyUpdate can normalise the score
    /// with a multiply instead of a divide.
    /// </summary>
    private float OneOverScores = 1 / (FifteenHundredEvent.FifteenHundredConstants.MaximumScoreForPlayer - FifteenHundredEvent.FifteenHundredConstants.MinimumScoreForPlayer);

    #endregion

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        playerManager = FifteenHundredEvent.SingletonManager.GetPlayerManager();

        statManager = FifteenHundredPlayerStatManager.Instance;

        // gameManager is inherited and is read right after base.Awake has run.
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);

        playerManager.PlayerStateChanged += new FifteenHundredEvent.PlayerStateChangedEventHandler(playerManager_PlayerStateChanged);
    }

    /// <summary>
    /// ReadyToSet shows the horn, and WaitingToStart shows the Go image and the distance display.
    /// StartingToRun hides the horn, keeps the distance display visible and runs the timed Go
    /// image. Every other state leaves the sprites as they are.
    /// </summary>
    void playerManager_PlayerStateChanged(FifteenHundredEvent.PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case FifteenHundredEvent.PlayerStateEnum.None:
                break;
            case FifteenHundredEvent.PlayerStateEnum.ReadyToSet:
                startHorn.hidden = false;
                startHornShouldBeShown = true;
                break;
            case FifteenHundredEvent.PlayerStateEnum.WaitingToStart:
                startHornGo.hidden = false;
                startHornGoShouldBeShown = true;
                distanceDisplay.hidden = false;
                distanceDisplayShouldBeShown = true;

                break;
            case FifteenHundredEvent.PlayerStateEnum.StartingToRun:
                // The coroutine shows the Go image and hides it again after two seconds. It runs
                // alongside this handler's own changes.
                StartCoroutine(ShowGoSignForAWhile());

                startHorn.hidden = true;
                startHornShouldBeShown = false;

                distanceDisplay.hidden = false;
                distanceDisplayShouldBeShown = true;
                break;
            case FifteenHundredEvent.PlayerStateEnum.Running:
                break;
            case FifteenHundredEvent.PlayerStateEnum.CrossLine:
                break;
            case FifteenHundredEvent.PlayerStateEnum.SlowDown:
                break;
            case FifteenHundredEvent.PlayerStateEnum.Win:
                break;
            case FifteenHundredEvent.PlayerStateEnum.Lose:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The ShouldBeShown flag is set along with the sprite, so a pause during the two seconds
    /// brings the Go image back on resume, and the flag is cleared when it hides.
    /// </summary>
    IEnumerator ShowGoSignForAWhile()
    {
        startHornGo.hidden = false;
        startHornGoShouldBeShown = true;

        yield return new WaitForSeconds(2);

        startHornGo.hidden = true;
        startHornGoShouldBeShown = false;
    }

    protected override void Start()
    {
        // Pixel size of the shared atlas; each UVRect takes it so the atlas pixel rectangles below
        // can be turned into texture coordinates.
        Vector2 ts = ((GUISpriteManager)GUISpriteUI.instance).textureSize;

        // The Progress Bar
        bar = ((GUISpriteManager)GUISpriteUI.instance).addSprite(new Rect(30, Screen.height - 120, 270, 70), new UVRect(22, 29, 270, 70, ts), 1);
        bar.hidden = true;
        // The progress bar covers the same screen rectangle as bar, is given bar as a parameter,
        // and takes its image from a lower row of the atlas (y 120 instead of 29). Its rectangle
        // is offset from Screen.height, which pins it near the bottom-left corner.
        progressBar = new GUIProgressBar(new Rect(30, Screen.height - 120, 270, 70), 3, new UVRect(22, 120, 270, 70, ts), bar);
        progressBar.value = 0;
        progressBar.resizeTextureOnChange = true;
        ((GUISpriteManager)GUISpriteUI.instance).addSprite(progressBar);
        progressBar.hidden = true;

        // Top right corner
        distanceDisplay = ((GUISpriteManager)GUISpriteUI.instance).addSprite(new Rect(824, 40, 200, 66), new UVRect(836, 549, 152, 66, ts), 1);
        distanceDisplay.hidden = true;


        // Start Horn
        startHorn = ((GUISpriteManager)GUISpriteUI.instance).addSprite(new Rect(10, 250, 267, 246), new UVRect(35, 760, 267, 246, ts), 1);
        startHorn.hidden = true;

        startHornGo = ((GUISpriteManager)GUISpriteUI.instance).addSprite(new Rect(10, 250, 267, 246), new UVRect(347, 760, 267, 246, ts), 1);
        startHornGo.hidden = true;

        progressBar.hidden = true;

        base.Start();
    }

    /// <summary>
    /// On pause every sprite is hidden. On resume each is shown again only if its flag is set, with
    /// bar and progressBar both following progressBarShouldBeShown.
    /// </summary>
    protected override void OnPausedStateChanged(bool paused)
    {
        if (paused)
        {
            progressBar.hidden = true;
            bar.hidden = true;
            startHorn.hidden = true;
            startHornGo.hidden = true;
            distanceDisplay.hidden = true;
        }
        else
        {
            startHorn.hidden = !startHornShouldBeShown;
            startHornGo.hidden = !startHornGoShouldBeShown;
            distanceDisplay.hidden = !distanceDisplayShouldBeShown;

            progressBar.hidden = !progressBarShouldBeShown;
            bar.hidden = !progressBarShouldBeShown;
        }

        base.OnPausedStateChanged(paused);
    }

    protected override void MyUpdate()
    {
        // Until the base class reports the GUI is set up, the sprites may not exist yet, so
        // nothing is touched.
        if (!GuiIsSetUp)
            return;

        if (gameManager.CurrentGameState == GameState.InGame)
        {
            // Maps ScoreTotal linearly onto the bar: a score equal to MinimumScoreForPlayer gives
            // 0, one equal to MaximumScoreForPlayer gives 1, and the midpoint gives 0.5.
            progressBar.value = (statManager.ScoreTotal - FifteenHundredEvent.FifteenHundredConstants.MinimumScoreForPlayer) * OneOverScores;
        }
    }

    /// <summary>
    /// InGame shows the bar and hides the distance display. Selection hides the bar and slides the
    /// top bar and pause control in. PostGame hides the bar and the endurance bars. EventSummary
    /// hides the bar and distance display and slides both out. PentathlonSummary slides the top bar
    /// back in.
    /// </summary>
    protected void OnGameStateChanged(GameState gameState)
    {
        if (!GuiIsSetUp)
            return;

        #region Game is in progress

        if (gameState == GameState.InGame)
        {
            progressBar.value = 0.01f;

            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;
        
            bar.hidden = false; ;
            progressBar.hidden = false;
            progressBarShouldBeShown = true;

            ToggleEnduranceBars(true);
            SlideTopBarOut();
        }
        #endregion

        #region Back on the Stadium

        else if (gameState == GameState.Selection)
        {
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;

            SlideTopBarIn();
            SlidePauseIn();
        }
        #endregion

        else if (gameState == GameState.PostGame)
        {
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;

            ToggleEnduranceBars(false);
        }

        else if (gameState == GameState.EventSummary)
        {
            bar.hidden = true;
            progressBar.hidden = true;

            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;

            SlideTopBarOut();
            SlidePauseOut();
        }

        else if (gameState == GameState.PentathlonSummary)
        {
            SlideTopBarIn();
        }
    }
}
