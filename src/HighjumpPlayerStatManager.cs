/*
 * Keeps a high-jump score between 0.3 and 1.0. Each stroke adds a log-scaled gain weighted by
 * Technique, and each frame drains the score by an amount that grows as the endurance values fall.
 * The jump height maps the score above 0.3 through Leap.
 */
using UnityEngine;

public class HighjumpPlayerStatManager : PlayerStatManagerBase {

	#region SINGLETON PATTERN
	private static HighjumpPlayerStatManager instance;
	public static HighjumpPlayerStatManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new HighjumpPlayerStatManager();
			}
			return instance;
		}
	}
	#endregion

	private float InitialScore;
	private float scoreTotal;
	public float ScoreTotal {
		get {
			// A NaN or infinite stored total reads as the 0.3 floor.
			if(float.IsInfinity(scoreTotal) || float.IsNaN(scoreTotal)) {
				return 0.3f;
			}
			return scoreTotal;
		}
		set { scoreTotal = value; }
	}

	void Awake() {
		InitialScore = 0.3f;
	}
	
	#region GENERIC GETTER FUNCTIONS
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
	
	public void OnNewStrokeInput(float distance, float time)
	{
		strokeLengths.Add(distance);
		strokeSpeeds.Add(time);
		
		
		float timeDifference = CalculateTimeDifference(1.6f);
		float scoreGain = (distance * time) / timeDifference;
		
		// A ratio of exactly 1 gives log 0, so no gain, and a ratio below 1 gives a negative gain.
		scoreGain = Mathf.Log(scoreGain, 10) * 0.06f;

		// A ratio of 0 gives negative infinity and a negative ratio gives NaN, so both are skipped
		// here.
		if(!float.IsNaN(scoreGain) && !float.IsInfinity(scoreGain))
		{
			ScoreTotal += scoreGain * PlayerStatsSingleton.Instance.Technique;
		}

		KeepScoresWithinLimits();
	}
	
	public void UpdatePerformanceStats()
	{	
		timeSinceLastStroke += Time.deltaTime;
		
		//lose points over time
		float pointsLostOverTime = 0.18f;
		// With both endurance values at 0.5, the drain is 0.18 × 1.5 = 0.27 per second.
		ScoreTotal -= (pointsLostOverTime * Time.deltaTime) + 
						(pointsLostOverTime * Time.deltaTime)*
						((1 - EventEndurance + 
						(1 - GameEndurance))*0.5f); 
		
		KeepScoresWithinLimits();

		UpdateStrokeSpeedIntervals();
	}
	
	public float GetJumpHeightValue()
	{
		// At the 1.0 ceiling this is 0.56 before Leap; at the floor it is 0.
		float tempJumpHeight = (ScoreTotal - 0.3f) * 0.8f;
		
		tempJumpHeight *= PlayerStatsSingleton.Instance.Leap;
		
		return tempJumpHeight;
	}

	//Score total between 0.3f-1.0f
	void KeepScoresWithinLimits()
	{
		ScoreTotal = (ScoreTotal > 0.3f) ? ScoreTotal : 0.3f;
		ScoreTotal = (ScoreTotal < 1.0f) ? ScoreTotal : 1.0f;
		
	}
	
	#endregion
}
