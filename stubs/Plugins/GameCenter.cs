// A stand-in for the leaderboard sign-in service (GameCenterBinding): nothing is rebuilt; it
// prints what it is asked to show or report, e.g. "GameCenter: showAchievements".
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

public static class GameCenterBinding
{
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenter: showLeaderboardWithTimeScope " + timeScope);
	}

	public static void showAchievements()
	{
		Debug.Log("GameCenter: showAchievements");
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("GameCenter: reportScore " + score + " " + leaderboardId);
	}

	public static void reportAchievement(string achievementId, float percentComplete)
	{
		Debug.Log("GameCenter: reportAchievement " + achievementId + " " + percentComplete.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
