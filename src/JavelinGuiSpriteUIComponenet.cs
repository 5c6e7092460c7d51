/*
 * Runs the javelin event's sprite HUD: a progress bar over a background bar, a distance display,
 * and the inherited PB display, score lights, top bar and pause controls. Start creates the
 * sprites hidden. The game-state and player-state handlers then show, hide and slide them, and
 * MyUpdate feeds the progress bar from the stat manager's score while InGame. The bar and the
 * distance display each keep a ShouldBeShown flag, so a pause hides them and a resume restores
 * only what was visible. MyUpdate and both handlers do nothing until the base reports GuiIsSetUp.
 */
using UnityEngine;
using Common.InGame;
using JavelinEvent;
using iPadCommon;


public class JavelinGuiSpriteUIComponenet : GuiSpriteUiManagerBaseMulti
{

    IJavelinPlayerManager playerManager;

    JavelinPlayerStatManager statManager;

    GUISprite distanceDisplay;
    bool distanceDisplayShouldBeShown;


    GUIProgressBar progressBar;
    GUISprite bar;

    bool progressBarShouldBeShown;


    /// <summary>
    /// This equals about 1.4286. Multiplying by it maps a score span of 0.7 above the minimum onto
    /// 0..1.
    /// </summary>
    float OneOverScores = 1 / 0.7f;

    protected override void Awake()
    {
        base.Awake();

        playerManager = JavelinEvent.SingletonManager.GetPlayerManager();


        statManager = JavelinPlayerStatManager.Instance;


        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);

        playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);



    }

    protected override void MyUpdate()
    {
        if (!GuiIsSetUp)
            return;

        if (gameManager.CurrentGameState == GameState.InGame)
        {
            // For example, a score 0.35 above MinimumScoreForPlayer gives 0.35 × 1.4286 = 0.5. No
            // clamping is done here.
            progressBar.value = ((statManager.ScoreTotal - JavelinConstants.MinimumScoreForPlayer) * OneOverScores);



        }
    }




    override protected void Start()
    {

        Vector2 textureSize = GUISpriteUI.instance.textureSize;


        // Uses the same screen rect as the progress bar created next, which receives bar as an
        // argument. The UVRect selects the atlas region.
        bar = GUISpriteUI.instance.addSprite(new Rect(30, Screen.height - 120, 270, 70), new UVRect(22, 29, 270, 70, textureSize), 1);
        bar.hidden = true;



        progressBar = new GUIProgressBar(new Rect(30, Screen.height - 120, 270, 70), 3, new UVRect(22, 120, 270, 70, textureSize), bar);
        progressBar.value = 0.0f;
        progressBar.resizeTextureOnChange = true;
        GUISpriteUI.instance.addSprite(progressBar);
        progressBar.hidden = true;


        distanceDisplay = GUISpriteUI.instance.addSprite(new Rect(824, 40, 200, 66), new UVRect(836, 549, 152, 66, textureSize), 1);
        distanceDisplay.hidden = true;



        progressBar.hidden = true;




        // Called after all three sprites exist.
        base.Start();
    }



    protected override void OnPausedStateChanged(bool paused)
    {


        // A pause hides the bar, its background and the distance display regardless of their
        // flags. A resume restores each one from its ShouldBeShown flag.
        if (paused)
        {
            progressBar.hidden = true;
            bar.hidden = true;
            distanceDisplay.hidden = true;
        }
        else
        {
            progressBar.hidden = !progressBarShouldBeShown;
            bar.hidden = !progressBarShouldBeShown;

            distanceDisplay.hidden = !distanceDisplayShouldBeShown;
        }

        base.OnPausedStateChanged(paused);
    }



    protected void OnGameStateChanged(GameState gameState)
    {
        if (!GuiIsSetUp)
            return;


        // On Selection, the distance display is hidden, the lights are refreshed and the top bar,
        // lights and pause control slide in.
        if (gameState == GameState.Selection)
        {
            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;
            RefreshScoreLights();

            SlideTopBarIn();
            SlideLightsIn();
            SlidePauseIn();
        }


        if (gameState == GameState.InGame)
        {
            // The bar starts at 0.01, and MyUpdate overwrites the value on every InGame frame.
            progressBar.value = .01f;
            bar.hidden = false;
            progressBar.hidden = false;
            progressBarShouldBeShown = true;
            ToggleEnduranceBars(true);
        }
        else if (gameState == GameState.PostGame)
        {
            RefreshScoreLights();
            bar.hidden = true;
            progressBar.hidden = true;
            progressBarShouldBeShown = false;
            ToggleEnduranceBars(false);

        }
        else if (gameState == GameState.EventSummary)
        {

            // On the event summary, every sprite this class owns is hidden and the shared panels
            // slide out.
            bar.hidden = true;
            progressBar.hidden = true;
            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;

            SlideLightsOut();
            SlideTopBarOut();
            SlidePauseOut();



        }
        else if (gameState == GameState.PentathlonSummary)
        {
            SlideTopBarIn();

        }


    }

    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        if (!GuiIsSetUp)
            return;

        // The PB display is shown only in Waiting and only when the saved PB for the current event
        // is nonzero. Every other state hides it.
        if (playerState == PlayerStateEnum.Waiting && SaveLoadManager.LoadPBForEvent(GameModeSingleton.Instance.CurrentEvent) != 0)
        {
            pbDisplay.hidden = false;
            pbDisplayShouldBeShown = true;
        }
        else
        {
            pbDisplay.hidden = true;
            pbDisplayShouldBeShown = false;
        }


        if (playerState == PlayerStateEnum.AfterLand)
        {
            distanceDisplay.hidden = false;
            distanceDisplayShouldBeShown = true;
            RefreshScoreLights();

            SlideTopBarIn();
            SlideLightsIn();

        }


        // A throw result shows the distance and brings the bar and lights in, as AfterLand does
        // above. RunUp slides them out.
        if (playerState == PlayerStateEnum.ThrowEarly || playerState == PlayerStateEnum.ThrowLate || playerState == PlayerStateEnum.ThrowSuccess ||
            playerState == PlayerStateEnum.ThrowFailure)
        {
            distanceDisplay.hidden = false;
            distanceDisplayShouldBeShown = true;
            RefreshScoreLights();

			SlideTopBarIn();
			SlideLightsIn();

        }
        else if (playerState == PlayerStateEnum.RunUp)
        {
			SlideTopBarOut();
			SlideLightsOut();
        }



    }

}
