using UnityEngine;

/// <summary>
/// Maintains the player's stats for the polevault event.
/// </summary>
public class PolevaultPlayerStatManager : PlayerStatManagerBase
{
    //// Public properties
    /// <summary>
    /// Gets the instance of the singleton
    /// </summary>
    public static PolevaultPlayerStatManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PolevaultPlayerStatManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// Gets or sets the player's total score in the event
    /// </summary>
    public float ScoreTotal
    {
        get
        {
            // A non-finite stored value reads back as InitialScore, so the clamp and the +=
            // updates always start from a finite number.
            if (float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal))
            {
                return InitialScore;
            }
            return scoreTotal;
        }
        set
        {
            scoreTotal = value;
        }
    }

    //// Constants
    /// <summary>
    /// Initial and minimum score
    /// </summary>
    private const float InitialScore = 0.3f;

    //// Private member fields
    /// <summary>
    /// The instance of the singleton.
    /// </summary>
    private static PolevaultPlayerStatManager instance;
    /// <summary>
    /// The player's total score, value is always between 0.3f and 1.0f (inclusive)
    /// </summary>
    private float scoreTotal;

    //// Public methods
    /// <summary>
    /// Resets the object to default state
    /// </summary>
    public override void Reset()
    {
        ScoreTotal = InitialScore;

        this.strokeLengths.Clear();
        this.strokeSpeeds.Clear();
        this.strokeIntervals.Clear();

        StrokeIntervalAverage = 0f;
        StrokeLengthAverage = 0f;
        StrokeLengthPercentage = 0f;
        StrokeSpeedAverage = 0f;

        base.Reset();
    }
    /// <summary>
    /// When the user lifts their finger after drawing a stroke
    /// </summary>
    /// <param name="distance">The distance travelled by the finger.</param>
    /// <param name="time">Time spent drawing the stroke.</param>
    public void OnNewStrokeInput(float distance, float time)
    {
        strokeLengths.Add(distance);
        strokeSpeeds.Add(time);

        float timeDifference = CalculateTimeDifference(0.8f);
        float score = distance * time / timeDifference;
        // Base-10 log of the ratio, so a ratio of 100 adds 0.08 before Technique, and a ratio
        // under 1 gives a negative term that lowers the score. A zero or negative ratio yields NaN
        // or infinity and is skipped below.
        score = Mathf.Log(score, 10f) * 0.04f;
        if (!float.IsNaN(score) && !float.IsInfinity(score))
        {
            ScoreTotal += score * PlayerStatsSingleton.Instance.Technique;
        }
        KeepScoresWithinLimits();
    }
    /// <summary>
    /// Update function, gradually degrade player's score.
    /// </summary>
    public void UpdatePerformanceStats()
    {
        this.timeSinceLastStroke += Time.deltaTime;

        float degradeValue = 0.25f;
        // Decay per second is 0.25 plus 0.25 times the mean shortfall of the two endurances, so
        // 0.25 when both are 1 and 0.5 when both are 0.
        ScoreTotal -= degradeValue * Time.deltaTime + degradeValue * Time.deltaTime * (1f - this.EventEndurance + (1f - this.GameEndurance)) / 2f;

        base.UpdateStrokeSpeedIntervals();

        KeepScoresWithinLimits();
    }
    /// <summary>
    /// Calcualtes the player's jump height for the polevault event.
    /// </summary>
    /// <returns>The player's jump height in m.</returns>
    public float GetJumpHeightValue()
    {
        // With the score clamped, this gives 0.75 to 2.5 before Leap.
        float heightValue = ScoreTotal * 2.5f;
        heightValue *= PlayerStatsSingleton.Instance.Leap;
        return heightValue;
    }
    /// <summary>
    /// Keeps all game score values within their limits.
    /// </summary>
    private void KeepScoresWithinLimits()
    {
        // Clamps to 0.3 to 1 inclusive.
        ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
        ScoreTotal = ScoreTotal < 1f ? ScoreTotal : 1f;
    }
}
