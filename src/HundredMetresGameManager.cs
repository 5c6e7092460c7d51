/*
 * Runs the hundred-metres game-state flow on top of GameManagerBase. Awake gathers the player, GUI
 * and network managers, hands the network manager to the base, and subscribes to the state,
 * GUI-load and player-state events. Once the GUI sprites load, the game either restores a save and
 * jumps to PreGame or begins transitioning. After Selection and NewGame it transitions again
 * following a coroutine delay, and taps advance it from PreGame, a finished Countdown or PostGame.
 * When the player crosses the line the attempt is scored and, in wifi play, sent to the other
 * player.
 */
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;
using HundredMetresEvent;


public class HundredMetresGameManager : GameManagerBase, IGameManager
{
	private IHundredMetresPlayerManager playerManager;
	
	//Referencing the events network manager class
	private HundredMetresNetworkManager networkManager;
	
	//Referencing the events gui manager
	private HundredMetresGuiManager guiManager;
	
	//Referencing the guisprite ui component
	private IGuiSpriteUiManager guiSpriteComponent;

	protected void Awake()
	{
		playerManager = SingletonManager.GetPlayerManager();
		guiSpriteComponent = SingletonManager.GetGuiSpriteUIComponent();
		
		guiManager = SingletonManager.GetHundredMetresGuiManager();
		networkManager = SingletonManager.GetHundredMetresNetworkManager();
		//Assigning the Network manager
		baseNetworkManager = networkManager;
				
		GameStateChanged += OnGameStateChanged;
		guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
		
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		// base.Awake runs last, after baseNetworkManager and all handlers are in place.
		base.Awake();
	}
	
	void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		// Only reaching CrossLine records a time; other player states are ignored.
		if ( playerState == PlayerStateEnum.CrossLine )
		{
			float attempt = playerManager.GetAttempt();
			
			// Outside wifi play the attempt goes to the current player. In wifi play the server
			// always files it under PlayerOne and a client under PlayerTwo, then sends it to the
			// peer.
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
			{
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayer);
			}
			else if (IsServer)
			{
				//Consolidate score, send score to temp (opponent) score.
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayerEnum.PlayerOne);
				//Networking, send the fact that you've won the attempt to the other player.
				networkManager.SendRegisterNewAttempMessage(attempt, CurrentPlayerEnum.PlayerOne);	
			}
			else
			{
				//Consolidate score, send score to temp (opponent) score.
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayerEnum.PlayerTwo);
				//Networking, send the fact that you've won the attempt to the other player.
				networkManager.SendRegisterNewAttempMessage(attempt, CurrentPlayerEnum.PlayerTwo);	
			}
			
			// Saveability is re-evaluated after each recorded attempt.
			GameInSaveableState = GameIsInSaveableStateSingle();
		}
	}
	
	void OnGuiSpriteLoaded()
	{
		if (GameModeSingleton.Instance.LoadSavedGame)
		{
			LoadGameState();
			// The attempt counter resumes at the number of saved PlayerOne attempts; for example,
			// 3 saved attempts give GameAttempt 3.
			GameAttempt = scoreManager.AttemptsDictionaryMulti[ CurrentPlayerEnum.PlayerOne ].Count;
			CurrentGameState = GameState.PreGame;
		}
		else
		{
			//Assumes the GUI will be autoloaded in the correct multiplayer
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				// In wifi play only the server starts the flow here; a client does not transition
				// on GUI load.
				if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
				{
					TransitionGameState();
				}
			}
			else
			{
				TransitionGameState();
			}
		}
		
		// Unpauses on every path once the GUI is ready.
		ChangePauseState(false);
	}
	
	protected void OnGameStateChanged(GameState gameState)
	{
		if ( gameState == GameState.Selection )
		{
			// Selection and NewGame both advance automatically after the base coroutine's delay;
			// NewGame first zeroes the attempt count.
			StartCoroutine(DelayThenTransitionGameState());
		}
		else if ( gameState == GameState.NewGame )
		{
			GameAttempt = 0;
			StartCoroutine(DelayThenTransitionGameState());
		}
	}
	
	public void NewSingleTouchInput()
	{
		// Taps are handled only outside wifi play or on the server, and are ignored while
		// JustChangedState is set.
		if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
		{
			if ( !JustChangedState )
			{
				// Countdown also waits for the player's starting animations to finish; taps in all
				// other states are ignored.
				if ( CurrentGameState == GameState.PreGame || 
					(CurrentGameState == GameState.Countdown && playerManager.StartingAnimationsFinished) || 
					CurrentGameState == GameState.PostGame )
				{
					TransitionGameState();
				}
			}	
		}
	}
	
	/// <summary>
	/// These explicit implementations route IGameManager calls to the inherited members of the same
	/// name.
	/// </summary>
	void IGameManager.ChangePauseStatus(bool pause) { ChangePauseStatus(pause); }
	void IGameManager.TransitionGameState() { TransitionGameState(); }
	void IGameManager.JustLoadMainMenu() { JustLoadMainMenu(); }
	void IGameManager.SaveGameState() { SaveGameState(); }
	void IGameManager.SendPlayerReadyToContinueMessage() { SendPlayerReadyToContinueMessage(); }
	
	bool IGameManager.IsServer { get{return IsServer;} set{IsServer = value;} }
	GameState IGameManager.CurrentGameState { get{return CurrentGameState;} }
	CurrentPlayerEnum IGameManager.CurrentPlayer { get{return CurrentPlayer;} }
	bool IGameManager.GameInSaveableState { get{return GameInSaveableState;} set{GameInSaveableState=value;} }
	bool IGameManager.JustChangedState { get{return JustChangedState;} }
	bool IGameManager.NetworkHimReadyToContinue { get{return NetworkHimReadyToContinue;} set{NetworkHimReadyToContinue=value;} }
	bool IGameManager.NetworkMeReadyToContinue { get{return NetworkMeReadyToContinue;} set{NetworkMeReadyToContinue=value;} }
	
	/// <summary>
	/// Handlers added through the interface land on the same GameStateChanged event this class
	/// subscribes to in Awake.
	/// </summary>
	event GameStateChangedEventHandler IGameManager.GameStateChanged
	{
		add {
			GameStateChanged += value;
		}
		remove {
			GameStateChanged -= value;
		}
	}
}
