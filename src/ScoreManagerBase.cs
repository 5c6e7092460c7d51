/*
 * Tracks each player's attempts in an event, reports results to the game-center manager and the
 * save system, and settles totals when the game state changes. Attempts live in
 * AttemptsDictionaryMulti (numbered attempts per player, with success flags) or in
 * AttemptsDictionarySingle (one value per player), depending on the event type. OnGameStateChanged
 * rebuilds these on NewGame or PreGame. On EventSummary it stores totals, saves high scores,
 * awards wifi win achievements and appends pentathlon scores, and it settles the pentathlon after
 * the last event. Subclasses supply the totals, strings, key prefixes and achievement rules
 * through the virtual and abstract members.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.InGame;
using Common.InGameInterfaces;

/// <summary>
/// Signature matching OnGameStateChanged, for handlers that receive the new GameState.
/// </summary>
public delegate void GameStateChangedHandler(GameState gameState);

public abstract class ScoreManagerBase : ManagerBase, IScoreManager
{
	/// <summary>
	/// Not assigned in this class; it must be set before OnGameStateChanged gets past its NewGame
	/// and PreGame checks, which are the only branches that don't read it.
	/// </summary>
	protected IGameManager gameManager;
	protected PlayerStatManagerBase playerStats;
    /// <summary>
    /// Looked up by type in Awake and null if no such object exists.
    /// </summary>
    protected MyGameCenterManager myGameCenter;

	/// <summary>
	/// The outer key is the player and the inner key the attempt number. PlayerOne always has an
	/// entry; PlayerTwo has one only in the two multiplayer modes.
	/// </summary>
	public Dictionary<CurrentPlayerEnum, Dictionary<int, ValueSuccessAttempt>> AttemptsDictionaryMulti{get; set;}
	public Dictionary<CurrentPlayerEnum, float> AttemptsDictionarySingle {get; set;}
	private Dictionary<int, float> highScoreValuesList = null;

    private int playerOneScoreTotal = 0;
    private int playerTwoScoreTotal = 0;
	protected abstract string GetValuesKey();
	protected abstract string GetStringsKey();
	public abstract string GetAttemptString(CurrentPlayerEnum player);

    protected ScoreManagerBase()
    {
    }

    protected void Awake()
    {
        myGameCenter = CommonSingletonManager.GetMyGameCenterManager();
    }

    private void ResetScoreDictionariesMulti()
    {
        // Does nothing for other event types, leaving any earlier dictionary in place.
        if (GameModeSingleton.Instance.CurrentEventType == EventType.MultiAttempt)
        {
            AttemptsDictionaryMulti = new Dictionary<CurrentPlayerEnum, Dictionary<int, ValueSuccessAttempt>>();

            AttemptsDictionaryMulti.Add(CurrentPlayerEnum.PlayerOne, new Dictionary<int, ValueSuccessAttempt>());
            // Without this entry, any lookup for PlayerTwo throws KeyNotFoundException.
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
                GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                AttemptsDictionaryMulti.Add(CurrentPlayerEnum.PlayerTwo, new Dictionary<int, ValueSuccessAttempt>());
        }
    }

    private void ResetScoreDictionariesSingle()
    {
        if (GameModeSingleton.Instance.CurrentEventType == EventType.SingleAttempt)
        {
            // Starts empty; RegisterNewAttemptSingle adds or overwrites each player's value by
            // index assignment.
            AttemptsDictionarySingle = new Dictionary<CurrentPlayerEnum, float>();
        }

    }

    protected int GetTotalScoreValue(CurrentPlayerEnum player)
    {
        // The subclass must override whichever of the two methods below matches its event type,
        // since both base versions throw.
        if (GameModeSingleton.Instance.CurrentEventType == EventType.MultiAttempt)
            return GetTotalScoreValueMulti(player);
        else
            return GetTotalScoreValueSingle(player);
    }

    protected virtual int GetTotalScoreValueMulti(CurrentPlayerEnum player)
    {
        throw new System.Exception("Must override one of these methods");
    }

    protected virtual int GetTotalScoreValueSingle(CurrentPlayerEnum player)
    {
        throw new System.Exception("Must override one of these methods");
    }


    public void RegisterNewAttemptMulti(int attemptNumber, ValueSuccessAttempt attempt, CurrentPlayerEnum player)
    {
        // Only successful attempts are submitted, saved as personal bests and checked for
        // achievements, but every attempt is then recorded.
        if (attempt.Success)
        {
            print("Submitting high score " + attempt.Value);
            MyGameCenterManager.SubmitHighScoreForLevel(GameModeSingleton.Instance.CurrentEvent, attempt.Value);
            SaveLoadManager.SavePBforEventMulti(attempt.Value, GameModeSingleton.Instance.CurrentEvent);
            if (myGameCenter != null)
                myGameCenter.SubmitAchievement(IsAchievementMulti(attempt.Value));
        }
        // Add throws ArgumentException if this player already has this attempt number, and
        // KeyNotFoundException if the player has no entry.
        AttemptsDictionaryMulti[player].Add(attemptNumber, attempt);
    }

    public void RegisterNewAttemptSingle(float attempt, CurrentPlayerEnum player)
    {
        // Unlike the multi version, every single attempt is submitted and saved, and its value
        // replaces any earlier one for the player.
        MyGameCenterManager.SubmitHighScoreForLevel(GameModeSingleton.Instance.CurrentEvent, attempt);
        SaveLoadManager.SavePBforEventSingle(attempt, GameModeSingleton.Instance.CurrentEvent);
        if (myGameCenter != null)
            myGameCenter.SubmitAchievement(IsAchievementSingle(attempt));
        AttemptsDictionarySingle[player] = attempt;
    }

    /// <summary>
    /// Base versions report no achievement; subclasses override them to map a value to an
    /// achievement.
    /// </summary>
    public virtual GameCenterSupport.AchievementEnum IsAchievementSingle(float attempt)
    {
        print("In IsAchievementSingle of base");
        return GameCenterSupport.AchievementEnum.None;
    }
    public virtual GameCenterSupport.AchievementEnum IsAchievementMulti(float attempt)
    {
        print("In IsAchievementMulti of base");
        return GameCenterSupport.AchievementEnum.None;
    }


    protected void OnGameStateChanged(GameState gameState)
    {
        // The first two branches test the passed state, and the later ones read
        // gameManager.CurrentGameState, so the game manager must already report the new state when
        // this runs.
        if (gameState == GameState.NewGame)
        {
            ResetScoreDictionariesMulti();
        }
        else if (gameState == GameState.PreGame)
        {
            ResetScoreDictionariesSingle();
        }
        else if (gameManager.CurrentGameState == GameState.EventSummary)
        {
            // PlayerOne's total is stored in every mode but saved as a high score only outside
            // Training. PlayerTwo's total is saved and stored in both multiplayer modes, Training
            // included.
            PlayerOneScoreTotal = GetTotalScoreValue(CurrentPlayerEnum.PlayerOne);
            if (GameModeSingleton.Instance.CurrentGameMode != GameMode.Training)
            {
                SaveLoadManager.SaveGameHighScore(GetTotalScoreValue(CurrentPlayerEnum.PlayerOne), GetHighScoreString(CurrentPlayerEnum.PlayerOne), GameModeSingleton.Instance.CurrentEvent);
            }

            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
                GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                SaveLoadManager.SaveGameHighScore(GetTotalScoreValue(CurrentPlayerEnum.PlayerTwo), GetHighScoreString(CurrentPlayerEnum.PlayerTwo), GameModeSingleton.Instance.CurrentEvent);
                PlayerTwoScoreTotal = GetTotalScoreValue(CurrentPlayerEnum.PlayerTwo);
            }

            if (GameModeSingleton.Instance.CurrentGameMode == GameMode.SingleEvent &&
                GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                myGameCenter.SubmitGamesPlayedAchievement();

                // Each device counts a win from its own side: the server wins when PlayerOne
                // leads, the client when PlayerTwo leads, and a tie awards no win.
                if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server && 
                    GetTotalScoreValue(CurrentPlayerEnum.PlayerOne) > GetTotalScoreValue(CurrentPlayerEnum.PlayerTwo))
                {
                    myGameCenter.SubmitGamesWonAchievement();
                }
                if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client &&
                    GetTotalScoreValue(CurrentPlayerEnum.PlayerOne) < GetTotalScoreValue(CurrentPlayerEnum.PlayerTwo))
                {
                    myGameCenter.SubmitGamesWonAchievement();
                }
            }
            // Event totals build up per player across pentathlon events and are summed at the
            // PentathlonSummary of the last event.
            if (GameModeSingleton.Instance.CurrentGameMode == GameMode.Pentathlon)
            {
                GameModeSingleton.Instance.PentathlonScoresPlayerOne.Add(GetTotalScoreValue(CurrentPlayerEnum.PlayerOne));
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal ||
                    GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                    GameModeSingleton.Instance.PentathlonScoresPlayerTwo.Add(GetTotalScoreValue(CurrentPlayerEnum.PlayerTwo));
            }
        }

        else if (gameManager.CurrentGameState == GameState.PentathlonSummary && 
                    GameModeSingleton.Instance.IsLastEvent)
        {
            // Only PlayerOne's scores are saved, together with the event list.
            SaveLoadManager.SavePentathalonScores(GameModeSingleton.Instance.PentathlonScoresPlayerOne, GameModeSingleton.Instance.EventList);

            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                myGameCenter.SubmitGamesPlayedAchievement();
                
                float playerOneTotal = 0;
                foreach(float a in GameModeSingleton.Instance.PentathlonScoresPlayerOne)
                    playerOneTotal += a;
                float playerTwoTotal = 0;
                foreach(float b in GameModeSingleton.Instance.PentathlonScoresPlayerTwo )
                    playerTwoTotal += b;
                if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server && 
                    playerOneTotal > playerTwoTotal)
                {
                    myGameCenter.SubmitGamesWonAchievement();
                }
                if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Client && 
                    playerOneTotal < playerTwoTotal)
                {
                    myGameCenter.SubmitGamesWonAchievement();
                }
            }
                // The pentathlon total uses only PlayerOne's scores, in every player mode.
                float pentTotal = 0;
                foreach (float h in GameModeSingleton.Instance.PentathlonScoresPlayerOne)
                    pentTotal += h;
                MyGameCenterManager.SubmitHighScoreForPentathlon(pentTotal);

                // The thresholds are strict: 4501 earns Gold, 4500 earns Silver, and 2500 earns
                // nothing.
                if (pentTotal > 4500)
                    myGameCenter.SubmitPentathlonAchievement(GameCenterSupport.AchievementEnum.Gold);
                else if (pentTotal > 3500)
                    myGameCenter.SubmitPentathlonAchievement(GameCenterSupport.AchievementEnum.Silver);
                else if (pentTotal > 2500)
                    myGameCenter.SubmitPentathlonAchievement(GameCenterSupport.AchievementEnum.Bronze);
        }
    }

    protected virtual string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
    {
        throw new System.Exception("Must override one of these methods");
    }

    /// <summary>
    /// Returns false when the player has no attempts.
    /// </summary>
    protected bool OneAttemptSuccessful(CurrentPlayerEnum player)
    {
        foreach (KeyValuePair<int, ValueSuccessAttempt> r in AttemptsDictionaryMulti[player])
        {
            if (r.Value.Success)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Reads up to ten score and label pairs stored under the subclass key prefixes with suffixes 0
    /// to 9. It sorts them from highest score to lowest and writes them back under suffixes 0
    /// upward.
    /// </summary>
    protected void SortPlayerPrefScores()
    {
        List<KeyValuePair<float, string>> playerPrefList = new List<KeyValuePair<float, string>>();
        for (int i = 0; i < 10; i++)
        {
            string valuePlayerPrefKey = GetValuesKey() + i.ToString();
            // Missing suffixes are skipped, so gaps close up: pairs found at suffixes 0 and 5 are
            // written back at 0 and 1.
            if (PlayerPrefs.HasKey(valuePlayerPrefKey))
            {
                string stringPlayerPrefKey = GetStringsKey() + i.ToString();
                playerPrefList.Add(new KeyValuePair<float, string>(PlayerPrefs.GetFloat(valuePlayerPrefKey), PlayerPrefs.GetString(stringPlayerPrefKey)));
            }
        }

        List<KeyValuePair<float, string>> orderedScoreList = new List<KeyValuePair<float, string>>();
        for (int i = 0; i < playerPrefList.Count; i++)
        {
            bool didAdd = false;
            for (int j = 0; j < orderedScoreList.Count; j++)
            {
                // Insertion sort: a score goes before the first strictly smaller one, so equal
                // scores keep their read order. Reading 5, 9, 5 yields 9, 5, 5, with the first 5
                // ahead.
                if (playerPrefList[i].Key > orderedScoreList[j].Key)
                {
                    orderedScoreList.Insert(j, new KeyValuePair<float, string>(playerPrefList[i].Key, playerPrefList[i].Value));
                    didAdd = true;
                    break;
                }
            }
            if (!didAdd)
                orderedScoreList.Add(new KeyValuePair<float, string>(playerPrefList[i].Key, playerPrefList[i].Value));
        }

        for (int i = 0; i < orderedScoreList.Count; i++)
        {
            PlayerPrefs.SetFloat(GetValuesKey() + i.ToString(), orderedScoreList[i].Key);
            PlayerPrefs.SetString(GetStringsKey() + i.ToString(), orderedScoreList[i].Value);
        }
    }

    public int PlayerOneScoreTotal
    {
        get { return playerOneScoreTotal; }
        set { playerOneScoreTotal = value; }
    }

    public int PlayerTwoScoreTotal
    {
        get { return playerTwoScoreTotal; }
        set { playerTwoScoreTotal = value; }
    }

	/// <summary>
	/// Returns the best successful value, or 0 when there is none; values at or below 0 never
	/// replace the starting 0.
	/// </summary>
	public float GetHighestHeightForHeat(CurrentPlayerEnum player)
	{
		List<float> successfulAttemptsHeights = new List<float>();
		foreach(ValueSuccessAttempt attempt in AttemptsDictionaryMulti[player].Values)
		{
			if(attempt.Success == true)
				successfulAttemptsHeights.Add(attempt.Value);
		}

		float highestAttempt = 0f;
		foreach(float height in successfulAttemptsHeights)
		{
			if(height > highestAttempt)
				highestAttempt = height;
		}

		return highestAttempt;
	}
}
