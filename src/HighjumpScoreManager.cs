/*
 * Turns a high jump heat into a score and formats bar heights for display. Awake fills the game
 * manager, equipment manager and player stats and subscribes to game state changes before calling
 * the base Awake. Totals are only allowed once a player has exactly three attempts. Achievement
 * tiers come from fixed height thresholds in metres.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using HundredMetresEvent;
using HighjumpEvent;

public class HighjumpScoreManager : ScoreManagerBase {
	private IEquipmentManager equipmentManager;
	
	protected override string GetValuesKey() {
		return Constants.highjumpScoreValuesKey;
	}

	protected override string GetStringsKey() {
		return Constants.highjumpScoreStringKey;
	}

	void Awake () {
		gameManager = CommonSingletonManager.GetGameManager();
		equipmentManager = HighjumpEvent.SingletonManager.GetEquipmentManager();

		gameManager.GameStateChanged += OnGameStateChanged;

		playerStats = HighjumpPlayerStatManager.Instance;
		
		base.Awake();
	}

	/// <summary>
	/// Needs exactly three stored attempts, otherwise it throws. With no successful attempt the
	/// score is 0. The best height is converted from metres to centimetres, and the score is 0.8465
	/// × (cm − 75)^1.42, truncated to int. For example, 2.00 m gives 200 cm, then 125^1.42 ≈ 949.8,
	/// and 0.8465 × 949.8 gives roughly 804. Heights up to 0.75 m give 0.
	/// </summary>
	protected override int GetTotalScoreValueMulti(CurrentPlayerEnum player) {
		if (AttemptsDictionaryMulti[player].Count != 3) {
			throw new Exception("Error in Highjump score manager. Should be three scores before requesting total");
		}

		if (!OneAttemptSuccessful(player))
			return 0;
		
		float highestHeight = GetHighestHeightForHeat(player);
		
		highestHeight *= 100f;
		
		const float scoreMulti = 0.8465f;
		const float zeroScoreHeight = 75f;
		const float powFactor = 1.42f;
		
		// For heights below 0.75m the base is 0, and so is the score.
		return (int)(scoreMulti * Mathf.Pow(Mathf.Max(0f, -(zeroScoreHeight - highestHeight)),powFactor));
	}
	
	/// <summary>
	/// The player argument is not used. The text always shows the equipment manager's current bar
	/// height, for example "2.15m".
	/// </summary>
	public override string GetAttemptString(CurrentPlayerEnum player) {
		string playerString = string.Empty;
		playerString = string.Format("{0:0.00}m", equipmentManager.CurrentBarHeight);
		return playerString;
	}

	protected override string GetHighScoreString(CurrentPlayerEnum currentPlayerEnum) {
		string bulk = string.Empty;
		foreach (KeyValuePair<int, ValueSuccessAttempt> kvp in AttemptsDictionaryMulti[currentPlayerEnum]) {
			if (kvp.Value.Success)
				bulk += string.Format("{0:0.00}m ", kvp.Value.Value);
			else
				bulk += string.Format("{0:0.00}m ", kvp.Value.Value);
		}
		return bulk;
	}
	
	/// <summary>
	/// Each threshold is a strict comparison. Exactly 2.4 gives Silver, exactly 2.2 gives Bronze,
	/// and exactly 2.0 gives None.
	/// </summary>
	public override GameCenterSupport.AchievementEnum IsAchievementMulti (float attempt) {
		if (attempt > 2.4f) {
			return GameCenterSupport.AchievementEnum.Gold;
		} else if (attempt > 2.2f) {
			return GameCenterSupport.AchievementEnum.Silver;
		} else if (attempt > 2f) {
			return GameCenterSupport.AchievementEnum.Bronze;
		}
		return GameCenterSupport.AchievementEnum.None;
	}
}
