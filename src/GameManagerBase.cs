/*
 * Drives one event's game-state machine and keeps the current player, attempt count, pause flags
 * and saved progress in step with the shared GameModeSingleton. Awake loads stored mode values,
 * fetches the score manager and subscribes to its own state-change event. Each TransitionGameState
 * call then moves CurrentGameState one step along None or LoadGame, PreGame, Selection, Countdown,
 * InGame and PostGame, then EventSummary and, in a pentathlon, PentathlonSummary and LoadingEvent.
 * In Wi-Fi play the server side sends each new state to its peer, and in multi-attempt events the
 * two devices swap server and client roles after every turn. Saving writes scores and player stats
 * through SaveLoadManager and then loads the main menu; loading reads them back and leaves the
 * state at LoadGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.InGame;
using System;
using Common.InGameInterfaces;

public abstract class GameManagerBase : ManagerBase
{
	/// <summary>
	/// Readiness flags for the remote side and for this device; this class only exposes them, and
	/// SendPlayerReadyToContinueMessage does not change them.
	/// </summary>
	public bool NetworkHimReadyToContinue { get; set; }
	public bool NetworkMeReadyToContinue { get; set; }

	protected IScoreManager scoreManager;
	/// <summary>
	/// Used only in MultiplayerWifi mode; every network call in this class checks that mode first,
	/// except SendPlayerReadyToContinueMessage.
	/// </summary>
	public INetworkManager baseNetworkManager;
	private GameState currentGameState;
	/// <summary>
	/// True for Constants.JustChangedModeDelay seconds after a state change, set and cleared by
	/// JustChangedStateTimer.
	/// </summary>
	private bool justChangedState;
	private int gameAttempt;
	public event GameStateChangedEventHandler GameStateChanged;
	/// <summary>
	/// The role is kept in GameModeSingleton, not on this object, so any other code reading
	/// NetworkMode sees the same value; assigning false always selects Client.
	/// </summary>
	public bool IsServer
	{
		get
		{
			return GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server;
		}
		set
		{
			if (value == true)
			{
				GameModeSingleton.Instance.NetworkMode = NetworkModeEnum.Server;
			}
			else
			{
				GameModeSingleton.Instance.NetworkMode=NetworkModeEnum.Client;
			}

		}
	}
	public bool GameInSaveableState {get;set;}

	/// <summary>
	/// Run with StartCoroutine, it returns at once and the transition happens after the next
	/// physics step.
	/// </summary>
	protected IEnumerator DelayThenTransitionGameState()
	{

		yield return new WaitForFixedUpdate();
		if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)  || IsServer)
		{ //For online local game,server does not transition, only when he gets the updated client data.
			TransitionGameState();
		}

	}

	/// <summary>
	/// The setter ignores an assignment of the current value, so a repeated state produces no
	/// event, log line or timer. Subscribers run synchronously inside the setter, before any
	/// network message the caller sends afterwards. With no subscribers the value is still stored,
	/// but no log or JustChangedState window follows.
	/// </summary>
	public GameState CurrentGameState
	{
		get { return currentGameState; }
		protected set
		{
			if (this.currentGameState != value)
			{
				this.currentGameState = value;
				if (GameStateChanged != null)
				{
					print("Changing Game State to " + this.currentGameState);
					this.GameStateChanged(this.currentGameState);
					StartCoroutine(JustChangedStateTimer());
				}
			}
		}
	}

	public bool JustChangedState
	{
		get { return justChangedState; }
		set { justChangedState = value; }
	}

	/// <summary>
	/// Each state change starts its own coroutine; WaitForSeconds counts scaled time, so the window
	/// lasts longer while the time scale is reduced.
	/// </summary>
	IEnumerator JustChangedStateTimer()
	{
		this.JustChangedState = true;
		yield return new WaitForSeconds(Constants.JustChangedModeDelay);
		this.JustChangedState = false;
	}

	// Use this for initialization
	protected void Awake()
	{
		// Stored mode values are loaded before this object reads anything else from
		// GameModeSingleton.
		GameModeSingleton.Instance.LoadValues();

		scoreManager = CommonSingletonManager.GetScoreManager();
		// Subscribing here, before Start and before any transition, is what lets entering PreGame
		// set GameInSaveableState.
		GameStateChanged += GameManagerBase_GameStateChanged;
	}
	// Use this for initialization
	protected void Start()
	{
		// Network events are switched on here, and switched off in ReturnToMainMenu and when
		// PentathlonSummary moves to LoadingEvent.
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
		baseNetworkManager.ManageNetworkEvents(true); 
		}
	}

	/// <summary>
	/// PreGame is reached from both NewGame and LoadGame; nothing in this class sets the flag back
	/// to false.
	/// </summary>
	void GameManagerBase_GameStateChanged(GameState gameState)
	{
		if (gameState == GameState.PreGame)
		{
			this.GameInSaveableState = true;
		}
	}


	/// <summary>
	/// Only attempts equal to 3 is examined. For that value, single-player games and local games on
	/// player two's turn give false; any other attempts value or mode gives true. Example: single
	/// player with attempts 2 gives true, with attempts 3 gives false.
	/// </summary>
	protected bool GameIsInSaveableStateMulti(int attempts)
	{
		//For 3rd attempt it is 1, so allow only for non local, and local only player1.
		if (attempts == 3)
		{
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
			{
				return false;
			}

			if ((GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal) && (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerTwo))
				return false;
		}
		return true;
	}
	/// <summary>
	/// Returns false for single player, for local play on player two's turn and for Wi-Fi play, and
	/// true otherwise, for example local play on player one's turn.
	/// </summary>
	protected bool GameIsInSaveableStateSingle()
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
		{
			return false;
		}

		if ((GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal) && (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerTwo))
			return false;

		if ((GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi))
			return false;

		return true;
	}

	/// <summary>
	/// Mode values are saved on every quit. Game state is saved only once PreGame has been reached,
	/// and SaveGameState still ends by requesting the main menu scene.
	/// </summary>
	void OnApplicationQuit()  //Will get only called when app is quit.
	{
		GameModeSingleton.Instance.SaveValues();
		if (GameInSaveableState)
			SaveGameState();

	}

	protected void ChangePauseState(bool paused)
	{
		// FindObjectsOfType returns only active objects, so managers on inactive objects keep
		// their old Paused value. This manager is found too, since it derives from ManagerBase.
		foreach (ManagerBase item in GameObject.FindObjectsOfType(typeof(ManagerBase)))
		{
			item.Paused = paused;
		}
	}

	/// <summary>
	/// Passes the flag unchanged to ChangePauseState.
	/// </summary>
	public void ChangePauseStatus(bool pause)
	{
		if (pause)
		{ //If game is to be paused.

			ChangePauseState(true);
		}
		else
		{
			ChangePauseState(false);
		}
	}

	/// <summary>
	/// In Wi-Fi play, network events are switched off and the GameKit session is invalidated before
	/// the scene changes.
	/// </summary>
	virtual public void ReturnToMainMenu()
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			baseNetworkManager.ManageNetworkEvents(false);
			GameKitBinding.invalidateSession();
		}

		JustLoadMainMenu();
	}
	/// <summary>
	/// Setting LoadingEvent first lets GameStateChanged subscribers react before the scene is
	/// replaced. Unlike ReturnToMainMenu, no network teardown happens here. The scene name must
	/// match a scene in the build.
	/// </summary>
	public void JustLoadMainMenu()
	{
		CurrentGameState = GameState.LoadingEvent;
		// A game left in player two's turn must not hand that turn to the next game.
		CurrentPlayer = CurrentPlayerEnum.PlayerOne;

		Application.LoadLevel("Main Menu Scene");
	}


	/// <summary>
	/// The order is fixed: first the presence flag, then event scores for the game mode, then stats
	/// for the player from GetCurrentPlayer. A pentathlon stores both its current event and its
	/// totals; any other game mode writes only the flag and the stats. Ending with a scene load
	/// means calling this leaves the game scene.
	/// </summary>
	public void SaveGameState()
	{
		PlayerPrefs.SetString(Constants.SavedGameIsPresent, "yes");
		if (GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent)
		{
			SaveGameStateSingleEvent();
		}
		else if (GameModeSingleton.Instance.CurrentGameMode == GameMode.Pentathlon)
		{
			SaveGameStateSingleEvent();
			SaveGameStatePentathlon();
		}
		//tab all the player specific variables.
		CurrentPlayerEnum currentPlayer = GetCurrentPlayer();
		SaveLoadManager.SaveGameStats(currentPlayer);

		Application.LoadLevel("Main Menu Scene");
	}
	/// <summary>
	/// Before and during a turn the current player is returned. From PostGame through LoadingEvent
	/// the other player is returned, so the saved stats name the other player once a turn has
	/// finished. Example: PlayerTwo in EventSummary gives PlayerOne. Single player always gives
	/// PlayerOne, and any unlisted state throws.
	/// </summary>
	private CurrentPlayerEnum GetCurrentPlayer()
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
		{
			return CurrentPlayerEnum.PlayerOne;
		}
		switch (this.CurrentGameState)
		{
			case GameState.None:
			case GameState.NewGame:
			case GameState.LoadGame:
			case GameState.PreGame:
			case GameState.Selection:
			case GameState.Countdown:
			case GameState.InGame:
				return GameModeSingleton.Instance.CurrentPlayer;
			case GameState.PostGame:
			case GameState.EventSummary:
			case GameState.PentathlonSummary:
			case GameState.LoadingEvent:
				if (GameModeSingleton.Instance.CurrentPlayer == CurrentPlayerEnum.PlayerOne)
				{
					return CurrentPlayerEnum.PlayerTwo;
				}
				else
				{
					return CurrentPlayerEnum.PlayerOne;
				}
		}
		throw new Exception("Invalid game state");
	}
	/// <summary>
	/// Per-attempt scores are saved only for multi-attempt events: player one in single player,
	/// both players in local play. Single-attempt events and Wi-Fi play save nothing here. The
	/// dictionary lookup requires an entry for each player saved.
	/// </summary>
	private void SaveGameStateSingleEvent()
	{
		if (GameModeSingleton.Instance.CurrentEventType == EventType.MultiAttempt)
		{
			//Only save the score of player one if player is single player or if multi player
			if (GameModeSingleton.Instance.CurrentPlayerMode== PlayerMode.SinglePlayer)
			{
				SaveLoadManager.SaveState_PlayerEventScoresMulti(scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne], GameModeSingleton.Instance.CurrentEvent, CurrentPlayerEnum.PlayerOne);
			}
			else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
			{
				SaveLoadManager.SaveState_PlayerEventScoresMulti(scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne], GameModeSingleton.Instance.CurrentEvent, CurrentPlayerEnum.PlayerOne);
				SaveLoadManager.SaveState_PlayerEventScoresMulti(scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerTwo], GameModeSingleton.Instance.CurrentEvent, CurrentPlayerEnum.PlayerTwo);
			}
		}
	}
	/// <summary>
	/// The event list is saved in every player mode, including Wi-Fi. Pentathlon scores are saved
	/// only for single player and local play.
	/// </summary>
	private void SaveGameStatePentathlon()
	{
		SaveLoadManager.SaveState_PentathlonEvents(GameModeSingleton.Instance.EventList);

		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
		{
			SaveLoadManager.SaveState_PlayerPentathlonScores(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PentathlonScoresPlayerOne);
		}
		else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
		{
			SaveLoadManager.SaveState_PlayerPentathlonScores(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PentathlonScoresPlayerOne);
			SaveLoadManager.SaveState_PlayerPentathlonScores(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PentathlonScoresPlayerTwo);
		}
	}
	/// <summary>
	/// Reads back what SaveGameState wrote for the current game mode, then sets LoadGame so that
	/// the next TransitionGameState goes to PreGame. It also clears LoadSavedGame.
	/// </summary>
	protected void LoadGameState()
	{
		if (GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent)
		{
			LoadGameStateSingleEvent();
		}
		else if (GameModeSingleton.Instance.CurrentGameMode == GameMode.Pentathlon)
		{
			LoadGameStateSingleEvent();
			LoadGameStatePentathlon();
		}
		CurrentGameState = GameState.LoadGame;
		GameModeSingleton.Instance.LoadSavedGame = false;
	}


	/// <summary>
	/// The score dictionary is replaced, not merged, so attempts the score manager already held are
	/// discarded. The score manager and GameModeSingleton receive the same dictionary objects, so a
	/// change made through one is seen through the other.
	/// </summary>
	private void LoadGameStateSingleEvent()
	{
		//First load the saved data from last saved time.
		//Loading the existing saved score of the event
		scoreManager.AttemptsDictionaryMulti = new Dictionary<CurrentPlayerEnum, Dictionary<int, ValueSuccessAttempt>>();
		EventEnum eventEnum = GameModeSingleton.Instance.CurrentEvent;
		Dictionary<int, ValueSuccessAttempt> playerOneScoresMulti = SaveLoadManager.LoadState_PlayerEventScoresMulti(eventEnum, CurrentPlayerEnum.PlayerOne);
		GameModeSingleton.Instance.PlayerOneScoreMulti = playerOneScoresMulti;
		scoreManager.AttemptsDictionaryMulti.Add(CurrentPlayerEnum.PlayerOne, playerOneScoresMulti);
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
		{
			Dictionary<int, ValueSuccessAttempt> playerTwoScoresMulti = SaveLoadManager.LoadState_PlayerEventScoresMulti(eventEnum, CurrentPlayerEnum.PlayerTwo);
			GameModeSingleton.Instance.PlayerTwoScoreMulti = playerTwoScoresMulti;
			scoreManager.AttemptsDictionaryMulti.Add(CurrentPlayerEnum.PlayerTwo, playerTwoScoresMulti);
		}
	}
	/// <summary>
	/// Example for the event index below: two finished events leave two scores, so
	/// currentEventIndex becomes 2, the third event counting from zero.
	/// </summary>
	private void LoadGameStatePentathlon()
	{
		GameModeSingleton.Instance.EventList = SaveLoadManager.LoadState_PentathlonEvents();

		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
		{
			GameModeSingleton.Instance.PentathlonScoresPlayerOne = SaveLoadManager.LoadState_PlayerPentathlonScores(CurrentPlayerEnum.PlayerOne);
		}
		else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
		{
			GameModeSingleton.Instance.PentathlonScoresPlayerOne = SaveLoadManager.LoadState_PlayerPentathlonScores(CurrentPlayerEnum.PlayerOne);
			GameModeSingleton.Instance.PentathlonScoresPlayerTwo = SaveLoadManager.LoadState_PlayerPentathlonScores(CurrentPlayerEnum.PlayerTwo);
		}
		// Each finished event added its points, so their count is the current event's index.
		GameModeSingleton.Instance.currentEventIndex = GameModeSingleton.Instance.PentathlonScoresPlayerOne.Count;
	}

	/// <summary>
	/// Reads and writes GameModeSingleton directly, so any change made here is seen by all other
	/// code using the singleton.
	/// </summary>
	public CurrentPlayerEnum CurrentPlayer
	{
		get { return GameModeSingleton.Instance.CurrentPlayer; }
		set { GameModeSingleton.Instance.CurrentPlayer = value; }
	}
	/// <summary>
	/// Counts rounds, not turns. It rises on leaving Selection while player one is current, and
	/// PostGame compares it with the allowed attempts. Nothing in this class resets it.
	/// </summary>
	public int GameAttempt
	{
		get { return gameAttempt; }
		set
		{ gameAttempt = value; }
	}
	/// <summary>
	/// Advances one step per call from the current state; LoadingEvent leaves everything unchanged.
	/// In Wi-Fi play the debug message names the state being left, and the server sends each new
	/// state so the client can follow.
	/// </summary>
	public void TransitionGameState()
	{
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			baseNetworkManager.SendDebugMessage("Transitioning Game State from : " + CurrentGameState);
		}

		if ((this.CurrentGameState == GameState.None))
		{
			CurrentGameState = GameState.NewGame;
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (CurrentGameState == GameState.NewGame)
		{
			CurrentGameState = GameState.PreGame;
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (CurrentGameState == GameState.LoadGame)
		{
			CurrentGameState = GameState.PreGame;
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (this.CurrentGameState == GameState.PreGame)
		{
			CurrentGameState = GameState.Selection;
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (this.CurrentGameState == GameState.Selection)
		{
			// Example in local play: GameAttempt becomes 1 when player one leaves Selection and
			// stays 1 while player two plays, so one attempt covers a full round.
			if (CurrentPlayer == CurrentPlayerEnum.PlayerOne)
				this.GameAttempt++;
			CurrentGameState = GameState.Countdown;

			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (CurrentGameState == GameState.Countdown)
		{
			CurrentGameState = GameState.InGame;

			//for online play, server lets client know it has transitioned. So client will transition to next state.
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (CurrentGameState == GameState.InGame)
		{
			CurrentGameState = GameState.PostGame;

			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}
		}
		else if (CurrentGameState == GameState.PostGame)
		{
			// A multi-attempt event allows three rounds and every other event type allows one.
			// GameAttempt already includes the round just played.
			int attempts;
			if (GameModeSingleton.Instance.CurrentEventType == EventType.MultiAttempt)
			{
				attempts = 3;
			}
			else
			{
				attempts = 1;
			}

			//For multiplayer local or for single player.
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
			{
				// Example with three attempts: after the first round GameAttempt is 1, so play
				// returns to Selection; after the third it is 3, and EventSummary follows.
				if (GameAttempt < attempts)
				{
					CurrentGameState = GameState.Selection;
				}
				else
				{
					CurrentGameState = GameState.EventSummary;
				}

			}
			else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
			{
				// Player one hands over to player two with no round check. The check runs only
				// after player two's turn, which also resets the player to one. Example with one
				// attempt: player one plays (GameAttempt 1), then player two, then 1 < 1 fails and
				// EventSummary follows.
				if (CurrentPlayer == CurrentPlayerEnum.PlayerOne)
				{
					CurrentPlayer = CurrentPlayerEnum.PlayerTwo;
					CurrentGameState = GameState.Selection;
				}
				else
				{
					CurrentPlayer = CurrentPlayerEnum.PlayerOne;
					if (GameAttempt < attempts)
					{
						CurrentGameState = GameState.Selection;
					}
					else
					{
						CurrentGameState = GameState.EventSummary;
					}
				}
			}
			//Server or Client.
			else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				//For multiattempt .
				if (GameModeSingleton.Instance.CurrentEventType == EventType.MultiAttempt)
				{
					//if current player is one, make current player two.
					if (CurrentPlayer == CurrentPlayerEnum.PlayerOne)
					{
						// After every turn in a multi-attempt event, each device flips its role.
						// The former server clears IsServer before setting Selection and sends the
						// message without the usual server check.
						CurrentPlayer = CurrentPlayerEnum.PlayerTwo;
						
						//I am server, will be client after this. Cannot move to selection since player select card is missing
						if (IsServer) 
						{
							IsServer = false;  //This will transition to selection state of client.
							CurrentGameState = GameState.Selection;
							//In client sneding the transition message is not doing anything.

							baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
						}
						else
						{
							//I am client, will be server after this.
							IsServer = true;
							CurrentGameState = GameState.Selection;
						}

					}
					else
					{ //This is client, increment attempts and move to selection.
						
					// After player two's turn, the round count chooses between another Selection
					// for player one and the summary. Roles flip in every branch below.
					if (GameAttempt < attempts)
						{
							CurrentPlayer = CurrentPlayerEnum.PlayerOne;
						
						
						//I am server, will be client after this. Cannot move to selection since player select card is missing
						if (IsServer) 
						{
							baseNetworkManager.SendTransitionGameStateMessage(GameState.Selection);
								IsServer = false;  //This will transition to selection state of client, after this process.
								CurrentGameState = GameState.Selection;
								//In client sneding the transition message is not doing anything.
							
						}
						else
						{
							//I am client, will be server after this.
							IsServer = true;
							CurrentGameState = GameState.Selection;
						}
					} //if attempts completed, move to event sumamry.
					else if (IsServer)
					{
						IsServer = false;
						baseNetworkManager.SendTransitionGameStateMessage(GameState.Selection);
						CurrentGameState = GameState.EventSummary;
					}
					else
					{
						IsServer = true;
						CurrentGameState = GameState.EventSummary;
					}
					}
				}
				//For single attempt.
				else if (GameModeSingleton.Instance.CurrentEventType == EventType.SingleAttempt)
				{
					// Single-attempt events neither switch players nor flip roles here; both sides
					// go straight to EventSummary.
					if (IsServer)
					{
						baseNetworkManager.SendTransitionGameStateMessage(GameState.Selection);
						CurrentGameState = GameState.EventSummary;
					}
					else
					{
						CurrentGameState = GameState.EventSummary;
					}
				}
			}
		}
		else if (CurrentGameState == GameState.EventSummary)
		{
			// Every new event, and every pentathlon summary, therefore starts with player one.
			CurrentPlayer = CurrentPlayerEnum.PlayerOne;
			if (GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent)
			{
				CurrentGameState = GameState.NewGame;
				}
			else if (GameModeSingleton.Instance.CurrentGameMode == GameMode.Pentathlon)
			{
				CurrentGameState = GameState.PentathlonSummary;
				}
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
				}
			}
		else if (CurrentGameState == GameState.PentathlonSummary)
		{

			// Network events are switched off before the state changes. The server still sends
			// LoadingEvent afterwards.
			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
			{
				baseNetworkManager.ManageNetworkEvents(false);

			}
			this.CurrentGameState = GameState.LoadingEvent;

			// Subscribers have already handled LoadingEvent before MoveToNextEvent is called.
			GameModeSingleton.Instance.MoveToNextEvent();

			if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
			{
				baseNetworkManager.SendTransitionGameStateMessage(CurrentGameState);
			}

		}

	}

	/// <summary>
	/// Unlike the other network calls in this class, this has no Wi-Fi mode check, so
	/// baseNetworkManager must be assigned when it is called.
	/// </summary>
	public void SendPlayerReadyToContinueMessage()
	{

		baseNetworkManager.SendPlayerReadyToContinueMessage();
	}
}
