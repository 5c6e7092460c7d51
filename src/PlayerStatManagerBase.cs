/*
 * Keeps rolling stroke statistics for a player: lists of stroke lengths, speeds and intervals,
 * plus averages that UpdateStrokeSpeedIntervals recomputes from them. CalculateTimeDifference
 * records the time since the last stroke as a new interval, zeroes that timer and keeps at most
 * the five newest intervals. The endurance properties return a fixed 1.0, and the virtual Reset is
 * empty here.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerStatManagerBase 
{
	protected float	strokeLengthAverage = 0.0f;
	protected float	strokeLengthPercentage = 0.0f;
	protected float	strokeSpeedAverage = 0.0f;
	protected float	strokeSpeedPercentage = 0.0f;
	protected float	strokeIntervalAverage = 0.0f;
    protected List<float> strokeLengths = new List<float>();
	protected List<float> strokeSpeeds = new List<float>();
	protected List<float> strokeIntervals = new List<float>();

    private float eventEndurance = 1.0f;
    private float gameEndurance = 1.0f;

    /// <summary>
    /// Read and then zeroed by CalculateTimeDifference, so each recorded interval covers only the
    /// time since the previous call.
    /// </summary>
    public float timeSinceLastStroke { get; set; }

    public float EventEndurance
    {
        get { return 1.0f; }
    }

    public float GameEndurance
    {
        get { return 1.0f; }
    }
    public virtual void Reset()
	{}


	


    protected float CalculateTimeDifference(float eventEnduranceFactor)
    {
        float strokeInterval = timeSinceLastStroke;
		timeSinceLastStroke = 0;
        strokeIntervals.Add(strokeInterval);
        // After a sixth entry is added the oldest is dropped, so the list holds the five newest
        // intervals. For example, intervals a through f leave b through f.
        if (strokeIntervals.Count > 5)
        {
            strokeIntervals.RemoveAt(0);
            float strokeDifference = StrokeIntervalAverage - strokeInterval;
            strokeDifference = (strokeDifference > 0) ? strokeDifference : -strokeDifference;
            strokeDifference = strokeDifference * eventEnduranceFactor;
            strokeDifference = (strokeDifference > .1f) ? .1f : strokeDifference;
        }
        // Returns the raw interval just recorded.
        return strokeInterval;
    }

	protected void UpdateStrokeSpeedIntervals()
	{
		// Each average is recomputed only when its list has entries, so an empty list keeps the
		// previous average and avoids dividing by zero.
		if (strokeLengths.Count > 0)
		{
			float allLengths = 0;
			foreach (float l in strokeLengths)
			allLengths += l;
			StrokeLengthAverage = allLengths/strokeLengths.Count;
			// Average length as a fraction of 768; for example, an average of 384 gives 0.5.
			StrokeLengthPercentage = StrokeLengthAverage/768f;
		}
		if (strokeSpeeds.Count > 0)
		{
			float allSpeeds = 0;
			foreach (float s in strokeSpeeds)
				allSpeeds += s;
			StrokeSpeedAverage = allSpeeds/strokeSpeeds.Count;
		}
		if (strokeIntervals.Count > 0)
		{
			float allIntervals = 0;
			foreach (float i in strokeIntervals)
				allIntervals += i;
			StrokeIntervalAverage = allIntervals/strokeIntervals.Count;
		}
	}

   




	public float StrokeLengthAverage
	{
		get { return strokeLengthAverage; }
		set { strokeLengthAverage = value; }
	}

		public float StrokeLengthPercentage
	{
		get { return strokeLengthPercentage; }
		set { strokeLengthPercentage = value; }
	}

	
	public float StrokeSpeedAverage
	{
		get { return strokeSpeedAverage; }
		set {  strokeSpeedAverage = value;}
	}

	public float StrokeSpeedPercentage
	{
		get { return strokeSpeedPercentage; }
		set { strokeSpeedPercentage = value; }
	}
	
	public float StrokeIntervalAverage
	{
		get { return strokeIntervalAverage; }
		set { strokeIntervalAverage = value; }
	}

}
