/*
 * Drives the long jump HUD: a progress bar drawn over a background sprite, plus a distance sprite,
 * each shown or hidden in response to game state, player state and pause events. Awake subscribes
 * to the game manager and the player manager, Start builds the sprites, and MyUpdate fills the bar
 * from the stat manager's ScoreTotal each frame while in game. progressBarShouldBeShown records
 * whether the bar belongs on screen so that unpausing can restore it. The update and game-state
 * handlers return early until the base class reports the GUI is set up.
 */
using UnityEngine;
using LongjumpEvent;
using Common.InGame;

public class LongjumpGuiSpriteUIComponenet : GuiSpriteUiManagerBaseMulti
{
	private ILongjumpPlayerManager playerManager;
	private ILongjumpInputManager inputManager;
	private GUISprite distanceDisplay;	
	public bool distanceDisplayShouldBeShown;
	/// <summary>
	/// Multiplying by this divides by 0.7, so a ScoreTotal 0.7 above MinimumScoreForPlayer gives a
	/// full bar of 1.0, and 0.35 above gives 0.5.
	/// </summary>
	private float OneOverScores = 1.0F / 0.7F;
	private LongjumpPlayerStatManager statManager;
	private GUIProgressBar progressBar;
	private GUISprite bar;
	/// <summary>
	/// Set by OnGameStateChanged and read on unpause, so the bar comes back only if the current
	/// state still wants it.
	/// </summary>
	private bool progressBarShouldBeShown;
	
	public LongjumpGuiSpriteUIComponenet()
	{
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		playerManager = SingletonManager.GetPlayerManager();
		statManager = LongjumpPlayerStatManager.Instance;
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
	}
	
	protected override void OnPausedStateChanged(bool paused) 
	{
		// Pausing hides both sprites whatever the state; unpausing restores them from
		// progressBarShouldBeShown rather than simply unhiding them.
		if (paused)
		{
			progressBar.hidden = true;
			bar.hidden = true;
		}
		else
		{
			progressBar.hidden = !progressBarShouldBeShown;
			bar.hidden = !progressBarShouldBeShown;
		}
		base.OnPausedStateChanged(paused);
	}
	
	protected override void Start()
	{
		Vector2 textureSize = GUISpriteUI.instance.textureSize;
		bar = GUISpriteUI.instance.addSprite(new Rect(30f, Screen.height - 120, 270f, 70f), new UVRect(22, 29, 270, 70, textureSize) , 1 );
		bar.hidden = true;
		// The fill uses the same rectangle as the background and is given the background sprite;
		// resizeTextureOnChange lets the texture region follow value.
		progressBar = new GUIProgressBar(new Rect(30f, Screen.height - 120, 270f, 70f),
			3, new UVRect(22, 120, 270, 70, textureSize) ,bar);
		progressBar.value = 0.0f;
		progressBar.resizeTextureOnChange = true;
		
		GUISpriteUI.instance.addSprite(progressBar);
		
		progressBar.hidden = true;
		
		distanceDisplay = GUISpriteUI.instance.addSprite(new Rect(824f, 40f, 200f, 66f),
				new UVRect(836, 549, 152, 66, textureSize), 1);
		
		distanceDisplay.hidden = true;
		
		//This is what hides it to begin with
		progressBar.hidden = true;
		
		base.Start();
	}
	
	protected override void MyUpdate()
	{
		if (!GuiIsSetUp)
			return;
		if (gameManager.CurrentGameState == GameState.InGame)
		{
			// There is no clamp here: a ScoreTotal below the minimum gives a negative value, and
			// one more than 0.7 above it gives a value over 1.
			progressBar.value = (statManager.ScoreTotal - LongjumpConstants.MinimumScoreForPlayer) * OneOverScores;
		}
	}
	
	protected void OnGameStateChanged(GameState gameState)
	{
		if (!GuiIsSetUp)
			return;
		if (gameState == GameState.InGame)
		{
			// Starts just above zero; MyUpdate overwrites it from the next frame on.
			progressBar.value = 0.01f;
			bar.hidden = false;
			progressBar.hidden = false;
			progressBarShouldBeShown = true;
			ToggleEnduranceBars(true);
		}
		else if (gameState == GameState.Selection)
		{
			distanceDisplay.hidden = true;
			distanceDisplayShouldBeShown = false;
			bar.hidden = true;
			progressBar.hidden = true;
			progressBarShouldBeShown = false;
			RefreshScoreLights();
			SlideTopBarIn();
			SlideLightsIn();
			SlidePauseIn();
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
			distanceDisplay.hidden = true;
			distanceDisplayShouldBeShown = false;
			bar.hidden = true;
			progressBar.hidden = true;
			SlideLightsOut();
			SlideTopBarOut();
			SlidePauseOut();
		}
		else if (gameState == GameState.PentathlonSummary)
		{
			SlideTopBarIn();
		}
	}
	
	protected void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		switch(playerState)
		{
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.Waiting:
			break;
		case PlayerStateEnum.ReadyToRun:
			// The lights and top bar slide away when the run-up begins, and slide back in for the
			// three end-of-attempt states below.
			SlideLightsOut();	
			SlideTopBarOut();
			break;
		case PlayerStateEnum.Running:
			break;
		case PlayerStateEnum.Jumping:
			break;
		case PlayerStateEnum.Landing:
		case PlayerStateEnum.JumpEarly:
		case PlayerStateEnum.NoJump:
			// Landing, JumpEarly and NoJump all show the distance sprite and refresh the score
			// lights.
			distanceDisplay.hidden = false;
			distanceDisplayShouldBeShown = true;
			RefreshScoreLights();
			SlideTopBarIn();
			SlideLightsIn();
			break;	
		case PlayerStateEnum.LandSuccess:
			break;
		case PlayerStateEnum.LandFail:
			break;
		}
	}
}
