/*
 * Runs the shotput game flow on top of the base game manager. Awake resolves the player, score,
 * network and GUI managers, subscribes to game-state, sprite-loaded and player-state events, then
 * calls base.Awake. Play begins when the GUI sprites finish loading. Each finished throw is scored
 * locally or on the server, and the server mirrors the score to the client. Selection and NewGame
 * move on by themselves after a delay. The IGameManager members forward to the base class so
 * callers holding the interface reach the same state.
 */
using UnityEngine;
using Common.InGameInterfaces;
using ShotputEvent;
using Common.InGame;

public class ShotputGameManager : GameManagerBase, IGameManager
{
	IShotputPlayerManager playerManager;
	ShotputNetworkManager networkManager;
	
	ShotputGuiManager guiManager;
	
	IGuiSpriteUiManager guiSpriteComponent;
	
	void Awake()
	{
		playerManager = SingletonManager.GetPlayerManager();
		scoreManager = CommonSingletonManager.GetScoreManager();
		networkManager = SingletonManager.GetShotputNetworkManager();
		baseNetworkManager = networkManager;
		
		guiSpriteComponent = SingletonManager.GetGuiSpriteUIComponent();
		
		guiManager = SingletonManager.GetShotputGuiManager();
		
		GameStateChanged += OnGameStateChanged;
		guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		// Runs last, so the subscriptions above are in place before any base setup that might
		// raise these events.
		base.Awake();
	}

	private void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		switch (playerState)
		{
			case PlayerStateEnum.None:
				break;
			case PlayerStateEnum.Waiting:
				break;
			case PlayerStateEnum.Spinning:
				break;
			case PlayerStateEnum.Throwing:
				break;
			case PlayerStateEnum.AfterThrow:
				
				break;
			case PlayerStateEnum.AfterLand:
			case PlayerStateEnum.ThrowEarly:
			case PlayerStateEnum.ThrowLate:
				//register attempt/do scoring etc		
				if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
				{
					ValueSuccessAttempt valueSuccess = playerManager.GetAttempt();
					scoreManager.RegisterNewAttemptMulti(GameAttempt, valueSuccess, CurrentPlayer);
					// Only a Wi-Fi server sends the attempt, with its success flag, value and
					// player, to the other side.
					if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
					{
						networkManager.SendRegisterNewAttempMessage(GameAttempt, valueSuccess.Success, valueSuccess.Value, CurrentPlayer);
					}
					
					guiManager.UpdateScoresAfterAttempt();
				}
				
				// Runs on every side, including a Wi-Fi client that skipped scoring, so the
				// saveable flag always follows GameAttempt.
				GameInSaveableState = GameIsInSaveableStateMulti(GameAttempt);
				
				break;
			case PlayerStateEnum.ThrowSuccess:
			case PlayerStateEnum.ThrowFailure:
				break;
			case PlayerStateEnum.Finished:
				break;
			default:
				break;
		}
	}
	
	private void OnGuiSpriteLoaded()
	{
		if (GameModeSingleton.Instance.LoadSavedGame)
		{
			LoadGameState();
			// Resumes from the number of attempts stored for player one: three stored attempts
			// give GameAttempt 3.
			GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;
			TransitionGameState();
		}
		else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			// A Wi-Fi client does not advance here and waits for the server to move the state.
			if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
			{
				TransitionGameState();
			}
		}
		else
		{
			TransitionGameState();
		}
		
		// Unpauses in every branch, including a Wi-Fi client that did not transition.
		ChangePauseState(false);
	}

	protected void OnGameStateChanged(GameState gameState)
	{
		if (gameState == GameState.Selection)
		{
			StartCoroutine(DelayThenTransitionGameState());
		}
		else if (gameState == GameState.NewGame)
		{
			// Clears the attempt counter before the delayed transition starts the new game.
			GameAttempt = 0;
			StartCoroutine(DelayThenTransitionGameState());
		}
	}
	
	public void NewSingleTouchInput()
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
		{
			// Skipped while JustChangedState is set, so a tap that lands right after a change does
			// not advance twice.
			if (!JustChangedState)
			{
				// A tap advances only PreGame, Countdown and PostGame.
				if (CurrentGameState == GameState.PreGame || CurrentGameState == GameState.Countdown || CurrentGameState == GameState.PostGame)
				{
					TransitionGameState();
				}
			}
		}
	}
	
	/// <summary>
	/// Explicit interface members like this one forward to the base implementation.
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
			return base.IsServer;
		}
		set {
			base.IsServer = value;
		}
	}
	
	GameState IGameManager.CurrentGameState {
		get {
			return base.CurrentGameState;
		}
	}
	
	CurrentPlayerEnum IGameManager.CurrentPlayer {
		get {
			return base.CurrentPlayer;
		}
	}
	
	bool IGameManager.GameInSaveableState {
		get {
			return base.GameInSaveableState;
		}
		set {
			base.GameInSaveableState = value;
		}
	}
	
	bool IGameManager.JustChangedState {
		get {
			return base.JustChangedState;
		}
	}
	
	bool IGameManager.NetworkHimReadyToContinue {
		get {
			return base.NetworkHimReadyToContinue;
		}
		set {
			base.NetworkHimReadyToContinue = value;
		}
	}
	
	bool IGameManager.NetworkMeReadyToContinue {
		get {
			return base.NetworkMeReadyToContinue;
		}
		set {
			base.NetworkMeReadyToContinue = value;
		}
	}
	
	/// <summary>
	/// Adds and removes handlers on the same GameStateChanged event that this class subscribes to
	/// in Awake, so interface and direct subscribers share one invocation list.
	/// </summary>
	event GameStateChangedEventHandler IGameManager.GameStateChanged
	{
		add
		{
			GameStateChanged += value;
		}
		remove
		{
			GameStateChanged -= value;
		}
	}
}
