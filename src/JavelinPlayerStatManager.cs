/*
 * Keeps a javelin score clamped between 0.3 and 1 in a lazily created singleton. Each stroke
 * raises the score, and every frame UpdatePerformanceStats drains it. GetJavelinThrowFactor turns
 * the score and Power into a throw value.
 */
using UnityEngine;

public class JavelinPlayerStatManager : PlayerStatManagerBase {
	private const float InitialScore = 0.3f;
	
	private float previousStrokeTime; 
	private static JavelinPlayerStatManager instance;
	private float scoreTotal;
	
	public static JavelinPlayerStatManager Instance {
	
		get {
			if(instance == null) {
				instance = new JavelinPlayerStatManager();
			}
			return instance;
		}
	
	}
	
	public float ScoreTotal {
		get {
			// A NaN or infinite stored score reads as the 0.3 floor.
			if(float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal)) {
				return InitialScore;
			}
			return scoreTotal;
		}
		set {
			scoreTotal = value;
		}
	}
	
	public float ScoreTotalStatAffected {
		get {
			return ScoreTotal * PlayerStatsSingleton.Instance.Speed;
		}
	}
	
	public override void Reset() {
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
	
	
	public void OnNewStrokeInput(float distance, float time) {
		
		//Save data for calculation of averages
        strokeLengths.Add(distance);
        strokeSpeeds.Add(time);
		
		//Calculate intervals
		//If more than x seconds has passed since the last, reset interval
		float interval = CalculateTimeDifference(2.5f);
		// Example: a product over interval of 100 gives log10 of 2, times 0.06, so 0.12 before
		// Technique.
		float factor = distance * time / interval;
		
		factor = Mathf.Log ( factor, 10 ) * 0.06f;
		
		// A non-positive factor gives a NaN or negative-infinity log, so that stroke adds nothing.
		if(!float.IsNaN(factor) && !float.IsInfinity(factor)) {
			ScoreTotal += factor * PlayerStatsSingleton.Instance.Technique;
		}
		
		
		KeepScoresWithinLimits();
	
	}
	
	public void UpdatePerformanceStats() {
		
		timeSinceLastStroke += Time.deltaTime;
		
		float economyLossFactor = 0.18f;

		// With both endurances at 1 the drain is 0.18 per second, and with both at 0 it is 0.36.
		ScoreTotal -= economyLossFactor * Time.deltaTime + economyLossFactor * Time.deltaTime * (((1 - EventEndurance) + (1 - GameEndurance)) * 0.5f);
		
		KeepScoresWithinLimits();
		
		UpdateStrokeSpeedIntervals();
	}
	
	
	public float GetJavelinThrowFactor() {
		
		// A score of 0.3 and Power 1 give (600 + 1000) * 0.45 = 720.
		return (ScoreTotal * 2000 + PlayerStatsSingleton.Instance.Power * 1000) * 0.45f;
		
	}
	
	private void KeepScoresWithinLimits() {
		
		ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
		ScoreTotal = ScoreTotal < 1 ? ScoreTotal : 1;
		
	}
	
}
