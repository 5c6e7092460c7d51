/*
 * Estimates an offset between this device's clock and a peer's so both share one time base.
 * SetTimeSyncRepeated sends five time requests 1.5 seconds apart; the peer answers with the
 * original send time plus its own clock, and SetTime turns each answer into a one-way lag (half
 * the round trip) and a clock difference. Differences accumulate into deltaTimeAverage, lags feed
 * a filtered average, and Update publishes time as level time plus both, which
 * NetworkInterpolationBase uses as its current time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class NetworkTimeSync : MonoBehaviour 
{
    #region Member Vars

    /// <summary>
    /// Set in Awake to the last instance awakened; other classes reach the synced clock through it.
    /// </summary>
    public static NetworkTimeSync instance;

    private float lagTimeAverage = 0f;
    private float deltaTimeAverage = 0f;

    private List<float> lagValues = new List<float>();
    private List<float> deltaValues = new List<float>();
    /// <summary>
    /// Lag samples kept between rounds; outlier filtering only starts once there are more than this
    /// many.
    /// </summary>
    private int dataLength = 3;

    private bool firstTimeDiscardLag;

    private int numberOfTimeItterations = 5;
    #endregion

    #region Get/Set properties
    public float time { get; set; }
    #endregion

    private void Awake()
    {
        instance = this;
    }

    public void InitialiseNetworkSyncStuff ()
    {
        StartCoroutine(SetTimeSyncRepeated());
    }

    private void Update()
    {
        // Recomputed every frame, so corrections from an answer take effect on the next frame.
        time = Time.timeSinceLevelLoad + deltaTimeAverage + lagTimeAverage;
    }

    private IEnumerator SetTimeSyncRepeated()
    {
            for (int i = 0; i < numberOfTimeItterations ; i++)
            {
                SendGetServerTimeMessage();
                yield return new WaitForSeconds(1.5f);
            }   
    }

    private void SendGetServerTimeMessage()
    {
        // Invariant culture keeps '.' as the decimal mark so float.Parse on the answer works on
        // any locale.
        string message = (Time.timeSinceLevelLoad + deltaTimeAverage).ToString(CultureInfo.InvariantCulture);
        GameKitBinding.sendData( this.gameObject.name, "ReceivedGetServerTimeMessage", message, false);
    }

    public void ReceivedGetServerTimeMessage(string message)
    {
        // The answering side clears its own corrections, so the time it reports is its raw level
        // time.
        lagTimeAverage = 0f;
        deltaTimeAverage = 0f;

        // The reply reads "sentTime peerTime", parsed back as parts 0 and 1.
        message = message + " " + Time.timeSinceLevelLoad.ToString (CultureInfo.InvariantCulture);

        GameKitBinding.sendData( this.gameObject.name, "ReceivedGetServerTimeMessageResponse", message, false);
    }

    public void ReceivedGetServerTimeMessageResponse(string message)
    {
        List<string> messageParts = new List<string>(message.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries));

        float sentTime = float.Parse (messageParts[0], CultureInfo.InvariantCulture);
        float serverTime = float.Parse (messageParts[1], CultureInfo.InvariantCulture);

        SetTime(sentTime, serverTime);
    }

    public void SetTime(float sentTime, float serverTime)
    {
        float currentTime = Time.timeSinceLevelLoad + deltaTimeAverage;
        // Half the round trip, measured on this side's corrected clock: sent at 9.6 and received
        // at 10.0 gives 0.2 seconds.
        float lagTime = (currentTime - sentTime) * 0.5f;
        
        // Answers with a round trip of two seconds or more are discarded and a new request is
        // sent, adding a round beyond the five.
        if (lagTime < 1f)
        {
            // newDelta is the error left after earlier corrections: with current time 10.0 and
            // peer time 15.2 it is 5.2.
            UpdateValues(lagTime, serverTime - currentTime);
        }
        else
        {
            SendGetServerTimeMessage();
        }
    }

    private void UpdateValues(float lagTime, float newDelta)
    {
        lagValues.Add (lagTime);

        float total = 0;

        string debug = "LAG VALUES ============= ";

        for (int i = 0; i < lagValues.Count; i++)
        {
            total += lagValues [i]; 
            debug += lagValues[i].ToString() + ", ";
        }

        RecalculateAverageLagTime();

        // Accumulated rather than averaged, because each newDelta is measured against the already
        // corrected clock.
        deltaTimeAverage += newDelta;
        lagTimeAverage = RecalculateAverageLagTime();
    }

    /// <summary>
    /// With more than three samples, sorts them, takes the element at index count/2 as median and
    /// drops samples farther than one root-mean-square deviation from it. Example: 0.1, 0.11, 0.12,
    /// 0.5 gives median 0.12 and deviation about 0.19, so 0.5 is removed and the mean is 0.11.
    /// </summary>
    private float RecalculateAverageLagTime ()
    {

        float avgTime = 0f;
        int numberOfElements = lagValues.Count;

        if (numberOfElements > dataLength)
        {
            lagValues.Sort();

            int medianIndex = (int)(numberOfElements * 0.5f);
            float median = lagValues[medianIndex];
            float standardDeviation = 0f;

            foreach (float lag in lagValues)
            {
                standardDeviation += (lag - median) * (lag - median); 
            }

            standardDeviation /= numberOfElements;
            standardDeviation = Mathf.Sqrt(standardDeviation);
            float minRange = median - standardDeviation;
            float maxRange = median + standardDeviation;

            for (int i = numberOfElements-1; i >= 0; i--)
            {
                float time = lagValues[i];
                if ( time < minRange || time > maxRange)
                {
                    lagValues.RemoveAt(i);
                }
            }
        }

        if (numberOfElements > 0)
        {
            foreach (float time in lagValues)
            {
                avgTime += time;
            }
            if (lagValues.Count > 0)
                avgTime /= lagValues.Count;
        }

        // Keeps at most three samples; when the list was sorted above, this drops the largest.
        while (lagValues.Count > dataLength)
        {
            lagValues.RemoveAt(lagValues.Count-1);
        }

        return avgTime;
    }

}
