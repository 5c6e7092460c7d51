/*
 * Persists game setup, player stats, per-event attempt scores, personal bests, top-ten high score
 * tables and pentathlon progress in PlayerPrefs under string-formatted keys. The event and
 * pentathlon high score tables follow one cycle: read slots from index 0 until the first missing
 * key, at most ten, add the new entry, sort highest score first, cut back to ten and write slots
 * from 0. Each load method repeats the key format of its save method, so the two must change
 * together; missing int keys read as 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.InGame;

#region ScoreElement

/// <summary>
/// A score with its display text; tables order by TotalScore only.
/// </summary>
public class ScoreElement
{
    public ScoreElement (int totalScore, string scoreString)
    {
        TotalScore = totalScore;
        HighScorestring = scoreString;
    }

    public int TotalScore { get; set; }
    public string HighScorestring { get; set; }
}
#endregion

public class SaveLoadManager
{
    /// <summary>
    /// Player two is written only in local multiplayer, matching LoadGameStats, which reads it only
    /// in that mode.
    /// </summary>
    public static void SaveGameStats (CurrentPlayerEnum currentPlayer)
    {
        GameMode gameMode = GameModeSingleton.Instance.CurrentGameMode;
        EventEnum eventEnum = GameModeSingleton.Instance.CurrentEvent;
        PlayerMode playerMode = GameModeSingleton.Instance.CurrentPlayerMode;

        PlayerPrefs.SetInt("currentGameMode", (int)gameMode);
        PlayerPrefs.SetInt("currentEvent", (int) eventEnum);
        PlayerPrefs.SetInt("currentPlayerMode", (int)playerMode);
        PlayerPrefs.SetInt("currentPlayer", (int)currentPlayer);

        SavePlayerStats(GameModeSingleton.Instance.PlayerOneStats, CurrentPlayerEnum.PlayerOne);

        if (playerMode == PlayerMode.MultiplayerLocal)
        {
            SavePlayerStats(GameModeSingleton.Instance.PlayerTwoStats, CurrentPlayerEnum.PlayerTwo);
        }
    }

    private static void SavePlayerStats(CharacterStatistics stats, CurrentPlayerEnum player)
    {
        int model = (int)stats.Model;
        string name = stats.Name;

        // Keys are the player enum name plus a suffix, such as PlayerOneModelAsInt.
        PlayerPrefs.SetInt(string.Format("{0}ModelAsInt",player.ToString()), model);
        PlayerPrefs.SetString(string.Format("{0}nameString",player.ToString()), name);
    }

    public static void LoadGameStats ()
    {
        // Missing keys read as 0, so loading without a prior save yields each enum's zero value.
        GameModeSingleton.Instance.CurrentGameMode = (GameMode)PlayerPrefs.GetInt("currentGameMode");
        GameModeSingleton.Instance.CurrentEvent = (EventEnum) PlayerPrefs.GetInt("currentEvent");
        GameModeSingleton.Instance.CurrentPlayerMode = (PlayerMode)PlayerPrefs.GetInt("currentPlayerMode");
        GameModeSingleton.Instance.CurrentPlayer = (CurrentPlayerEnum)PlayerPrefs.GetInt("currentPlayer");


        GameModeSingleton.Instance.PlayerOneStats = LoadPlayerStats(CurrentPlayerEnum.PlayerOne);

        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
        {
            GameModeSingleton.Instance.PlayerTwoStats = LoadPlayerStats(CurrentPlayerEnum.PlayerTwo);
        }
    }

    private static CharacterStatistics LoadPlayerStats (CurrentPlayerEnum player)
    {
        CharacterStatistics result = new CharacterStatistics()
        {
            Model = (CharacterModel) PlayerPrefs.GetInt(string.Format("{0}ModelAsInt", player.ToString())),
            Name = PlayerPrefs.GetString(string.Format("{0}nameString", player.ToString())),
        };
        
        return result;        
    }



    /// <summary>
    /// Attempts are numbered from 1: with NumberOfAttempts 3 it reads Value1 to Value3 and Success1
    /// to Success3 under the "event - player - " prefix and returns keys 1 to 3.
    /// </summary>
    public static Dictionary<int, ValueSuccessAttempt> LoadState_PlayerEventScoresMulti(EventEnum eventType, CurrentPlayerEnum player) 
    {
        Dictionary<int, ValueSuccessAttempt> results = new Dictionary<int, ValueSuccessAttempt>();
        string baseSaveLoadString = string.Format("{0} - {1} - ", eventType.ToString(), player.ToString());
        int numberOfAttempts = PlayerPrefs.GetInt(baseSaveLoadString + "NumberOfAttempts");

        for (int i = 1; i < 1+numberOfAttempts; i++)
        {
            float value = PlayerPrefs.GetFloat(baseSaveLoadString + "Value" + i);
            // Stored as 1 or 0; any nonzero value reads as success.
            bool success = PlayerPrefs.GetInt(baseSaveLoadString + "Success" + i) == 0 ? false : true;

            ValueSuccessAttempt valueSuccessAttempt = new ValueSuccessAttempt(value, success);

            results.Add (i, valueSuccessAttempt);
        }

        return results;
    }

    /// <summary>
    /// The dictionary must hold keys 1 to Count, or the indexer throws KeyNotFoundException. Slots
    /// above a smaller new count stay stored but are not read back, since loading stops at
    /// NumberOfAttempts.
    /// </summary>
    public static void SaveState_PlayerEventScoresMulti(Dictionary<int, ValueSuccessAttempt> scores, EventEnum eventType, CurrentPlayerEnum player)
    {
        int numberOfAttempts = scores.Count;
        string baseSaveLoadString = string.Format("{0} - {1} - ", eventType.ToString(), player.ToString());

        PlayerPrefs.SetInt(baseSaveLoadString + "NumberOfAttempts", numberOfAttempts);

        for (int i = 1; i < 1+numberOfAttempts; i++)
        {
            ValueSuccessAttempt valueSuccessAttempt = scores[i];
            PlayerPrefs.SetFloat(baseSaveLoadString + "Value" + i, valueSuccessAttempt.Value);
            PlayerPrefs.SetInt(baseSaveLoadString + "Success" + i, valueSuccessAttempt.Success ? 1: 0);
        }
    }


    internal static void SaveGameHighScore(int totalScore, string highScoreString, EventEnum currentEvent)
    {
        List<ScoreElement> elements = GetScoresForEvent (currentEvent);
        
        ScoreElement scoreElementToAdd = new ScoreElement (totalScore, highScoreString);
        
        elements.Add (scoreElementToAdd);
        
        List<ScoreElement> sortedList = SortList (elements);
        
        // At most ten loaded entries plus the new one, so removing the last restores ten. Ties go
        // after existing equal scores, so a new score equal to the tenth is the one dropped.
        if (sortedList.Count > 10)
        {
            sortedList.RemoveAt (sortedList.Count - 1);
        }
        
        SaveScoresForEvent (sortedList, currentEvent);
    }

    /// <summary>
    /// This method returns the elements of the given list sorted by total score, highest first.
    /// </summary>
    /// <param name="list">The list you want to sort.</param>
    /// <returns>Returns a new list with the elements sorted.</returns>
    internal static List<ScoreElement> SortList (List<ScoreElement> list)
    {
        List<ScoreElement> result = new List<ScoreElement> ();
        int count = list.Count;
        
        //empty case
        if (count == 0)
        {
            return result;
        }
        //singleton case
        if (count == 1)
        {
            result.Add (list[0]);
            return result;
        }
        
        result.Add (list[0]);
        
        // Each later element goes before the first strictly lower score in result: inputs 70, 90,
        // 70 give 90, 70, 70, with the first 70 still ahead of the second. The input list is left
        // unchanged.
        for (int z = 1; z < list.Count; z++)
        {
            result.Insert (GetIndexForInsert(result.ToArray(),list[z]), list[z]);
        }
        
        return result;
    }
    
    /// <summary>
    /// Returns the first index whose score is strictly below the new one, or the length if none is:
    /// for 90, 70, 70 a score of 80 gives 1 and 70 gives 3.
    /// </summary>
    internal static int GetIndexForInsert(ScoreElement[] elements, ScoreElement scoreElement)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (scoreElement.TotalScore > elements[i].TotalScore)
            {
                return i;
            }
        }
        
        return elements.Length;
    }
    
    private static void SavePBforEvent(float score, EventEnum currentEvent)
    {
        string key = string.Format("{0}PBScore",currentEvent);
        PlayerPrefs.SetFloat(key, score);
    }
    
    /// <summary>
    /// Keeps the lower value as the best; a stored 0, like a missing key, counts as no record and
    /// is always replaced.
    /// </summary>
    internal static void SavePBforEventSingle(float attempt, EventEnum eventEnum)
    {
        float loadedScore = LoadPBForEvent(eventEnum);
        
        if ((loadedScore == 0f) || (attempt < loadedScore))
            SavePBforEvent(attempt, eventEnum);
    }
    
    /// <summary>
    /// Keeps the higher value as the best, with 0 again meaning no record.
    /// </summary>
    internal static void SavePBforEventMulti(float attempt, EventEnum eventEnum)
    {
        float loadedScore = LoadPBForEvent(eventEnum);
        
        if ((loadedScore == 0f) || (attempt > loadedScore))
            SavePBforEvent(attempt, eventEnum);
    }
    
    /// <summary>
    /// Returns 0 when no best is stored, which both save methods treat as empty.
    /// </summary>
    public static float LoadPBForEvent(EventEnum currentEvent)
    {
        string key = string.Format("{0}PBScore",currentEvent);
        
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetFloat(key);
        }
        
        Debug.Log ("RETURNING ZERO");
        return 0f;
    }
    
    /// <summary>
    /// Writes slots 0 to Count-1 and deletes nothing; the only caller passes a loaded table plus
    /// one entry, so it never holds fewer entries than were loaded.
    /// </summary>
    private static void SaveScoresForEvent(List<ScoreElement> list, EventEnum currentEvent)
    {
        for (int i = 0; i < list.Count; i++)
        {
            string totalScoreStringKey = string.Format("{0} - {1} - TotalScore",currentEvent, i);
            string scoreStirngKey = string.Format("{0} - {1} - ScoreString",currentEvent, i);
            
            PlayerPrefs.SetInt(totalScoreStringKey, list[i].TotalScore);
            PlayerPrefs.SetString(scoreStirngKey, list[i].HighScorestring);
        }
    }
    
    public static List<ScoreElement> GetScoresForEvent (EventEnum currentEvent)
    {
        List<ScoreElement> scoreElementList = new List<ScoreElement>();
        // Stops at the first missing slot, so slots must be filled contiguously from 0.
        for (int i = 0; i < 10; i++)
        {
            string totalScoreStringKey = string.Format("{0} - {1} - TotalScore",currentEvent, i);
            string scoreStirngKey = string.Format("{0} - {1} - ScoreString",currentEvent, i);
            
            if (PlayerPrefs.HasKey (totalScoreStringKey))
            {
                scoreElementList.Add(new ScoreElement(PlayerPrefs.GetInt (totalScoreStringKey), PlayerPrefs.GetString (scoreStirngKey)));
            }
            else
            {
                break;
            }
        }
        
        return SortList(scoreElementList);
    }


    /// <summary>
    /// Each score is truncated to an int before summing: 12.9 and 7.5 add up to 19. The entry's
    /// text is the event names, each followed by a space.
    /// </summary>
    internal static void SavePentathalonScores(List<float> scoreList, List<EventEnum> eventList)
    {
        string eventString = ConvertEventListToString(eventList);

        int totalScore = 0;
        foreach (float f in scoreList)
        {
            totalScore += (int)f;
        }

        List<ScoreElement> scoreArray = GetScoresForPentathlon ();

        scoreArray.Add (new ScoreElement(totalScore, eventString));

        scoreArray = SortList (scoreArray);

        if (scoreArray.Count > 10)
        {
            scoreArray.RemoveAt(scoreArray.Count - 1);
        }

        SaveScoresForPentathlon (scoreArray);
    }

    private static void SaveScoresForPentathlon(List<ScoreElement> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // These key formats must match GetScoresForPentathlon character for character, spacing
            // included.
            string totalScoreStringKey = string.Format("Pentathlon {0} -  - TotalScore", i);
            string scoreStirngKey = string.Format("Pentathlon {0} - EventString", i);
            
            PlayerPrefs.SetInt(totalScoreStringKey, list[i].TotalScore);
            PlayerPrefs.SetString(scoreStirngKey, list[i].HighScorestring);
        }
    }
    
    private static string ConvertEventListToString (List<EventEnum> eventList)
    {
        string result = string.Empty;
        
        foreach (EventEnum eventEnum in eventList)
        {
            result += HelperMethod.EventEnumToString (eventEnum) + " ";
        }
        
        return result;
    }

    public static List<ScoreElement> GetScoresForPentathlon ()
    {
        List<ScoreElement> scoreElementList = new List<ScoreElement>();
        
        for (int i = 0; i < 10; i++)
        {
            string totalScoreStringKey = string.Format("Pentathlon {0} -  - TotalScore", i);
            string scoreStirngKey = string.Format("Pentathlon {0} - EventString", i);
            
            if (PlayerPrefs.HasKey (totalScoreStringKey))
            {
                scoreElementList.Add(new ScoreElement(PlayerPrefs.GetInt (totalScoreStringKey), PlayerPrefs.GetString (scoreStirngKey)));
            }
            else
            {
                break;
            }
        }
        
        return SortList(scoreElementList);
    }

    #region Pentathlon save state code


    /// <summary>
    /// Uses five fixed slots per player; slots past the list's length are deleted so a later load,
    /// which stops at the first missing slot, returns exactly the saved scores. Scores beyond the
    /// fifth are not stored.
    /// </summary>
    internal static void SaveState_PlayerPentathlonScores(CurrentPlayerEnum currentPlayerEnum, List<float> scoreList) 
    {
        for (int i = 0; i < 5; i++)
        {
            string saveState = String.Format("SAVEDSTATE - Pentathlon - Player {1}- event {0} ", i, currentPlayerEnum.ToString());

            if (scoreList.Count <= i)
            {
                PlayerPrefs.DeleteKey(saveState);
                continue;
            }

            PlayerPrefs.SetFloat(saveState, scoreList [i]);
        }
    }

    /// <summary>
    /// Reads slots from 0 until one is missing, at most five.
    /// </summary>
    internal static List<float> LoadState_PlayerPentathlonScores(CurrentPlayerEnum currentPlayerEnum)
    {
        List<float> results = new List<float>();

        for (int i = 0; i < 5; i++)
        {
            string saveState = String.Format("SAVEDSTATE - Pentathlon - Player {1}- event {0} ", i, currentPlayerEnum.ToString());
            if (PlayerPrefs.HasKey(saveState))
            {
                results.Add (PlayerPrefs.GetFloat (saveState));
            }
            else
            {
                break;
            }
        }
            
        return results;
    }

    /// <summary>
    /// Writes one slot per event with no upper limit; LoadState_PentathlonEvents reads back at most
    /// five.
    /// </summary>
    internal static void SaveState_PentathlonEvents(List<EventEnum> eventsList)
    {
        for (int i = 0; i < eventsList.Count; i++)
        {
            string saveState = String.Format("SAVEDSTATE - Pentathlon - EventList {0} ", i);

            PlayerPrefs.SetInt(saveState,(int)eventsList[i]);
        }
    }
    
    internal static List<EventEnum> LoadState_PentathlonEvents()
    {
        List<EventEnum> results = new List<EventEnum>();
        
        for (int i = 0; i < 5; i++)
        {
            string saveState = String.Format("SAVEDSTATE - Pentathlon - EventList {0} ", i);
            if (PlayerPrefs.HasKey(saveState))
            {
                results.Add ((EventEnum)PlayerPrefs.GetInt (saveState));
            }
            else
            {
                break;
            }
        }
        
        return results;
    }
    #endregion
}
