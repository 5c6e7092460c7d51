/*
 * Drives the pole vault event's instruction overlays and its immediate-mode GUI text. Awake
 * fetches the shared managers and subscribes to game-state and player-state changes. Each handler
 * maps the new state to an InstructionsPage and passes it to ResetInstructions, which records it
 * and sets the texture, placement and visibility of picturesGuiTexture and tutorialsGuiTexture.
 * MyUpdate switches to the jump page once the runner is inside the valid jump window.
 * EventSpecificOnGui draws the current player, bar height and event name while the sprite
 * component reports the bar is in, and BuildPlayerSummary draws a player's total and three attempt
 * lights.
 */
using UnityEngine;
using PolevaultEvent;
using Common.InGame;
using Common.InGameInterfaces;

public class PolevaultGuiManager : GuiManagerBase {
		
	/// <summary>
	/// Each value selects one branch in ResetInstructions; None hides both overlay textures.
	/// </summary>
	private enum InstructionsPage
	{
		None,
		TouchToContinue,
		SetBarHeight,
		SwipeToStart,
		SwipeToRun,
		SwipeToJump

	}
	
	private IPolevaultPlayerManager playerManager;
	private IScoreManager scoreManager;
	private IEquipmentManager equipmentManager;
	private PolevaultGuiSpriteUIComponenet guiSpriteUIComponent;
		
	public Texture2D PicturesTouchToContinue;
	public Texture2D PicturesSwipeToStart;
	public Texture2D PicturesSwipetoRun;
	public Texture2D PicturesChangeBarHeight;
	public Texture2D PicturesSwipetoJump;
	public Texture2D TutorialSwipetoStart;
	public Texture2D TutorialSwipeToRun;
	public Texture2D TutorialSwipeToJump;
	public Texture2D TutorialChangeBarHeight;
	
	private Texture2D jumpLightGreen;
	private Texture2D jumpLightRed;
	private Texture2D jumpLightOff;
	private Texture2D jump_light_outer_off;

	/// <summary>
	/// Last page requested, stored even when the mode or tutorial option suppresses it, so the
	/// parameterless ResetInstructions can reapply it later.
	/// </summary>
	private InstructionsPage CurrentInstructionPage;
	
	public PolevaultGuiManager()
	{
		
	}
	
	/// <summary>
	/// The state handlers use gameManager and the overlay textures, so the managers are fetched
	/// before subscribing; base.Awake runs last.
	/// </summary>
	private void Awake() {
		gameManager = CommonSingletonManager.GetGameManager();
		playerManager = SingletonManager.GetPlayerManager();
		scoreManager = CommonSingletonManager.GetScoreManager();
		equipmentManager = SingletonManager.GetEquipmentManager();
		// The as cast yields null if the registered component is another type, and
		// EventSpecificOnGui would then fail on BarShouldBeIn.
		guiSpriteUIComponent = SingletonManager.GetGuiSpriteUIComponent() as PolevaultGuiSpriteUIComponenet;
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		// Resources.Load returns null for a missing path, and the as cast also gives null for a
		// non-texture asset; the summary lights would then draw nothing.
		jumpLightGreen = Resources.Load("iPad Resources/Summary/jump_light_green") as Texture2D;
		jumpLightRed = Resources.Load("iPad Resources/Summary/jump_light_red") as Texture2D;
		jumpLightOff = Resources.Load("iPad Resources/Summary/jump_light_off") as Texture2D;
		jump_light_outer_off = Resources.Load("iPad Resources/Summary/jump_light_outer_off") as Texture2D;
		
		base.Awake();
	}
	
	protected override void  EventSpecificOnGui()
	{
		if(guiSpriteUIComponent.BarShouldBeIn) {
			string currentPlayer = (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne) ? Player1 : Player2;
			GUI.Label(iPadCommon.ResConstants.PlayerNameText,currentPlayer, "MedFontStyle");
			// Bar height is shown with two decimals, so 4.5 becomes "4.50m".
			GUI.Label(iPadCommon.ResConstants.DistanceStringTextLeft, string.Format("{0:0.00}m", equipmentManager.CurrentBarHeight), "MedLargeFontStyleLeft");
			GUI.Label(iPadCommon.ResConstants.EventNameText,"Pole Vault","MedLargeFontStyle");			
		}
	}
	
