/*
 * Drives the 1500m event's game flow on top of GameManagerBase. Awake gathers the singletons and
 * subscribes to game, player and GUI sprite events before calling base.Awake. When the GUI sprite
 * has loaded, a saved game is restored straight into PreGame; otherwise the state machine is
 * started, and in Wi‑Fi play only by the server. Touch input advances the state at fixed points.
 * When the runner crosses the line, the race time is recorded and, in Wi‑Fi play, also handed to
 * the network manager.
 */
using FifteenHundredEvent;

using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;


public class FifteenHundredGameManager : GameManagerBase, IGameManager {
	
	private IFifteenHundredPlayerManager playerManager;
	private FifteenHundredNetworkManager networkManager;
	private FifteenHundredGuiManager guiManager;
	private IGuiSpriteUiManager guiSpriteComponent;

	void Awake()
	{
		playerManager = FifteenHundredEvent.SingletonManager.GetPlayerManager();
		scoreManager = CommonSingletonManager.GetScoreManager();
		
		GameStateChanged += new Common.InGame.GameStateChangedEventHandler(OnGameStateChanged);
		
		guiSpriteComponent = FifteenHundredEvent.SingletonManager.GetGuiSpriteUIComponent();

		guiManager = FifteenHundredEvent.SingletonManager.GetFifteenHundredGuiManager();

		guiSpriteComponent.GuiSpriteLoaded += new GuiSpriteLoadedEventHandler(OnGuiSpriteLoaded);
		
		playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
		
		networkManager = FifteenHundredEvent.SingletonManager.GetFifteenHundredNetworkManager();
		// The same network manager is handed to the base class through baseNetworkManager.
		baseNetworkManager = networkManager;
		
		base.Awake();
	}

	private void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		if(playerState == PlayerStateEnum.CrossLine)
		{
			float attempt = playerManager.GetAttempt();
			
			if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
			{
				// On one device the time is filed under whichever player is current.
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayer);
			}
			else if(IsServer)
			{
				// In Wi‑Fi play the server is always PlayerOne and the client PlayerTwo; each
				// records its own time locally and passes it with that player to the network
				// manager.
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayerEnum.PlayerOne);
				networkManager.SendRegisterNewAttempMessage(attempt, CurrentPlayerEnum.PlayerOne);
			}
			else
			{
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayerEnum.PlayerTwo);
				networkManager.SendRegisterNewAttempMessage(attempt, CurrentPlayerEnum.PlayerTwo);
			}
			
			// The saveable flag is recomputed after every recorded attempt.
			GameInSaveableState = GameIsInSaveableStateSingle();
			
		}
	}

	private void OnGuiSpriteLoaded()
	{
		if(GameModeSingleton.Instance.LoadSavedGame)
		{
			LoadGameState();
			//count the number of attempts
			GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;
			CurrentGameState = GameState.PreGame;
		}
		else
		{
			if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
				{
					TransitionGameState();
				}
			}
			else
			{
				TransitionGameState();
			}
		}
		
		// Both the load path and the fresh-start path end unpaused.
		ChangePauseState(false);

	}

	protected void OnGameStateChanged(GameState gameState)
	{
		if(gameState == GameState.Selection)
		{
			StartCoroutine(DelayThenTransitionGameState());
		}
		else if(gameState == GameState.NewGame)
		{
			// A new game restarts the attempt count at zero before the delayed transition runs.
			GameAttempt = 0;
			StartCoroutine(DelayThenTransitionGameState());
		}
	}
	
	/// <summary>
	/// called from the single touch input manager to register new input (touch)
	/// </summary>
	public void NewSingleTouchInput()
	{
		// A Wi‑Fi client's touches are ignored; only a local game or the server advances the
		// state.
		if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
		{
			if(!JustChangedState)
			{
				// Touch advances from PreGame, from PostGame, and from Countdown only once the
				// starting animations have finished.
				if(CurrentGameState == GameState.PreGame ||
				   (CurrentGameState == GameState.Countdown && playerManager.StartingAnimationsFinished) ||
				   CurrentGameState == GameState.PostGame)
				{
					TransitionGameState();
				}
			}
		}
	}

	#region IGameManager implementation

	/// <summary>
	/// Explicit interface members forward to the base class, so code holding an IGameManager sees
	/// the same state and the same GameStateChanged event as this object.
	/// </summary>
	void IGameManager.ChangePauseStatus (bool pause)
	{
		ChangePauseStatus(pause);
	}

	void IGameManager.TransitionGameState ()
	{
		TransitionGameState();
	}

	void IGameManager.JustLoadMainMenu ()
	{
		JustLoadMainMenu();
	}

	void IGameManager.SaveGameState ()
	{
		SaveGameState();
	}

	void IGameManager.SendPlayerReadyToContinueMessage ()
	{
		SendPlayerReadyToContinueMessage();
	}

	bool IGameManager.IsServer {
		get {
			return IsServer;
		}
		set {
			IsServer = value;
		}
	}

	Common.InGame.GameState IGameManager.CurrentGameState {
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

	event GameStateChangedEventHandler IGameManager.GameStateChanged {
		add {
			GameStateChanged += value;
		}
		remove {
			GameStateChanged -= value;
		}
	}
	#endregion
}
