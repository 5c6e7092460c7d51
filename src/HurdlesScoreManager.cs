/*
 * Supplies the hurdles storage keys, score formula, high-score text and achievement tiers to the
 * shared score manager base. Awake wires in the game manager and the hurdles stat manager before
 * the base class initialises.
 */
using Common.InGame;
using UnityEngine;

public class HurdlesScoreManager : ScoreManagerBase
{    
    protected override string GetValuesKey()
    {
        return Constants.HurdlesScoreValuesKey;
    }

    protected override string GetStringsKey()
    {
        return Constants.HurdlesScoreStringKey;
    }

	void Awake ()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		gameManager.GameStateChanged += OnGameStateChanged;
		playerStats = HurdlesPlayerStatManager.Instance;
		
		// The game manager and stats are set first so they exist when the base Awake runs.
		base.Awake ();
	}

    /// <summary>
    /// The reasonable world record for hurdles is 12.9
    /// </summary>
    protected override int GetTotalScoreValueSingle(CurrentPlayerEnum player)
    {
        // Example: a 12.9 s attempt gives 5.74352 * 15.6^1.92, about 1,100 points. Attempts of
        // 28.5 s or more give 0.
        float attempt = AttemptsDictionarySingle[player];

        // Max clamps slow times to 0, because Mathf.Pow of a negative base with a non-integer
        // power returns NaN. For a 20 s attempt: 5.74352 × 8.5^1.92 ≈ 349.7, truncated to 349.
        float multiFactor = 5.74352f;
        float zeroScoreTime = 28.50f;
        float powFactor = 1.92f;

        return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, zeroScoreTime - attempt), powFactor));
    }

    public override string GetAttemptString(CurrentPlayerEnum player)
    {
        // This throws on every call.
        throw new System.Exception("Should not be calling this");
    }

    protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
    {
        return string.Format("{0:0.00}sec", AttemptsDictionarySingle[currentPlayerEnum]);
    }

    public override GameCenterSupport.AchievementEnum IsAchievementSingle(float attempt)
    {
        print("In Hurdles IsAchievementSingle. " + attempt + " seconds");
        // The checks are strict and run from fastest to slowest. For example, 12.0 s is not below
        // 12, so it earns Bronze.
        if (attempt < 11f)
            return GameCenterSupport.AchievementEnum.Gold;
        if (attempt < 12f)
            return GameCenterSupport.AchievementEnum.Silver;
        if (attempt < 13f)
            return GameCenterSupport.AchievementEnum.Bronze;

        return GameCenterSupport.AchievementEnum.None;
    }
}
