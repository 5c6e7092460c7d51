using UnityEngine;

/// <summary>
/// Player stat manager for 1500, extends the strokes/min, distance per stroke logic with a combined score range from 0 - 1.
/// </summary>
public class FifteenHundredPlayerStatManager : PlayerStatManagerBase {
    /// <summary> The score will never go below this. </summary>
    private const float InitialScore = 0.3f;

    /// <summary> The time of the last stroke. </summary>
    private float previousStrokeTime = 0;

    /// <summary> Singleton instance. </summary>
    private static FifteenHundredPlayerStatManager instance;

    /// <summary> The total performance score. </summary>   
    private float scoreTotal = 0;

    /// <summary> Gets the singleton instance. </summary>
    public static FifteenHundredPlayerStatManager Instance {
        get {
            if (instance == null) {
                instance = new FifteenHundredPlayerStatManager();
            }
            return instance;
        }
    }

    /// <summary> Gets or sets the total performance score, falling back to <see cref="InitialScore"/> when it is not a finite number. </summary>
    public float ScoreTotal {
        get {
            if (float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal)) {
                return InitialScore;
            }

            return scoreTotal;
        }

        set {
            scoreTotal = value;
        }
    }

    /// <summary> Gets the total score modified by speed. </summary>
    public float ScoreTotalStatAffected => ScoreTotal * PlayerStatsSingleton.Instance.Speed;

    /// <summary> Resets all player statistics and strokes. </summary>
    public override void Reset() {
        // Starts at the floor rather than zero, matching the clamp.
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

    /// <summary> Callback for when a new stroke is detected, passes the pull length and time on distance strokes. </summary>
    /// <param name="distance"> The distance of the stroke in meters. </param>
    /// <param name="time"> The time it took in seconds to make the stroke. </param>
    public void OnNewStrokeInput(float distance, float time) {
        strokeLengths.Add(distance);
        strokeSpeeds.Add(time);

        float timeDifference = CalculateTimeDifference(InitialScore);

        // The ratio goes through a base-10 log, so each tenfold rise adds 0.04 before weighting: a
        // ratio of 10 gives 0.04, and a ratio below 1 lowers the score.
        float scoreIncreasedTotal = distance * time / timeDifference;
        scoreIncreasedTotal = Mathf.Log(scoreIncreasedTotal, 10) * 0.04f;

        // A zero or negative ratio gives a non-finite log, and that stroke then leaves the score
        // unchanged.
        if (!float.IsNaN(scoreIncreasedTotal) && !float.IsInfinity(scoreIncreasedTotal)) {
            // The three stats are roughly averaged by 0.33, so all three at 1 scale the increase
            // by 0.99.
            ScoreTotal += scoreIncreasedTotal * ((PlayerStatsSingleton.Instance.Technique + EventEndurance + GameEndurance) * 0.33f);
        }

        KeepScoresWithinLimits();
    }

    /// <summary> Updates performance statistics and decreases score over time. </summary>
    public void UpdatePerformanceStats() {
        timeSinceLastStroke += Time.deltaTime;

        // Decays 0.2 per second, so a score of 1 reaches the 0.3 floor after 3.5 seconds without
        // strokes.
        ScoreTotal -= 0.2f * Time.deltaTime;
        KeepScoresWithinLimits();

        UpdateStrokeSpeedIntervals();
    }

    /// <summary> Ensures the score stays between <see cref="InitialScore"/> and 1. </summary>
    private void KeepScoresWithinLimits() {
        // Raise to the floor, then cap at 1.
        ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
        ScoreTotal = ScoreTotal < 1 ? ScoreTotal : 1;
    }
}
