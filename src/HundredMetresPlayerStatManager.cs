/*
 * Keeps the hundred-metres swim score as a lazily created singleton, held between 0.3 and 1. Each
 * stroke adds a log-scaled gain weighted by technique, and each frame drains the score faster as
 * endurance falls. Reset restores the floor and clears the stroke history.
 */
using UnityEngine;

public class HundredMetresPlayerStatManager : PlayerStatManagerBase {

    private const float InitialScore = 0.3f;

    static HundredMetresPlayerStatManager instance;

    float scoreTotal;

    public static HundredMetresPlayerStatManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HundredMetresPlayerStatManager();
            }
            return instance;
        }
    }

    public float ScoreTotal
    {
        get
        {
            // A NaN or infinite score reads back as the floor, so it never leaks to callers.
            if (float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal))
            {
                return InitialScore;
            }
            return scoreTotal;
        }
        set {
            scoreTotal = value;
        }
    }

    public float ScoreTotalStatAffected
    {
        get
        {
            return ScoreTotal * PlayerStatsSingleton.Instance.Speed * 0.8F;         
        }
    }

    public override void Reset()
    {
        ScoreTotal = InitialScore;
        strokeLengths.Clear();
        strokeSpeeds.Clear();
        strokeIntervals.Clear();
        StrokeIntervalAverage = 0F;
        StrokeLengthAverage = 0F;
        StrokeLengthPercentage = 0F;
        StrokeSpeedAverage = 0F;

        base.Reset();
    }

    public void OnNewStrokeInput(float distance, float time )
    {
        strokeLengths.Add(distance);
        strokeSpeeds.Add(time);

        float timeDifference = CalculateTimeDifference(0.4F);
        float score = distance * time/timeDifference;
        // The gain is 0.03 times the base-10 log, e.g. a raw score of 10 adds 0.03 before
        // technique; a raw score of zero or below gives NaN or -infinity, which the check below
        // skips.
        score = Mathf.Log(score, 10F) * 0.03F;

        if (!float.IsNaN(score) && !float.IsInfinity(score))
        {
            ScoreTotal += score * PlayerStatsSingleton.Instance.Technique;
        }

        KeepScoresWithinLimits();
    }

    // What should happen over time with the peformance stats to make them go against you 
    public void UpdatePerformanceStats() {

        timeSinceLastStroke += Time.deltaTime;
        // The drain is 0.12 per second plus up to 0.12 more, scaled by the mean endurance deficit;
        // both endurances at 0.5 give 0.18 per second.
        ScoreTotal -= 0.12F * Time.deltaTime + 0.12F * Time.deltaTime * ((1F - EventEndurance + (1F - GameEndurance))* 0.5F);

        KeepScoresWithinLimits();

		UpdateStrokeSpeedIntervals ();
    }

    private void KeepScoresWithinLimits()
    {
        // The floor is applied first, then the ceiling of 1.
        ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
        ScoreTotal = ScoreTotal < 1F ? ScoreTotal : 1F;
    }
}
