/*
 * Scores the discus event on top of ScoreManagerBase, giving it this event's storage keys and the
 * rule that turns a player's three attempts into points. Awake hooks game state changes and takes
 * the discus stat manager before the base Awake runs.
 */
using UnityEngine;
using Common.InGame;
using System.Collections.Generic;
using DiscusEvent;

public class DiscusScoreManager : ScoreManagerBase
{
    protected override string GetValuesKey()
    {
        return Constants.discusScoreValuesKey;
    }
    protected override string GetStringsKey()
    {
        return Constants.discusScoreStringKey;
    }

    // Use this for initialization
    void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        playerStats = DiscusPlayerStatManager.Instance;
        base.Awake();
    }

    protected override int GetTotalScoreValueMulti(CurrentPlayerEnum player)
    {
        // A total needs exactly three attempts and throws otherwise. If no attempt succeeded, the
        // score is 0 whatever the distances were.
        if (AttemptsDictionaryMulti[player].Count != 3)
        {
            throw new System.Exception("Error in Highjump score manager. Should be three scores before requesting total");
        }

        if (!OneAttemptSuccessful(player))
        {
            return 0;
        }

        float bestDistance = GetHighestHeightForHeat(player);

        float multiFactor = 12.91f;
        float zeroScoreDistance = 4f;
        float powFactor = 1.1f;
        // The score is 12.91 * (best - 4)^1.1, truncated to an int. For example, a best of 54 m
        // gives 12.91 * 50^1.1 ≈ 954. A best under 4 m gives a base of 0, and so scores 0.
        return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, -(zeroScoreDistance - bestDistance)), powFactor));
    }

    public override string GetAttemptString(CurrentPlayerEnum player)
    {
        throw new System.Exception("Should not be calling this");
    }

    public string GetBestThrowScore(CurrentPlayerEnum player)
    {
        float bestDistance = GetHighestHeightForHeat(player);
        // A best of exactly 0 is treated as no throw yet and gives an empty string. A best of 54.3
        // gives "Current Best: 54.30m".
        if (bestDistance == 0f)
        {
            return string.Empty;
        }
        return string.Format("Current Best: {0:0.00}m", bestDistance);
    }

    protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
    {
        string retStr = string.Empty;
        // Lists every attempt as its distance followed by a space, for example "51.20m 47.05m
        // 0.00m ", including a trailing space.
        foreach (KeyValuePair<int, ValueSuccessAttempt> kvp in AttemptsDictionaryMulti[currentPlayerEnum])
        {
            if (kvp.Value.Success)
            {
                retStr += string.Format("{0:0.00}m ", kvp.Value.Value);
            }
            else
            {
                retStr += string.Format("{0:0.00}m ", kvp.Value.Value);
            }
        }

        return retStr;
    }

}
