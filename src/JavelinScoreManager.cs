/*
 * Scores javelin attempts for the shared score manager base by giving it this event's storage
 * keys, a total score built from a player's best throw, text for the best throw and the attempt
 * list, and medal levels based on distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.InGame;
using JavelinEvent;

public class JavelinScoreManager : ScoreManagerBase {

	protected override string GetValuesKey(){
		return Constants.JavelinScoreValuesKey;
	}
	protected override string GetStringsKey ()
	{
		return Constants.JavelinScoreStringKey;
	}
	
	// Use this for initialization
	private void Awake () {
		gameManager = CommonSingletonManager.GetGameManager();
		gameManager.GameStateChanged += OnGameStateChanged;
	
		playerStats = JavelinPlayerStatManager.Instance;
		base.Awake();
	}
	
	
	/// <summary>
	/// Requires exactly three recorded attempts and gives 0 when none succeeded. The score is 10.14
	/// times the best distance minus 7, raised to the power 1.08, and cut to an integer; for
	/// example a best of 60 m gives 53^1.08 ≈ 72.8, times 10.14 ≈ 738.
	/// </summary>
	protected override int GetTotalScoreValueMulti(CurrentPlayerEnum player){
		if(AttemptsDictionaryMulti[player].Count != 3){
			throw new Exception("Error in Highjump score manager. Should be three scores before requesting total");
		}
		
		if(!OneAttemptSuccessful(player)){
			return 0;
		}
		
		float attempt = GetHighestHeightForHeat(player);
		float multiFactor = 10.14f;
		float zeroScoreDistance = 7.0f;
		float power = 1.08f;
		// Mathf.Pow of a negative base with a fractional power gives NaN, so a best distance under
		// 7m uses a base of zero and scores 0.
		return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, -(zeroScoreDistance - attempt)), power));
	}
	
	public override string GetAttemptString(CurrentPlayerEnum player){
		throw new Exception("Should not be calling this");
	}
	
	public string GetBestThrowScore (CurrentPlayerEnum player){
		
		float attempt = GetHighestHeightForHeat(player);
		// A best distance of 0 gives an empty string rather than a zero reading.
		if(attempt == 0){
			return string.Empty;
		}
		return string.Format("Current Best: {0:0.00}m", attempt);
	}
	
	/// <summary>
	/// Lists every attempt's distance with two decimals and a trailing space, for successful and
	/// failed attempts alike.
	/// </summary>
	protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum){
		string attemptsString = string.Empty;
		foreach(KeyValuePair<int, ValueSuccessAttempt> pair in AttemptsDictionaryMulti[currentPlayerEnum]){
			if(pair.Value.Success){
				attemptsString += string.Format("{0:0.00}m ", pair.Value.Value);
			}
			else{
				attemptsString += string.Format("{0:0.00}m ", pair.Value.Value);
			}
		}
		return attemptsString;
	}
	public override GameCenterSupport.AchievementEnum IsAchievementMulti(float attempt ){
		// The thresholds are strict, so exactly 75 m gives Silver and exactly 60 m gives None.
		if(attempt > 75){
			return GameCenterSupport.AchievementEnum.Gold;
		}
		if(attempt > 70){
			return GameCenterSupport.AchievementEnum.Silver;
		}
		if(attempt > 60){
			return GameCenterSupport.AchievementEnum.Bronze;
		}
		return GameCenterSupport.AchievementEnum.None;
	}
}
