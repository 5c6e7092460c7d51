/*
 * Awake runs the base Awake, then fetches the player and score managers and subscribes to
 * game-state and player-state events. Start adds a hidden distance sprite and then calls the base
 * Start. Until GuiIsSetUp is true, both handlers return without acting. After that, they slide the
 * top bar, lights and pause button and refresh the score lights according to state.
 * distanceDisplayShouldBeShown records whether the distance panel belongs on screen, so unpausing
 * can restore it.
 */
using Common.InGame;
using ShotputEvent;
using UnityEngine;

/// <summary>
/// Sprite-based HUD for shot put: slides the top bar, lights and pause button and shows a distance
/// panel after each landing.
/// </summary>
public class ShotputGuiSpriteUIComponenet : GuiSpriteUiManagerBaseMulti
{
    private IShotputPlayerManager playerManager;

    private GUISprite distanceDisplay;
    /// <summary>
    /// True from AfterLand until Selection or EventSummary; it is read only when unpausing.
    /// </summary>
    private bool distanceDisplayShouldBeShown;

    protected override void Awake()
    {
        base.Awake();

        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();

        gameManager.GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
    }

    protected override void Start()
    {
        Vector2 size = GUISpriteUI.instance.textureSize;
        // Places a 200 by 66 screen rect at 824, 40 and samples a 152 by 66 atlas region at 836,
        // 549, measured against the atlas texture size.
        distanceDisplay = GUISpriteUI.instance.addSprite(new Rect(824f, 40f, 200f, 66f), new UVRect(836, 549, 152, 66, size), 1);
        distanceDisplay.hidden = true;

        base.Start();
    }

    protected override void OnPausedStateChanged(bool paused)
    {
        if (paused)
        {
            distanceDisplay.hidden = true;
        }
        else
        {
            // Pausing always hides the panel, and unpausing brings it back only if a landing has
            // set the flag since the last reset.
            distanceDisplay.hidden = !distanceDisplayShouldBeShown;
        }

        base.OnPausedStateChanged(paused);
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        if (!GuiIsSetUp)
        {
            return;
        }

        // Throwing starts with the bar and lights out of the way and the endurance bars on.
        if (gameState == GameState.InGame)
        {
            ToggleEnduranceBars(true);
            SlideTopBarOut();
            SlideLightsOut();
        }
        else if (gameState == GameState.Selection)
        {
            // Selection clears the panel and its flag before sliding the HUD back in, so a new
            // attempt starts with no stale distance.
            distanceDisplay.hidden = true;
            distanceDisplayShouldBeShown = false;

            RefreshScoreLights();
            SlideTopBarIn();
            SlideLightsIn();
            SlidePauseIn();
        }
        else if (gameState == GameState.PostGame)
        {
            RefreshScoreLights();
            ToggleEnduranceBars(false);
        }
        else if (gameState == GameState.EventSummary)
        {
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
        {
            return;
        }

        switch (playerState)
        {
            // The bar and lights slide out for the spin and slide back in at AfterLand.
            case PlayerStateEnum.Spinning:
                SlideLightsOut();
                SlideTopBarOut();
                break;
            case PlayerStateEnum.AfterLand:
                SlideTopBarIn();
                SlideLightsIn();
                // The distance panel first appears when the shot lands and stays until selection
                // or the event summary.
                distanceDisplay.hidden = false;
                distanceDisplayShouldBeShown = true;
                break;
            case PlayerStateEnum.ThrowSuccess:
            case PlayerStateEnum.ThrowFailure:
            case PlayerStateEnum.ThrowEarly:
            case PlayerStateEnum.ThrowLate:
                // Every throw outcome refreshes the lights, so fouls and early or late releases
                // appear as soon as the state is set.
                RefreshScoreLights();
                break;
            default:
                break;
        }
    }
}
