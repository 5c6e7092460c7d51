/*
 * Supplies pole vault rules to ScoreManagerBase: storage keys, a points formula based on the best
 * height in the heat, formatted height strings and medal thresholds. Awake fetches the game
 * manager and player stats and hooks OnGameStateChanged before running base.Awake.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.InGame;
using Common.InGameInterfaces;

/// <summary>
/// Class for the recording of attempts in polevault and the resulting score.
/// </summary>
public class PolevaultScoreManager : ScoreManagerBase
{
	#region Class methods

	protected override string GetValuesKey()
	{
		return Constants.PolevaultScoreValuesKey;
	}

	protected override string GetStringsKey()
	{
		return Constants.PolevaultScoreStringKey;
	}
	
	private void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		playerStats = PolevaultPlayerStatManager.Instance;
		gameManager.GameStateChanged += OnGameStateChanged;

		base.Awake();
	}

	protected override int GetTotalScoreValueMulti(CurrentPlayerEnum player)
	{
		// Scoring needs exactly three recorded attempts for the player; any other count throws.
		if (AttemptsDictionaryMulti[player].Count != 3)
		{
			throw new System.Exception("Error in Highjump score manager. Should be three scores before requesting total");
		}

		if (!OneAttemptSuccessful(player)) return 0;
				
		float heightUsed = GetHighestHeightForHeat(player) * 100; 
		float multiFactor = 0.2797f;
		float zeroScoreHeight = 100f;
		float power = 1.35f;

		// Height is turned into centimetres, and only the part above 100 counts. For example, a
		// 5.00 m best gives 400, and 400^1.35 is about 3257. Times 0.2797 that is roughly 910
		// after the int truncation, while heights at or under 1 m score 0.
		int scoreValue = (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, -(zeroScoreHeight - heightUsed)), power));
				
		return scoreValue;
	}

	public override string GetAttemptString(CurrentPlayerEnum player)
	{
		throw new System.Exception("Should not be calling this");
	}

	public string GetBestThrowScore(CurrentPlayerEnum player)
	{
		float highestHeightForHeat = GetHighestHeightForHeat(player);
		// A best of exactly zero yields an empty string rather than 0.00m.
		if (highestHeightForHeat == 0)
		{
			return string.Empty;
		}

		return string.Format("Current Best: {0:0.00}m", highestHeightForHeat);
	}

	protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum)
	{
		string highScoreString = string.Empty;

		// Each attempt is appended as a two-decimal height plus a space, whether or not it
		// succeeded.
		foreach (KeyValuePair<int, ValueSuccessAttempt> keyValuePair in AttemptsDictionaryMulti[currentPlayerEnum])
		{
			if (keyValuePair.Value.Success)
			{
				highScoreString += string.Format("{0:0.00}m ", keyValuePair.Value.Value);
			}
			else
			{
				highScoreString += string.Format("{0:0.00}m ", keyValuePair.Value.Value);
			}
		}
		return highScoreString;
	}

	public override GameCenterSupport.AchievementEnum IsAchievementMulti(float attempt)
	{
		// The checks run from the top threshold down with strict comparisons, so exactly 6.5 gives
		// Silver and exactly 6.0 gives None.
		if (attempt > 6.5f)
		{
			return GameCenterSupport.AchievementEnum.Gold;
		}

		if (attempt > 6.25f)
		{
			return GameCenterSupport.AchievementEnum.Silver;
		}

		if (attempt > 6f)
		{
			return GameCenterSupport.AchievementEnum.Bronze;
		}

		return GameCenterSupport.AchievementEnum.None;
	}

	#endregion
}
