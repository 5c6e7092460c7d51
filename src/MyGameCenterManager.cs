using UnityEngine;
using GameCenterSupport;

/// <summary>
/// Reports scores and achievements to Game Center. Scores go to one leaderboard per event, named
/// after the event, and one for the pentathlon, in hundredths. Medal achievements are named after
/// the current event and the medal, for example "Highjump_Gold".
/// </summary>
public class MyGameCenterManager : MonoBehaviour {

	private const string PentathlonLeaderboardId = "Pentathlon";
	private const string PentathlonAchievementPrefix = "Pentathlon_";
	private const string GamesPlayedAchievementId = "GamesPlayed";
	private const string GamesWonAchievementId = "GamesWon";

	public static void SubmitHighScoreForLevel(EventEnum eventEnum, float score)
	{
		GameCenterBinding.reportScore((long)(score * 100), eventEnum.ToString());
	}

	public static void SubmitHighScoreForPentathlon(float score)
	{
		GameCenterBinding.reportScore((long)(score * 100), PentathlonLeaderboardId);
	}

	/// <summary>
	/// None reports nothing.
	/// </summary>
	public void SubmitAchievement(AchievementEnum achievement)
	{
		if (achievement != AchievementEnum.None)
			GameCenterBinding.reportAchievement(GameModeSingleton.Instance.CurrentEvent.ToString() + "_" + achievement.ToString(), 100f);
	}

	public void SubmitPentathlonAchievement(AchievementEnum achievement)
	{
		if (achievement != AchievementEnum.None)
			GameCenterBinding.reportAchievement(PentathlonAchievementPrefix + achievement.ToString(), 100f);
	}

	public void SubmitGamesPlayedAchievement()
	{
		GameCenterBinding.reportAchievement(GamesPlayedAchievementId, 100f);
	}

	public void SubmitGamesWonAchievement()
	{
		GameCenterBinding.reportAchievement(GamesWonAchievementId, 100f);
	}
}
