/*
 * Holds the current session's choices in one lazily created shared object: game mode, players,
 * selected event, network mode, and per-player stats and scores. It maps each EventEnum to its
 * attempt type, its need for hand colliders and its scene name. It also drives a pentathlon
 * sequence: SetUpForPentathlon starts at EventList[0], and each MoveToNextEvent then advances the
 * index, sets CurrentEvent and loads that event's scene. Loading and saving of options is passed
 * straight to GameOptionsSingleton.
 */
using System;
using System.Collections.Generic;
using Common.InGame;
using UnityEngine;

public class GameModeSingleton 
{
    #region Singleton
    private static GameModeSingleton instance;

    public static GameModeSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameModeSingleton();
            }
            return instance;
        }
    }
    #endregion

    #region PlayerPrefs Methods
    /// <summary>
    /// Delegates to the options object, which reads PlayerPrefs only on its first call.
    /// </summary>
    public void LoadValues()
	{
		GameOptionsSingleton.Instance.LoadValues();
	}

	public void SaveValues()
	{
		GameOptionsSingleton.Instance.SaveValues();
	}
	#endregion

	#region Properties
	private bool loadSavedGame;
	public bool LoadSavedGame
	{
		get
		{
			return loadSavedGame;
		}
		set
		{
			loadSavedGame = value;
		}
	}

	public bool ReturnToErrorScreen { get; set; }
	public string ErrorMessageToShow { get; set; }

    private GameMode currentGameMode = GameMode.SingleEvent;
    public GameMode CurrentGameMode
    {
        get
        {
            return currentGameMode;
        }
        set
        {
            currentGameMode = value;
        }
    }

	private CurrentPlayerEnum currentPlayer;
	public CurrentPlayerEnum CurrentPlayer 
	{
		get {
			return currentPlayer;
		}
		set {
			currentPlayer = value;
		}
	}

	private PlayerMode currentPlayerMode;
	public PlayerMode CurrentPlayerMode 
	{
		get {
			return currentPlayerMode;
		}
		set {
			currentPlayerMode = value;
		}
	}

	private EventEnum currentEvent;
	public EventEnum CurrentEvent {
		get {
			return currentEvent;
		}
		set {
			currentEvent = value;
		}
	}

	private NetworkModeEnum networkMode;
	public NetworkModeEnum NetworkMode {
		get {
			return networkMode;
		}
		set {
			networkMode = value;
		}
	}

	public EventType CurrentEventType
	{
		get
		{
			// The six field and jumping events allow several attempts and the four track events
			// allow one. Any other EventEnum value throws, so CurrentEvent must already hold one
			// of these ten before this is read.
			switch (this.CurrentEvent)
			{
				case EventEnum.Highjump: 
				case EventEnum.Discus:
				case EventEnum.Longjump:
				case EventEnum.Javelin:
				case EventEnum.Shotput:
				case EventEnum.Polevault: 
					return EventType.MultiAttempt;
				case EventEnum.HundredMetres:
				case EventEnum.FifteenHundred:
				case EventEnum.FourHundredMetres:
				case EventEnum.Hurdles: 
					return EventType.SingleAttempt;
				default:
					throw new Exception("Invalid Event Type");
			}
		}
	}

	// some of the events don't need colliders for hands, this property tells us if we need to determine wheather a player
	// is hitting a hand to start with legs, it avoids having lots of open collider code all over the shop
	public bool CollidersNeededForEvent
	{
		// Any value not listed throws instead of returning false, so new events must be added to
		// one of the two groups.
		get
		{
			switch (this.CurrentEvent)
			{
			case EventEnum.Highjump: 
			case EventEnum.Hurdles: 
			case EventEnum.Polevault: 
				return true;
			case EventEnum.Discus:
			case EventEnum.Longjump:
			case EventEnum.HundredMetres:
			case EventEnum.Javelin:
			case EventEnum.FifteenHundred:
			case EventEnum.Shotput:
			case EventEnum.FourHundredMetres:
				return false;
			default:
				throw new Exception("Invalid Event Type");
			}
		}
	}

	public bool IsCharacterMale()
	{
		// The model comes from whichever player is current. PlayerTwoStats returns null when
		// unset, so with PlayerTwo current and no stats assigned, reading Model throws a
		// NullReferenceException.
		CharacterModel model = CurrentPlayer == CurrentPlayerEnum.PlayerOne ? PlayerOneStats.Model : PlayerTwoStats.Model;
		switch (model) {
			case CharacterModel.Pectorius:
			case CharacterModel.Brutus:
			case CharacterModel.Grandpa:
				return true;
			case CharacterModel.Chick1:
			case CharacterModel.Chick2:
				return false;
			default:
				throw new Exception("Player Model not defined");
			}
	}
	#endregion


	#region MiniGame Properties
	// mini game specific
	private List<float> pentathlonScoresPlayerOne = new List<float>();
	/// <summary>
	/// SetUpForPentathlon replaces both score lists with new empty ones, so earlier scores are
	/// dropped at the start of each pentathlon.
	/// </summary>
	public List<float> PentathlonScoresPlayerOne 
	{
		get {
			return pentathlonScoresPlayerOne;
		}
		set {
			pentathlonScoresPlayerOne = value;
		}
	}

	private List<float> pentathlonScoresPlayerTwo = new List<float>();
	public List<float> PentathlonScoresPlayerTwo 
	{
		get {
			return pentathlonScoresPlayerTwo;
		}
		set {
			pentathlonScoresPlayerTwo = value;
		}
	}

	private List<EventEnum> eventList;	
	public List<EventEnum> EventList 
	{
		get {
			return eventList;
		}
		set {
			eventList = value;
		}
	}

	private CharacterStatistics playerOneStats;
	public CharacterStatistics PlayerOneStats 
	{
		get 
		{
			if (playerOneStats == null)
			{
				return new CharacterStatistics(CharacterModel.Pectorius, "TESTING"); // temporary
			}
			return playerOneStats;
		}
		set 
		{
			playerOneStats = value;
		}
	}

	private CharacterStatistics playerTwoStats;
	public CharacterStatistics PlayerTwoStats {
		get {
			return playerTwoStats;
		}
		set {
			playerTwoStats = value;
		}
	}

	private Dictionary<int,ValueSuccessAttempt> playerOneScoreMulti;
	public Dictionary<int,ValueSuccessAttempt> PlayerOneScoreMulti {
		get {
			return playerOneScoreMulti;
		}
		set {
			playerOneScoreMulti = value;
		}
	}

	private Dictionary<int,ValueSuccessAttempt> playerTwoScoreMulti;
	public Dictionary<int,ValueSuccessAttempt> PlayerTwoScoreMulti {
		get {
			return playerTwoScoreMulti;
		}
		set {
			playerTwoScoreMulti = value;
		}
	}
	#endregion

	#region MiniGame Methods
	/// <summary>
	/// These names go to Application.LoadLevel by MoveToNextEvent, so each must match a scene name
	/// included in the build.
	/// </summary>
	public string GetEventSceneString(EventEnum eventEnum)
	{
		switch (eventEnum) 
		{
			case EventEnum.Highjump: return "Highjump Scene";
			case EventEnum.Discus: return "Discus Scene";
			case EventEnum.Longjump: return "Longjump Scene";
			case EventEnum.HundredMetres: return "One Hundred Scene";
			case EventEnum.FourHundredMetres: return "Four Hundred Scene";
			case EventEnum.FifteenHundred: return "Fifteen Hundred Scene";
			case EventEnum.Hurdles: return "Hurdles Scene";
			case EventEnum.Javelin: return "Javelin Scene";
			case EventEnum.Polevault: return "Pole Vault Scene";
			case EventEnum.Shotput: return "ShotPut Scene";
			default: throw new Exception("Invalid Event Enum in GetEventSceneString");
		}
	}

	/// <summary>
	/// Position in EventList of the pentathlon event now being played; SetUpForPentathlon resets it
	/// to 0.
	/// </summary>
	internal int currentEventIndex;
	internal void MoveToNextEvent()
	{
		// The index is incremented before the list is read, so it must stay below EventList.Count.
		// With five events, the fourth call from index 0 reaches index 4, and a fifth call throws
		// ArgumentOutOfRangeException before any scene loads.
		currentEventIndex++;
		CurrentEvent = Instance.EventList[currentEventIndex];
		Application.LoadLevel(GetEventSceneString(CurrentEvent));
	}

	public bool IsLastEvent 
	{
		get 
		{
			// Index 4 is the fifth entry, so this becomes true after SetUpForPentathlon and four
			// MoveToNextEvent calls.
			return currentEventIndex == 4;
		}
	}

	internal void SetUpForPentathlon()
	{
		Debug.Log("SetUpForPentathlon()");
		currentEventIndex = 0;
		// EventList must already be assigned with at least one entry, or this throws. Unlike
		// MoveToNextEvent, no scene is loaded here.
		CurrentEvent = Instance.EventList[0];
		// A capacity of 5 only reserves space, so both new lists start with Count 0.
		PentathlonScoresPlayerOne = new List<float>(5);
		PentathlonScoresPlayerTwo = new List<float>(5);
	}
	#endregion

}
