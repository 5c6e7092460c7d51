/*
 * Holds three speed samples for a discus throw and combines their averages with the shared Power
 * stat into a throw factor. Reset clears the samples along with the base stats.
 */
using UnityEngine;

public class DiscusPlayerStatManager : PlayerStatManagerBase
{
    private static DiscusPlayerStatManager instance;

    public SpeedContainer phaseOneSpeedContainer = new SpeedContainer();
    public SpeedContainer phaseTwoSpeedContainer = new SpeedContainer();
    public SpeedContainer phaseThreeSpeedContainer = new SpeedContainer();

    /// <summary>
    /// Creates the instance on first access and returns that same object afterwards.
    /// </summary>
    public static DiscusPlayerStatManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DiscusPlayerStatManager();
            }
            return instance;
        }
    }

    public override void Reset()
    {
        phaseOneSpeedContainer.Clear();
        phaseTwoSpeedContainer.Clear();
        phaseThreeSpeedContainer.Clear();

        base.Reset();
    }

    public float GetDiscusThrowFactor()
    {
        float summedAverageSpeed = phaseOneSpeedContainer.Average
            + phaseTwoSpeedContainer.Average
            + phaseThreeSpeedContainer.Average;

        // For example, averages of 1, 2 and 3 with Power 1 give 6 × 100 × 2 × 0.275 = 330.
        return summedAverageSpeed * 100f * (PlayerStatsSingleton.Instance.Power + 1f) * 0.275f;
    }
}
