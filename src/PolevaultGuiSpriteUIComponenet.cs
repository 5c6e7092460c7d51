/*
 * Builds the sprite HUD for the pole vault: a progress bar over a background bar, a height
 * display, and up, down and OK buttons for choosing the bar height. Start creates every sprite
 * hidden, then the game-state and player-state handlers show or hide them and slide the base
 * class's top bar, lights and pause elements. The progressBarShouldBeShown flag records the
 * intended visibility so unpausing can restore it. Button presses are forwarded to the height
 * selection manager, and MyUpdate maps the player's score above the minimum onto the bar's value
 * each frame in play.
 */
using UnityEngine;
using PolevaultEvent;
using Common.InGame;

public class PolevaultGuiSpriteUIComponenet : GuiSpriteUiManagerBaseMulti
{
	private IPolevaultPlayerManager playerManager;
	private IPolevaultInputManager inputManager;
	private PolevaultHeightSelectionMananger heightSelectionManager;
	private PolevaultPlayerStatManager statManager;
	
	private GUIProgressBar progressBar;
	private GUISprite bar;
	private bool progressBarShouldBeShown;
	
	private GUISprite heightDisplay;
	private bool heightDisplayShouldBeShown;
	
	/// <summary>
	/// Equals 1/0.7, about 1.4286, so a score 0.7 above the minimum fills the bar to 1.0.
	/// </summary>
	private float OneOverScores = (1.0f/0.7f);
	
	private GUISpriteButton upButton;
	private GUISpriteButton downButton;
	private GUISpriteButton okButton;
	
	public PolevaultGuiSpriteUIComponenet()
	{
		
	}
	
	protected override void Awake () 
	{
		base.Awake();
		playerManager = SingletonManager.GetPlayerManager();
		
		statManager = PolevaultPlayerStatManager.Instance;
		heightSelectionManager = SingletonManager.GetPolevaultHeightSelectionMananger();
				
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
	}
	
	/// <summary>
	/// Pausing always hides the bar; unpausing shows it only if the last game state wanted it.
	/// </summary>
	protected override void OnPausedStateChanged(bool paused)
	{	
		if(paused) {
			progressBar.hidden = true;
			bar.hidden = true;
		}
		else {
			progressBar.hidden = !(progressBarShouldBeShown);
			bar.hidden = !(progressBarShouldBeShown);			
		}
		
		base.OnPausedStateChanged(paused);
	}
	
