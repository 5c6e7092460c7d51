/*
 * Adds 100 m scoring to the shared score base. It turns a race time in seconds into points and a
 * medal, and supplies its own storage keys and high-score text.
 */
using Common.InGame;
using UnityEngine;
using Common.InGameInterfaces;
using System;
using GameCenterSupport;

public class HundredMetresScoreManager : ScoreManagerBase {

	#region Game Engine
	public HundredMetresScoreManager() {
	}

	protected override string GetValuesKey() {
		return Constants.HundredMetresScoreValuesKey;
	}

	protected override string GetStringsKey() {
		return Constants.HundredMetresScoreStringKey;
	}

	/// <summary>
	/// Subscribes and sets the player stats before running the base Awake.
	/// </summary>
	void Awake() {
		gameManager = CommonSingletonManager.GetGameManager();
		gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
		
		playerStats = HundredMetresPlayerStatManager.Instance;
		
		base.Awake();
    }

	/// <summary>
	/// Points are 25.4347 × max(0, 18 − time)^1.81. A 10 s time gives 8^1.81 ≈ 43.1, so about 1096
	/// points. Any time of 18 s or more scores 0.
	/// </summary>
	protected override int GetTotalScoreValueSingle(CurrentPlayerEnum player) {
		var attempt = AttemptsDictionarySingle[player];
		var multiFactor = 25.4347f;
		var zeroScoreTime = 18f;
		var power = 1.81f;
		return (int)(multiFactor * Mathf.Pow(Mathf.Max(0f, zeroScoreTime - attempt), power));
	}

	public override string GetAttemptString(CurrentPlayerEnum player) {
		throw new System.Exception("Should not be calling this");
	}
	
	protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum) {
		return string.Format("{0:0.00}sec",AttemptsDictionarySingle[currentPlayerEnum]);
	}

	/// <summary>
	/// Thresholds are strict, so exactly 9.50 s gives Bronze, not Silver.
	/// </summary>
	public override AchievementEnum IsAchievementSingle(float attempt) {
		print("In 100m IsAchievementSingle. " + attempt + " seconds");
		// Gold 8.75sec
		// Silver 9.50
		// Bronze 10.50	
		if(attempt < 8.75f) {
			return AchievementEnum.Gold;
		}
		else if(attempt < 9.50f) {
			return AchievementEnum.Silver;
		}
		else if(attempt < 10.50f) {
			return AchievementEnum.Bronze;
		}
		return AchievementEnum.None;
	}
	#endregion
}
