/// <summary>
/// Keeps speed samples for three throw phases and turns their averages, scaled by the player's
/// power stat, into a throw factor. A lazily created shared instance serves callers, and Reset
/// clears all three phases before the base reset runs.
/// </summary>
public class ShotputPlayerStatManager : PlayerStatManagerBase {

    static ShotputPlayerStatManager instance;
    public SpeedContainer phaseOneSpeedContainer = new SpeedContainer();
    public SpeedContainer phaseTwoSpeedContainer = new SpeedContainer();
    public SpeedContainer phaseThreeSpeedContainer = new SpeedContainer();

    public static ShotputPlayerStatManager Instance {

        get {
            if ( instance == null ) {
                instance = new ShotputPlayerStatManager();
            }

            return instance;
        }
    }

    public override void Reset () {
        this.phaseOneSpeedContainer.Clear();
        this.phaseTwoSpeedContainer.Clear();
        this.phaseThreeSpeedContainer.Clear();

        base.Reset();
    }

    public float GetShotputThrowFactor() {
        float speedPowerFactor = (phaseOneSpeedContainer.Average + phaseTwoSpeedContainer.Average + phaseThreeSpeedContainer.Average);
        // Example: averages summing to 3 with Power 1 give 3 * 65 * 2 * 0.3 = 117.
        return speedPowerFactor * 65 * (PlayerStatsSingleton.Instance.Power + 1) * 0.3f;


    }

}
