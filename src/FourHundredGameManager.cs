using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;
using FourHundredEvent;


/// <summary>
/// Event game flow: records the race time when the runner crosses the line and moves the game
/// between phases on touch input.
/// </summary>
public class FourHundredGameManager : GameManagerBase, IGameManager
{
	private IFourHundredPlayerManager playerManager;
	
	//Referencing the events network manager class
	private FourHundredNetworkManager networkManager;
	
	//Referencing the events gui manager
	private FourHundredGuiManager guiManager;
	
	//Referencing the guisprite ui component
	private IGuiSpriteUiManager guiSpriteComponent;

	protected void Awake()
	{
		playerManager = SingletonManager.GetPlayerManager();
		guiSpriteComponent = SingletonManager.GetGuiSpriteUIComponent();
		
		guiManager = SingletonManager.GetFourHundredGuiManager();
		networkManager = SingletonManager.GetFourHundredNetworkManager();
		//Assigning the Network manager
		baseNetworkManager = networkManager;
				
		GameStateChanged += OnGameStateChanged;
		guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
		
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		base.Awake();
	}
	
	void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		// The race time is taken the moment the line is crossed.
		if ( playerState == PlayerStateEnum.CrossLine )
		{
			float attempt = playerManager.GetAttempt();
			
			if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
			{
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayer);
			}
			else if (IsServer)
			{
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayerEnum.PlayerOne);
				networkManager.SendRegisterNewAttempMessage(attempt, CurrentPlayerEnum.PlayerOne);	
			}
			else
			{
				scoreManager.RegisterNewAttemptSingle(attempt, CurrentPlayerEnum.PlayerTwo);
				networkManager.SendRegisterNewAttempMessage(attempt, CurrentPlayerEnum.PlayerTwo);	
			}
			
			GameInSaveableState = GameIsInSaveableStateSingle();
		}
	}
	
	void OnGuiSpriteLoaded()
	{
		if (GameModeSingleton.Instance.LoadSavedGame)
		{
			LoadGameState();
			//count the number of attempts
			GameAttempt = scoreManager.AttemptsDictionaryMulti[ CurrentPlayerEnum.PlayerOne ].Count;
			CurrentGameState = GameState.PreGame;
		}
		else
		{
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				// Only the server starts the state flow; the client follows the server.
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
		
		ChangePauseState(false);
	}
	
	protected void OnGameStateChanged(GameState gameState)
	{
		if ( gameState == GameState.Selection )
		{
			StartCoroutine(DelayThenTransitionGameState());
		}
		else if ( gameState == GameState.NewGame )
		{
			GameAttempt = 0;
			StartCoroutine(DelayThenTransitionGameState());
		}
	}
	
	/// <summary>
	/// called from the single touch input manager to register new input (touch)
	/// </summary>
	public void NewSingleTouchInput()
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
		{
			if ( !JustChangedState )
			{
				if ( CurrentGameState == GameState.PreGame || 
					(CurrentGameState == GameState.Countdown && playerManager.StartingAnimationsFinished) || 
					CurrentGameState == GameState.PostGame )
				{
					TransitionGameState();
				}
			}	
		}
	}
	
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
