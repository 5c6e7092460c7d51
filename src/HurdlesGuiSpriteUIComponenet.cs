/*
 * Builds the hurdles sprite overlay in Start and shows or hides its parts in response to
 * player-state, game-state and pause events. Awake subscribes to both state events after
 * base.Awake. Start creates the background bar, the progress bar, the distance panel and two horn
 * sprites, all hidden. Player-state changes reveal the horn, the go sign and the distance panel,
 * and a coroutine hides the go sign again after two seconds. Game-state changes swap the progress
 * bar with the distance panel and slide the top bar and pause controls, while MyUpdate fills the
 * progress bar from the stat manager's score during InGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HurdlesEvent;
using Common.InGame;
using Common.InGameInterfaces;

/// <summary>
/// Sprite overlay for the hurdles race: start horn, go sign, distance panel and progress bar. Each
/// ShouldBeShown flag records the intended visibility, so unpausing can restore it after pause
/// hides everything.
/// </summary>
public class HurdlesGuiSpriteUIComponenet : GuiSpriteUiManagerBaseSingle
{
    private IHurdlesPlayerManager playerManager;
    private IHurdlesInputManager inputManager;
    /// <summary>
    /// Singleton whose ScoreTotal is read every frame while in InGame.
    /// </summary>
    private HurdlesPlayerStatManager statManager;

    private GUISprite distanceDisplay;
    /// <summary>
    /// Each ShouldBeShown flag is written alongside its sprite's hidden field in the event
    /// handlers. Only OnPausedStateChanged reads the flags back.
    /// </summary>
    private bool distanceDisplayShouldBeShown = false;

    private GUISprite startHornGo;
    private bool startHornGoShouldBeShown = false;

    private GUISprite startHorn;
    private bool startHornShouldBeShown = false;

    private GUIProgressBar progressBar;
    /// <summary>
    /// Background sprite given to the GUIProgressBar. It shares progressBarShouldBeShown with the
    /// progress bar.
    /// </summary>
    private GUISprite bar;
    private bool progressBarShouldBeShown = false;

    /// <summary>
    /// Reciprocal of 0.7, so a score 0.7 above the minimum maps to a value of 1. For example, 0.35
    /// above the minimum gives 0.35 * (1 / 0.7) = 0.5.
    /// </summary>
    private float OneOverScores = 1 / 0.7f;

    protected override void Awake()
    {
        // gameManager is not assigned in this class, so it has to be available after base.Awake
        // for the subscription below.
        base.Awake();

        // get dependencies
        playerManager = SingletonManager.GetPlayerManager();
        statManager = HurdlesPlayerStatManager.Instance;

        // setup event handlers
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(playerManager_PlayerStateChanged);
    }

    protected override void Start()
    {
        // The UVRects take the atlas size from textureSize. The bar and progress bar sit at
        // Screen.height - 120, so their vertical place depends on the screen, while the other
        // sprites use fixed coordinates.
        Vector2 size = GUISpriteUI.instance.textureSize;

        bar = GUISpriteUI.instance.addSprite(new Rect(30f, Screen.height - 120, 270, 70), new UVRect(22, 29, 270, 70, size), 1);
        bar.hidden = true;

        // The progress bar covers the same rect as bar and takes bar as an argument.
        // resizeTextureOnChange makes value changes resize its texture.
        progressBar = new GUIProgressBar(new Rect(30f, Screen.height - 120, 270f, 70f), 3, new UVRect(22, 120, 270, 70, size), bar);
        progressBar.value = 0f;
        progressBar.resizeTextureOnChange = true;
        GUISpriteUI.instance.addSprite(progressBar);
        progressBar.hidden = true;

        distanceDisplay = GUISpriteUI.instance.addSprite(new Rect(824, 40, 200, 66), new UVRect(836, 549, 152, 66, size), 1);
        distanceDisplay.hidden = true;

        startHorn = GUISpriteUI.instance.addSprite(new Rect(10f, 250, 267, 246), new UVRect(35, 760, 267, 246, size), 1);
        startHorn.hidden = true;

        startHornGo = GUISpriteUI.instance.addSprite(new Rect(10f, 250, 267, 246), new UVRect(347, 760, 267, 246, size), 1);
        startHornGo.hidden = true;

        progressBar.hidden = true;

        // base.Start runs only after every sprite exists. MyUpdate and OnGameStateChanged both
        // return early until GuiIsSetUp is true.
        base.Start();
    }

    /// <summary>
    /// ReadyToSet shows the horn. WaitingToStart shows the go sign and the distance panel, and
    /// StartingToRun hides the horn and starts the timed go sign.
    /// </summary>
    private void playerManager_PlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:

                break;
            case PlayerStateEnum.ReadyToSet:
                startHorn.hidden = false;
                startHornShouldBeShown = true;
                break;
            case PlayerStateEnum.WaitingToStart:
                startHornGo.hidden = false;
                startHornGoShouldBeShown = true;

                distanceDisplay.hidden = false;
                distanceDisplayShouldBeShown = true;
                break;
            case PlayerStateEnum.StartingToRun:
                StartCoroutine(ShowGoSignForAWhile());
                startHorn.hidden = true;
                startHornShouldBeShown = false;
                distanceDisplay.hidden = false;
                distanceDisplayShouldBeShown = true;
                break;
            case PlayerStateEnum.Running:

                break;
            case PlayerStateEnum.CrossLine:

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

    private IEnumerator ShowGoSignForAWhile()
    {
        startHornGo.hidden = false;
        startHornGoShouldBeShown = true;
		// WaitForSeconds counts scaled game time. If the go sign is started again within the two
		// seconds, the earlier coroutine hides it early.
		yield return new WaitForSeconds(2.0f);
		startHornGo.hidden = true;
        startHornGoShouldBeShown = false;
    }
	
	protected override void MyUpdate()
	{
		if(!GuiIsSetUp)
            return;
		
		if(gameManager.CurrentGameState == GameState.InGame)
		{
			// Worked example: a ScoreTotal 0.35 above MinimumScoreForPlayer sets the value to 0.5.
			// The value is not clamped here.
			progressBar.value = (statManager.ScoreTotal - HurdlesConstants.MinimumScoreForPlayer) * OneOverScores;
		}
	}

    /// <summary>
    /// Pausing hides every sprite but leaves the flags alone. Unpausing restores each sprite from
    /// its flag, and bar follows progressBarShouldBeShown just as the progress bar does.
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

    protected void OnGameStateChanged(GameState gameState)
    {
        if (!GuiIsSetUp)
            return;


        if (gameState == GameState.InGame)
        {
            // Entering InGame swaps the distance panel for the progress bar, turns on the
            // endurance bars and slides the top bar out.
            progressBar.value = 0.01f;
            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;
            bar.hidden = false;
            progressBar.hidden = false;
            progressBarShouldBeShown = true;
			ToggleEnduranceBars(true);
			SlideTopBarOut();
        }
        else if (gameState == GameState.Selection)
        {
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;
            SlideTopBarIn();
            SlidePauseIn();            
        }
        else if (gameState == GameState.PostGame)
        {
            SlideTopBarIn();
            SlidePauseIn();
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;
            ToggleEnduranceBars(false);
            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;
        }
        else if (gameState == GameState.EventSummary)
        {
            // EventSummary hides bar and the progress bar but leaves progressBarShouldBeShown as
            // the previous state left it, so an unpause here restores them from that flag.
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
