/*
 * Scores a shot put player's three attempts for the base score manager, keying its stored values
 * and strings by shot put constants. At wake it subscribes to game state changes and takes the
 * shot put player stats before the base wake runs. A total can be asked for only after exactly
 * three attempts. It is zero when none succeeded and otherwise comes from the best distance.
 */
using UnityEngine;
using Common.InGame;
using System.Collections.Generic;
using ShotputEvent;

public class ShotputScoreManager : ScoreManagerBase
{
    protected override string GetValuesKey()
    {
        return Constants.shotputScoreValuesKey;
    }
    protected override string GetStringsKey()
    {
        return Constants.shotputScoreStringKey;
    }

    // Use this for initialization
    void Awake()
    {
        gameManager = CommonSingletonManager.GetGameManager();
        gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
        playerStats = ShotputPlayerStatManager.Instance;
        base.Awake();
    }

    protected override int GetTotalScoreValueMulti(CurrentPlayerEnum player)
    {
        // With two attempts, or four, this throws rather than scoring a partial heat.
        if (AttemptsDictionaryMulti[player].Count != 3)
        {
            throw new System.Exception("Error in Shotput score manager. Should be three scores before requesting total");
        }

        // Failed attempts may still hold distances, but with no success they give nothing.
        if (!OneAttemptSuccessful(player))
        {
            return 0;
        }

        float bestDistance = GetHighestHeightForHeat(player);

        float multiFactor = 51.39f;
        float zeroScoreDistance = 1.5f;
        float powFactor = 1.05f;
        // The score is 51.39 * (best - 1.5)^1.05, truncated to an int. For example, a best of
        // 16.5 m gives 51.39 * 15^1.05 ≈ 882. A best under 1.5 m gives a base of 0, and so scores
        // 0.
        return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, -(zeroScoreDistance - bestDistance)), powFactor));
    }

    public override string GetAttemptString(CurrentPlayerEnum player)
    {
        throw new System.Exception("Should not be calling this");
    }

    protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
    {
        string retStr = string.Empty;
        foreach (KeyValuePair<int, ValueSuccessAttempt> kvp in AttemptsDictionaryMulti[currentPlayerEnum])
        {
            // Each attempt adds e.g. "12.35m " for 12.345, trailing space included.
            retStr += string.Format("{0:0.00}m ", kvp.Value.Value);
        }

        return retStr;
    }

}
