/*
 * Scores the long jump for the shared score manager base. It supplies the storage keys, turns the
 * best of three attempts into points, formats attempt strings and grades a distance for
 * achievements. Awake sets gameManager and playerStats and subscribes to game state changes before
 * the base Awake runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.InGame;

public class LongjumpScoreManager : ScoreManagerBase
{
	protected override string GetValuesKey ()
	{
		return Constants.LongjumpScoreValuesKey;
	}
	
	protected override string GetStringsKey ()
	{
		return Constants.LongjumpScoreStringKey;
	}
	
	private void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		playerStats = LongjumpPlayerStatManager.Instance;
		gameManager.GameStateChanged += OnGameStateChanged;
		
		base.Awake();
	}
	
	protected override int GetTotalScoreValueMulti (CurrentPlayerEnum player)
	{
		// Requires exactly three stored attempts for the player and throws otherwise; with no
		// successful attempt the total is 0.
		if (AttemptsDictionaryMulti[player].Count != 3)
			throw new System.Exception("Error in Highjump score manager. Should be three scores before requesting total");
		
		if (!OneAttemptSuccessful(player))
			return 0;
		
		// The best distance is in metres and is converted to centimetres, so 3.2 m becomes 320.
		float distance = GetHighestHeightForHeat(player) * 100f;
		
		float factor = 0.14354f;
		float zeroScoreDistance = 220f;
		float powFactor = 1.4f;
		
		// Up to 220 cm the base is 0, so a result needs more than 220 cm to score;
		// for example 320 cm gives 0.14354 * 100^1.4 = 0.14354 * 631 = about 90.
		int score = (int)(factor * Mathf.Pow(Mathf.Max(0f, -(zeroScoreDistance - distance)), powFactor));
		
		return score;
	}
	
	public override string GetAttemptString (CurrentPlayerEnum player)
	{
		throw new System.Exception("Should not be calling this");
	}
	
	public string GetBestThrowScore(CurrentPlayerEnum player)
	{
		// Returns an empty string when the best is 0; otherwise something like Current Best:
		// 6.40m.
		float distance = GetHighestHeightForHeat(player);
		if (distance == 0f)
			return string.Empty;
		return string.Format("Current Best: {0:0.00}m", distance);
	}
	
	protected override string GetHighScoreString (CurrentPlayerEnum currentPlayerEnum)
	{
		string scoreString = string.Empty;
		// Every attempt is appended as metres with two decimals and a trailing space, whether or
		// not it succeeded.
		foreach (KeyValuePair<int, ValueSuccessAttempt> pair in AttemptsDictionaryMulti[currentPlayerEnum])
		{
			if ( pair.Value.Success )
				scoreString += string.Format("{0:0.00}m ", pair.Value.Value);
			else 
				scoreString += string.Format("{0:0.00}m ", pair.Value.Value);
		}
		return scoreString;
	}
	
	#region Achievements
	
	public override GameCenterSupport.AchievementEnum IsAchievementMulti (float attempt)
	{
		// The thresholds are 7.5, 6.5 and 5.5. For example, 7.0 gives Silver, and exactly 7.5
		// still gives Silver because the comparisons are strict.
		if (attempt > (3.75f * 2))
			return GameCenterSupport.AchievementEnum.Gold;
		else if (attempt > (3.25f * 2))
			return GameCenterSupport.AchievementEnum.Silver;
		else if (attempt > (2.75f * 2))
			return GameCenterSupport.AchievementEnum.Bronze;
		else
			return GameCenterSupport.AchievementEnum.None;
	}
	
	#endregion
}
