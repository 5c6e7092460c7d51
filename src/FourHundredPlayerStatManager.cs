using UnityEngine;

/// <summary>
/// Tracks all stats relating to the 4:00 race mode
/// </summary>
public class FourHundredPlayerStatManager : PlayerStatManagerBase
{
	#region Singleton
	private static FourHundredPlayerStatManager instance;

	/// <summary>
	/// Gets the instance of the player's stats.
	/// </summary>
	/// <value>The instance of player's stats.</value>
	public static FourHundredPlayerStatManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FourHundredPlayerStatManager();
			}
			return instance;
		}
	}
	#endregion

	#region Attributes
	private const float InitialScore = 0.3f;
	private float previousStrokeTime;

	private float scoreTotal;
	/// <summary>
	/// Gets or sets the player's current 4:00 performance.
	/// </summary>
	/// <value>The score total.</value>
	public float ScoreTotal
	{
		get
		{
			// NaN or Infinity reads as the starting score, so it does not spread into later sums.
			if(float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal))
			{
				return InitialScore;
			}
			return scoreTotal;
		}
		set { scoreTotal = value; }
	}
	/// <summary>
	/// Gets ScoreTotal modified by the player's affecting stats
	/// </summary>
	/// <value>The score total stat affected.</value>
	public float ScoreTotalStatAffected { get { return ScoreTotal * PlayerStatsSingleton.Instance.Speed; } }

	#endregion

	/// <summary>
	/// Reset the stats
	/// </summary>
	public override void Reset()
	{
		ScoreTotal = InitialScore;

		strokeLengths.Clear();
		strokeSpeeds.Clear();
		strokeIntervals.Clear();

		StrokeIntervalAverage = 0;
		StrokeLengthAverage = 0;
		StrokeLengthPercentage = 0;
		StrokeSpeedAverage = 0;

		base.Reset();
	}

	/// <summary>
	/// Called when the player moves the computer 
	/// </summary>
	/// <param name="distance">The length of the player's stroke.</param>
	/// <param name="time">The time since the start of the frame to the end of the stroke.</param>
	public void OnNewStrokeInput(float distance, float time)
	{
		strokeLengths.Add(distance);
		strokeSpeeds.Add(time);

		float interval = CalculateTimeDifference(InitialScore);
		float score = (distance * time) / interval;
		// A ratio of 100 gives log10 = 2, so a gain of 0.08. A ratio at or below 0 gives NaN or
		// -Infinity, which the check below skips.
		score = Mathf.Log(score, 10.0f) * 0.04f;

		//Incase the log algorithm yields NAN or Infinity, skip adding the score
		if(!float.IsNaN(score) && !float.IsInfinity(score))
		{
			// 0.33 roughly averages the three stats; with all three at 1 the gain is scaled by
			// 0.99.
			ScoreTotal += score * ((PlayerStatsSingleton.Instance.Technique + EventEndurance + GameEndurance) * 0.33f);
		}

		KeepScoresWithinLimits();
	}

	/// <summary>
	/// Updates the player's performance stats
	/// </summary>
	public void UpdatePerformanceStats()
	{
		timeSinceLastStroke += Time.deltaTime;
		// The score decays by 0.2 per second, so with no strokes a score of 1 falls to the 0.3
		// floor in 3.5 seconds.
		ScoreTotal -= 0.2f * Time.deltaTime;
		KeepScoresWithinLimits();

		UpdateStrokeSpeedIntervals();
	}

	private void KeepScoresWithinLimits()
	{
		// Holds the score within [0.3, 1], raising it to the floor before capping it.
		ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
		ScoreTotal = ScoreTotal < 1f ? ScoreTotal : 1f;
	}
}
