/*
 * Keeps a lazily created single long-jump score clamped to 0.3–1. Each stroke adds a logarithmic
 * bonus scaled by technique, per-frame updates drain it by an endurance-weighted penalty, and the
 * jump factor scales it by leap.
 */
using UnityEngine;

public class LongjumpPlayerStatManager : PlayerStatManagerBase
{
    private const float InitialScore = 0.3f;

    private static LongjumpPlayerStatManager instance;
    public static LongjumpPlayerStatManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LongjumpPlayerStatManager();
            }
            return instance;
        }
    }

    private float scoreTotal;
    public float ScoreTotal
    {
        // A NaN or infinite stored total reads back as the 0.3 floor.
        get { if (float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal)) { return InitialScore; } return scoreTotal; }
        set { scoreTotal = value; }
    }

    public override void Reset()
    {
        ScoreTotal = InitialScore;
        strokeLengths.Clear();
        strokeSpeeds.Clear();
        strokeIntervals.Clear();
        StrokeIntervalAverage = 0f;
        StrokeLengthAverage = 0f;
        StrokeLengthPercentage = 0f;
        StrokeSpeedAverage = 0f;
        base.Reset();
    }

    public void OnNewStrokeInput(float distance, float time)
    {
        strokeLengths.Add(distance);
        strokeSpeeds.Add(time);

        float timeDifference = CalculateTimeDifference(0.8f);

        float score = distance * time / timeDifference;
        // Adds 0.06 times log10 of the ratio, so a ratio of 100 gives 0.12 before technique. A
        // ratio of zero or below gives NaN or negative infinity, and the check below skips it.
        score = Mathf.Log(score, 10f) * 0.06f;
        if (!(float.IsNaN(score) || float.IsInfinity(score)))
        {
            ScoreTotal += score * PlayerStatsSingleton.Instance.Technique;
        }
        KeepScoresWithinLimits();
    }

    // Should be called in update.
    public void UpdatePerformanceStats()
    {
        timeSinceLastStroke += Time.deltaTime;
        float penalty = 0.18f;
        // With both endurances at 1 the drain is 0.18 per second. With both at 0 it doubles to
        // 0.36.
        ScoreTotal -= penalty * Time.deltaTime + penalty * Time.deltaTime * (((1 - EventEndurance) + (1 - GameEndurance))*0.5f);
        UpdateStrokeSpeedIntervals();
        KeepScoresWithinLimits();
    }

    public float GetLongjumpJumpFactor()
    {
        return ScoreTotal * PlayerStatsSingleton.Instance.Leap*0.4f;
    }

    private void KeepScoresWithinLimits()
    {
        // The floor is applied first and the ceiling second, so the total ends within 0.3–1.
        ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
        ScoreTotal = ScoreTotal < 1f ? ScoreTotal : 1f;
    }
}
