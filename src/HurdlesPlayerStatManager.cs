using UnityEngine;

public class HurdlesPlayerStatManager : PlayerStatManagerBase
{
	
	const float InitialScore = 0.3f;

	static HurdlesPlayerStatManager instance;
	float scoreTotal;

	public static HurdlesPlayerStatManager Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new HurdlesPlayerStatManager();
			}
			return instance;
		}
	}
	
	public float ScoreTotal { get { if( float.IsInfinity( scoreTotal ) || float.IsNaN( scoreTotal ) ) return InitialScore; return scoreTotal; } set { scoreTotal = value; } }

	public float ScoreTotalStatAffected
	{
		get
		{
			return ScoreTotal * PlayerStatsSingleton.Instance.Speed * 0.8f;
		}
	}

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
	
	public void OnNewStrokeInput( float distance, float time )
	{
		strokeLengths.Add( distance );
		strokeSpeeds.Add( time );

		// calculate velocity bonus
		float timeDiff = CalculateTimeDifference( 0.4f );
		float velocity = distance * time / timeDiff ;
		// Base-10 log scales the bonus: a velocity of 10 adds 0.03 and a velocity of 100 adds
		// 0.06, while a velocity below 1 gives a negative bonus. A zero velocity gives negative
		// infinity and a negative one gives NaN, and both are skipped below.
		float bonus = Mathf.Log( velocity, 10 ) * 0.03f;
		
		// fix for non-number values
		if( float.IsNaN(bonus) || float.IsInfinity(bonus) )
		{
		}
		else
		{
			ScoreTotal += bonus * PlayerStatsSingleton.Instance.Technique;
		}
		
		KeepScoresWithinLimits();
	}
	
	public void UpdatePerformanceStats()
	{
		timeSinceLastStroke += Time.deltaTime;
		// Score drains by 0.12 per second, plus up to another 0.12 scaled by the average shortfall
		// of the two endurance values. With both at 1 the drain is 0.12/s; with both at 0 it is
		// 0.24/s.
		ScoreTotal -= 0.12f * Time.deltaTime + 0.12f * Time.deltaTime * (( 1 - EventEndurance + ( 1 - GameEndurance ) ) * 0.5f );
		
		KeepScoresWithinLimits();
		UpdateStrokeSpeedIntervals();
	}
	
	void KeepScoresWithinLimits()
	{
		// Clamps the score to the range [InitialScore, 1], so hurdle hits and drain never push it
		// below 0.3.
		ScoreTotal = ScoreTotal > InitialScore ? ScoreTotal : InitialScore;
		ScoreTotal = ScoreTotal < 1 ? ScoreTotal : 1;
	}
	
	public void OnPlayerHitHurdle( float impactValue )
	{
		ScoreTotal -= impactValue;
		KeepScoresWithinLimits();
	}
}