	protected override void MyUpdate()
	{
		// Runs every frame, but the last check makes the switch happen once: after the page is
		// SwipeToJump, ResetInstructions is not called again while the timer stays between the
		// minimum and 1 inclusive.
		if((gameManager.CurrentGameState == GameState.InGame) && (playerManager.PlayerState == PlayerStateEnum.RunningPole) && (playerManager.PlayerPathTimer >= PolevaultConstants.MinimumPointThatJumpIsValidOnRunup && playerManager.PlayerPathTimer <= 1) && (CurrentInstructionPage != InstructionsPage.SwipeToJump)) {				
			ResetInstructions(InstructionsPage.SwipeToJump);
		}
	}
	
	protected override void BuildPlayerSummary(CurrentPlayerEnum player, float offset)
	{
		// Rects drawn until EndGroup are relative to this group, whose position comes from offset.
		GUI.BeginGroup(iPadCommon.ResConstants.GetSummaryPauseBackground(offset), string.Empty, "PauseBackgroundStyle");
		
		if(player == CurrentPlayerEnum.PlayerOne) {
			GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneText,"Player 1", "LargeFontStyle");
			if(gameManager.CurrentGameState == GameState.EventSummary) {
				GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneTotal,"Total Score: " + scoreManager.PlayerOneScoreTotal, "MedFontStyle");
			}
		}
		else {
			// Player two reuses the PlayerOne rects; only the group placed by offset separates the
			// two summaries.
			GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneText,"Player 2", "LargeFontStyle");
			if(gameManager.CurrentGameState == GameState.EventSummary) {
				GUI.Label(iPadCommon.ResConstants.SummaryPlayerOneTotal,"Total Score: " + scoreManager.PlayerTwoScoreTotal, "MedFontStyle");
			}
		}

		// Attempts are numbered 1 to 3 and used directly as dictionary keys; the outer ring is
		// drawn for all three, while the lights and text appear only for attempts already
		// recorded.
		for (int attempts = 1; attempts < 4; attempts++) {
				
			GUI.DrawTexture(iPadCommon.ResConstants.GetJumpouterLights(attempts), jump_light_outer_off );
			
				
			if(scoreManager.AttemptsDictionaryMulti[player].ContainsKey(attempts)) {
				ValueSuccessAttempt vsa = scoreManager.AttemptsDictionaryMulti[player][attempts];				
				if(vsa.Success) {
					GUI.DrawTexture(iPadCommon.ResConstants.GetRedGreenLights(attempts), jumpLightGreen );
				}
				else {
					GUI.DrawTexture(iPadCommon.ResConstants.GetRedGreenLights(attempts), jumpLightRed );
				}
				
				string message;
				// A recorded value of exactly zero is shown as a foul, for example "Jump 2 -
				// Foul", otherwise "Jump 2 - 4.20m".
				if(vsa.Value == 0f) {
					message = string.Format("Jump {0} - Foul", attempts);
				}
				else {
					message = string.Format("Jump {0} - {1:0.00}m", attempts, vsa.Value);
				}
				
				GUI.Label(iPadCommon.ResConstants.GetStringLights(attempts), message, "MedFontStyle");
			}
			else {
			
			}
			
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// InGame leaves the page unchanged; during play the player-state handler and MyUpdate choose
	/// pages.
	/// </summary>
	protected void OnGameStateChanged(GameState gameState) {
		switch (gameState)
		{
		case GameState.None :
			break;
		case GameState.NewGame :
		case GameState.LoadGame :
		case GameState.PreGame:
			ResetInstructions(InstructionsPage.TouchToContinue);
			break;
		case GameState.Selection :
			ResetInstructions(InstructionsPage.SetBarHeight);
			break;
		case GameState.Countdown :
			ResetInstructions(InstructionsPage.TouchToContinue);
			break;
		case GameState.InGame :
			break;
		case GameState.PostGame :
			ResetInstructions(InstructionsPage.TouchToContinue);
			break;
		case GameState.EventSummary :
			ResetInstructions(InstructionsPage.None);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// RunningPole keeps the current page so that MyUpdate can switch to SwipeToJump when the path
	/// timer reaches the jump window.
	/// </summary>
	private void OnPlayerStateChanged(PolevaultEvent.PlayerStateEnum playerState) {
		
		switch (playerState)
		{
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.Idle:
			ResetInstructions(InstructionsPage.SwipeToStart);
			break;
		case PlayerStateEnum.IdelToReady:
			ResetInstructions(InstructionsPage.None);
			break;
		case PlayerStateEnum.Running:
			ResetInstructions(InstructionsPage.SwipeToRun);
			break;
		case PlayerStateEnum.LowerPole:
			ResetInstructions(InstructionsPage.None);
			break;
		case PlayerStateEnum.RunningPole:
			break;
		case PlayerStateEnum.JumpEarly:
		case PlayerStateEnum.JumpLate:
		case PlayerStateEnum.StartJump:
		case PlayerStateEnum.JumpOver:
		case PlayerStateEnum.JumpSuccess:
		case PlayerStateEnum.JumpFail:
			ResetInstructions(InstructionsPage.None);
			break;
		default:			
			break;
		}
	}
	
	/// <summary>
	/// Reapplies the stored page, so visibility is re-evaluated against the current player mode and
	/// tutorial option.
	/// </summary>
	protected override void ResetInstructions()
	{
		ResetInstructions(CurrentInstructionPage);
	}
	
	private void ResetInstructions(InstructionsPage page) {
		
		// Stored before the early returns, so a suppressed page is still remembered.
		CurrentInstructionPage = page;
		// A wifi client never shows overlays, whatever the page.
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer) {
			picturesGuiTexture.enabled = false;
			tutorialsGuiTexture.enabled = false;
			return;
		}
		else if(!GameOptionsSingleton.Instance.TutorialsOn && page!=InstructionsPage.TouchToContinue) {
			picturesGuiTexture.enabled = false;
			tutorialsGuiTexture.enabled = false;
			return;
		}
		
		switch (page)
		{
		case InstructionsPage.None :
			picturesGuiTexture.enabled = false;
			tutorialsGuiTexture.enabled = false;
			break;
		case InstructionsPage.TouchToContinue:
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesTouchToContinue;
			picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPictureTouchToContinue;
			tutorialsGuiTexture.enabled = false;
			//no need for text on this screen...
			break;
		case InstructionsPage.SetBarHeight:
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesChangeBarHeight;
			// Centred horizontally at a fixed y of 200 and sized from the texture, so
			// PicturesChangeBarHeight must be assigned or the width read fails.
			picturesGuiTexture.pixelInset = new Rect(iPadCommon.ResConstants.GetCenterPosX(picturesGuiTexture.texture.width),200,picturesGuiTexture.texture.width , picturesGuiTexture.texture.height);
			tutorialsGuiTexture.enabled = true;
			tutorialsGuiTexture.texture = TutorialChangeBarHeight;
			tutorialsGuiTexture.pixelInset = new Rect(iPadCommon.ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width),iPadCommon.ResConstants.GetTextPosY(tutorialsGuiTexture.texture.height),tutorialsGuiTexture.texture.width,tutorialsGuiTexture.texture.height);
			break;
		case InstructionsPage.SwipeToStart:
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesSwipeToStart;
			picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPictureSwipeStart;
			tutorialsGuiTexture.enabled = true;
			tutorialsGuiTexture.texture = TutorialSwipetoStart;
			tutorialsGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialTextSwipeStart;
			break;	
		case InstructionsPage.SwipeToRun:
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesSwipetoRun;
			picturesGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialPicturesSwipeToRun;
			tutorialsGuiTexture.enabled = true;
			tutorialsGuiTexture.texture = TutorialSwipeToRun;
			tutorialsGuiTexture.pixelInset = iPadCommon.ResConstants.TutorialTextSwipeToRun;
			break;
		case InstructionsPage.SwipeToJump:
			picturesGuiTexture.enabled = true;
			picturesGuiTexture.texture = PicturesSwipetoJump;
			// The jump picture sits at a fixed 400, 100 instead of a ResConstants rect; the
			// caption below is centred like the bar-height caption.
			picturesGuiTexture.pixelInset = new Rect(400,100,picturesGuiTexture.texture.width , picturesGuiTexture.texture.height);
			tutorialsGuiTexture.enabled = true;
			tutorialsGuiTexture.texture = TutorialSwipeToJump;
			tutorialsGuiTexture.pixelInset = new Rect(iPadCommon.ResConstants.GetCenterPosX(tutorialsGuiTexture.texture.width),iPadCommon.ResConstants.GetTextPosY(tutorialsGuiTexture.texture.height),tutorialsGuiTexture.texture.width,tutorialsGuiTexture.texture.height);						
			break;
		default:
			break;
		}
	}
}