	protected override void Start ()
	{		
		Vector2 textureSize = GUISpriteUI.instance.textureSize;
				
		// The background bar and the progress bar share the same screen rect, and the progress bar
		// is given the background sprite.
		bar = GUISpriteUI.instance.addSprite(new Rect(30, Screen.height - 120, 270, 70), new UVRect(22,29 , 270 , 70, textureSize),1);
		bar.hidden = true;
		// The y offset of Screen.height - 120 places both bars in the lower-left corner.
		progressBar = new GUIProgressBar(new Rect(30, Screen.height - 120, 270, 70), 3, new UVRect(22,119+1 , 270 , 70, textureSize), bar);
		progressBar.value = 0.0f;
		progressBar.resizeTextureOnChange = true;
		GUISpriteUI.instance.addSprite(progressBar);
		progressBar.hidden = true;
		progressBar.hidden = true;
				
		// The x position of 1024 - 200 is fixed and does not use Screen.width.
		heightDisplay = GUISpriteUI.instance.addSprite(new Rect(1024-200, 40, 200, 66), new UVRect(836,548+1, 152, 66, textureSize),1);
		heightDisplay.hidden = true;
		
		upButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width - 61 - 70, 200, 61, 43), 2, new UVRect(888,664+1 , 61, 43, textureSize));
		upButton.highlightedUVframe = new UVRect(888,664+1 , 61, 43, textureSize);
		upButton.action = onUpButtonPressed;
		upButton.hidden = true;
		
		downButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width - 61 - 70, 300, 61, 43), 2, new UVRect(887,768+1 , 61, 43, textureSize));
		downButton.highlightedUVframe = new UVRect(887,768+1 , 61, 43, textureSize);
		downButton.action = onDownButtonPressed;
		downButton.hidden = true;
		
		okButton = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width - 131 - 30, 550, 131, 131), 2, new UVRect(854,863+1 , 131, 131, textureSize));
		okButton.highlightedUVframe = new UVRect(854,863+1 , 131, 131, textureSize);
		okButton.action = onOkButtonPressed;
		okButton.hidden = true;
		
		base.Start();
	}
	
	public void onUpButtonPressed( GUISpriteButton sender )
	{
		// The height changes only in non-wifi modes or on the server, so a wifi client's press
		// does nothing.
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
			soundManager.PlayClickSound();
			heightSelectionManager.NewHeightInput(true,1);
		}
	}
	
	public void onDownButtonPressed( GUISpriteButton sender )
	{
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer) {
			soundManager.PlayClickSound();
			heightSelectionManager.NewHeightInput(false,1);
		}
	}
	
	public void onOkButtonPressed(GUISpriteButton sender)
	{
		// The server may confirm at any time; in other non-wifi modes the press is ignored while
		// JustChangedState is set; a wifi client is never allowed.
		if((!gameManager.JustChangedState && GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi) || gameManager.IsServer) {
			soundManager.PlayClickSound();
			heightSelectionManager.NewOKPress();
		}
	}
	
	protected override void MyUpdate ()
	{		
		// The sprite fields are assigned only in Start, so nothing is touched until GuiIsSetUp.
		if(!GuiIsSetUp) {
			return;
		}
		if(gameManager.CurrentGameState == GameState.InGame) {
			float scoreAboveMinimum = statManager.ScoreTotal - PolevaultConstants.MinimumScoreForPlayer;
			// For example, ScoreTotal 0.35 above the minimum gives 0.35 × 1.4286 = 0.5; a score
			// below the minimum gives a negative value.
			progressBar.value = scoreAboveMinimum * OneOverScores;
		}
	}
	
	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{		
		if(!GuiIsSetUp) {
			return;
		}
		if(gameState == GameState.InGame) {
			// Play starts with a small nonzero fill.
			progressBar.value = 0.01f;
			bar.hidden = false;
			progressBar.hidden = false;
			progressBarShouldBeShown = true;
			ToggleEnduranceBars(true);
		}
		else if(gameState == GameState.Selection) {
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
		else if(gameState == GameState.PostGame) {
			RefreshScoreLights();
			bar.hidden = true;
			progressBar.hidden = true;
			progressBarShouldBeShown = false;
			ToggleEnduranceBars(false);
		}
		else if(gameState == GameState.EventSummary) {
			heightDisplay.hidden = true;
			heightDisplayShouldBeShown = false;			
			bar.hidden = true;
			progressBar.hidden = true;
			SlideLightsOut();
			SlideTopBarOut();
			SlidePauseOut();
		}
		else if(gameState == GameState.PentathlonSummary) {
			SlideTopBarIn();
		}
		// Runs after every state change that passes the setup guard, so the height buttons are
		// visible only during Selection.
		ChangeHeightSelectionButtons(gameState == GameState.Selection);
	}
	
	private void ChangeHeightSelectionButtons(bool show) {
		// A wifi client never sees the height buttons.
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer) {
			show = false;
		}
		okButton.hidden = !show;
		upButton.hidden = !show;
		downButton.hidden = !show;
	}
	
	protected void OnPlayerStateChanged(PlayerStateEnum playerState)
	{		
		switch (playerState)
		{
		// The lights, top bar and height display slide out or hide when the player leaves Idle,
		// and return after any jump outcome.
		case PlayerStateEnum.IdelToReady :
			SlideLightsOut();
			SlideTopBarOut();
			heightDisplay.hidden = true;
			heightDisplayShouldBeShown = false;
			break;
		case PlayerStateEnum.JumpEarly :
		case PlayerStateEnum.JumpLate :
		case PlayerStateEnum.JumpSuccess :
		case PlayerStateEnum.JumpFail :
			heightDisplay.hidden = false;
			heightDisplayShouldBeShown = true;
			RefreshScoreLights();
			SlideTopBarIn();
			SlideLightsIn();			
			break;
		default:
			break;
		}
	}
}
