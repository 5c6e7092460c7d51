/*
 * Runs the javelin event's game flow on top of GameManagerBase. Awake gathers the player, GUI
 * sprite, GUI and network managers, gives the network manager to the base class, and subscribes to
 * events before calling base.Awake. Once the GUI sprite loads, the game restores a save, starts,
 * or waits for the server. Each finished throw is scored, with early throws recorded as a zero
 * failure, and in Wi-Fi multiplayer only the server records and broadcasts attempts. Some states
 * advance after a delay, and touches advance others.
 */
using Common.InGame;
using Common.InGameInterfaces;
using JavelinEvent;
using UnityEngine;

public class JavelinGameManager : GameManagerBase, IGameManager {
	
	IJavelinPlayerManager playerManager;
	JavelinNetworkManager networkManager;
	JavelinGuiManager guiManager;
	IGuiSpriteUiManager guiSpriteComponent;
	
	
	
	void Awake()
	{
		
		playerManager = JavelinEvent.SingletonManager.GetPlayerManager();
		guiSpriteComponent = JavelinEvent.SingletonManager.GetGuiSpriteUIComponent();
		guiManager = JavelinEvent.SingletonManager.GetJavelinGuiManager();
		networkManager = JavelinEvent.SingletonManager.GetLongJumpNetworkManager();
		// The base class keeps this same instance as baseNetworkManager; it is set before
		// base.Awake runs.
		baseNetworkManager = networkManager;
		
		
		GameStateChanged += OnGameStateChanged;
		guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
        base.Awake();


	}

	
	private void OnPlayerStateChanged(JavelinEvent.PlayerStateEnum playerState)
	{
		switch (playerState) {
		case JavelinEvent.PlayerStateEnum.None:
					break;
		case JavelinEvent.PlayerStateEnum.Waiting:
					break;
		case JavelinEvent.PlayerStateEnum.ThrowSuccess:
		case JavelinEvent.PlayerStateEnum.ThrowFailure:	
			// Success and failure are scored only while InGame, so those states raised at any
			// other time record nothing.
			if(CurrentGameState == GameState.InGame){
				ValueSuccessAttempt attempt = playerManager.GetAttempt();
		
			
				if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
					if(IsServer){
						
						// The server records the attempt locally, then sends the attempt number,
						// success flag, value and player so other devices can mirror it.
						scoreManager.RegisterNewAttemptMulti(GameAttempt, attempt,CurrentPlayer);
						
						networkManager.SendRegisterNewAttempMessage(GameAttempt,attempt.Success,attempt.Value,CurrentPlayer);
						
					}
				}else{
						//Register New Attempt
					scoreManager.RegisterNewAttemptMulti(GameAttempt,attempt,CurrentPlayer);
					
				}

				scoreManager.GetHighestHeightForHeat(CurrentPlayer);
				// The saveable flag is recomputed from the attempt count after every recorded
				// attempt.
				GameInSaveableState = GameIsInSaveableStateMulti(GameAttempt);
			}
			break;
		case JavelinEvent.PlayerStateEnum.ThrowEarly:
			
			// An early throw is scored as value 0 and unsuccessful without asking the player
			// manager, and unlike success or failure it is not limited to InGame.
			ValueSuccessAttempt attemptEarly = new ValueSuccessAttempt(0,false);
			
			if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
				if(IsServer){
				//Network Things
					scoreManager.RegisterNewAttemptMulti(GameAttempt, attemptEarly,CurrentPlayer);
					
					networkManager.SendRegisterNewAttempMessage(GameAttempt,attemptEarly.Success,attemptEarly.Value,CurrentPlayer);
				}
			}else{
				//Register New Attempt
				scoreManager.RegisterNewAttemptMulti(GameAttempt, attemptEarly,CurrentPlayer);
			}

			scoreManager.GetHighestHeightForHeat(CurrentPlayer);
			GameInSaveableState = GameIsInSaveableStateMulti(GameAttempt);

			break;
		case JavelinEvent.PlayerStateEnum.ThrowLate:
			
					break;

		case JavelinEvent.PlayerStateEnum.AfterLand:
								
					break;
		
		}
	}
	
	private void OnGuiSpriteLoaded(){
		
		if(GameModeSingleton.Instance.LoadSavedGame){
			LoadGameState();
			// Resumes counting from player one's stored attempts; for example, three saved
			// attempts make GameAttempt 3.
			GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;
			
			
			TransitionGameState();
			
			
		}else if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi){
			
			// Only the Wi-Fi server advances here; a client stays put until the server moves it
			// on.
			if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server){
				TransitionGameState();
			}else{
				//Wait for the Server
			}
			
		}else{
			TransitionGameState();
		}
		
		
		// Unpausing runs on every path, including a client that is still waiting.
		ChangePauseState(false);
	}
	
	protected void OnGameStateChanged(GameState gameState)
	{
		// Selection, NewGame and Countdown each advance by themselves after the base-class delay.
		// NewGame first resets GameAttempt to 0.
		if(gameState == GameState.Selection){
			StartCoroutine (DelayThenTransitionGameState());
		}else if (gameState == GameState.NewGame){
			GameAttempt = 0;		
			StartCoroutine(DelayThenTransitionGameState());
			
		}else if (gameState == GameState.Countdown){
			StartCoroutine (DelayThenTransitionGameState());
		}
	}
	
	
	public void NewSingleTouchInput()
	{
		// Touches are ignored on Wi-Fi clients. The server, or the only device in other modes,
		// decides when states change.
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ||
				IsServer){
			
			// A touch arriving while JustChangedState is set is dropped, so one touch cannot skip
			// a second state. Only pre-game, countdown and post-game react to touches.
			if(!JustChangedState){
				if(CurrentGameState == GameState.PreGame ||
						CurrentGameState == GameState.Countdown ||
				   CurrentGameState == GameState.PostGame ){
						TransitionGameState();
				}
			}
			
					
		}
		
	}
	
	#region Interface Implementation
	/// <summary>
	/// These explicit IGameManager members forward to the base-class members of the same name, so
	/// callers holding the interface reach the same state.
	/// </summary>
	void IGameManager.ChangePauseStatus (bool pause)
	{
		ChangePauseStatus (pause);
	}

	void IGameManager.TransitionGameState ()
	{
		TransitionGameState ();
	}

	void IGameManager.JustLoadMainMenu ()
	{
		JustLoadMainMenu ();
	}


	void IGameManager.SaveGameState ()
	{
		SaveGameState ();
	}


	bool IGameManager.IsServer {
		get {
			return IsServer;		
		}
		set {
			IsServer = value;		
		}
	}

	GameState IGameManager.CurrentGameState {
		get {
			return CurrentGameState;		
		}
	}

	CurrentPlayerEnum IGameManager.CurrentPlayer {
		get {
			return CurrentPlayer;
		}
	}

	bool IGameManager.GameInSaveableState {
		get {
			return GameInSaveableState;
		}
		set {
			GameInSaveableState = value;
		}
	}

	bool IGameManager.JustChangedState {
		get {
			return JustChangedState;
		}
	}


	bool IGameManager.NetworkHimReadyToContinue {
		get {
			return NetworkHimReadyToContinue;
		}
		set {
			NetworkHimReadyToContinue = value;
		}
	}

	bool IGameManager.NetworkMeReadyToContinue {
		get {
			return NetworkMeReadyToContinue;
		}
		set {
			NetworkMeReadyToContinue = value;
		}
	}

	void IGameManager.SendPlayerReadyToContinueMessage ()
	{
		SendPlayerReadyToContinueMessage ();
	}


	/// <summary>
	/// Handlers added through the interface join the same GameStateChanged event that this class
	/// itself subscribes to in Awake.
	/// </summary>
	event GameStateChangedEventHandler IGameManager.GameStateChanged {
		add {
			GameStateChanged+= value;
		}
		remove {
			GameStateChanged-= value;
		}
	}

	#endregion
}
