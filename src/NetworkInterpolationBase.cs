using UnityEngine;
using System.Linq;
using Common.InGameInterfaces;


/// <summary>
/// Buffers the opponent's reported path timer and score. It plays them back a fixed delay behind
/// the synced network clock, so the values blend between two received samples instead of jumping on
/// each packet.
/// </summary>
public class NetworkInterpolationBase : MonoBehaviour 
{
    #region Member variables

    /// <summary>
    /// Playback delay in seconds against NetworkTimeSync time. At 0.2, a frame at network time 10.0
    /// shows the state stamped around 9.8.
    /// </summary>
    double interpolationBackTime = 0.2;
    /// <summary>
    /// Number of valid slots in m_BufferedState, capped at its length. It is reset to zero when the
    /// player state changes, so samples from the old state are not blended with the new one.
    /// </summary>
    private int m_TimestampCount = 0;

    #endregion
    
    #region Get/Set properties

    public float PlayerPathTimer { get; set; }
    public float ScoreTotal { get; set; }
    public float PlayerState { get; set; }
    public int CurrentState { get; set; }

    #endregion

    internal struct State
    {
        internal float timestamp;
        internal int playerState;
        internal float playerPathTimer;
        internal float scoreTotal;
    }

    /// <summary>
    /// Holds the last 20 samples, newest at index 0.
    /// </summary>
    State[] m_BufferedState = new State[20];


    /// <summary>
    /// Pushes a new sample onto the front of the buffer. A change of playerState restarts the valid
    /// count, so only samples of the new state are used.
    /// </summary>
    public void NetworkUpdatePlayerPathTimer (int playerState, float playerPathTimer, float scoreTotal, float timeStamp)
    {
        if (CurrentState != playerState)
        {
            CurrentState = playerState;
            m_TimestampCount = 0;
        }
        
        // The path timer is a progress value clamped to at most 1.
        if (playerPathTimer > 1.0f)
            playerPathTimer = 1.0f;

        // Shift buffer contents, oldest data erased, 18 becomes 19, ... , 0 becomes 1
        for (int i = m_BufferedState.Length-1; i >= 1; i--)
        {
            m_BufferedState[i] = m_BufferedState[i-1];
        }

        State state = new State();
        state.timestamp = timeStamp;
        state.playerState = playerState;
        state.playerPathTimer = playerPathTimer;
        state.scoreTotal = scoreTotal;

        // Save currect state
        m_BufferedState[0] = state;

        // The count grows by one per sample, up to 20.
        m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);

        // Check integrity, lowest numbered state in the buffer is newest and so on
        for (int i = 0; i < m_TimestampCount-1; i++)
        {
            if (m_BufferedState[i].timestamp < m_BufferedState[i+1].timestamp)
                Debug.Log ("State inconsistent");
        }
    }


    /// <summary>
    /// Sets PlayerPathTimer and ScoreTotal for this frame from the buffered samples.
    /// </summary>
    public void UpdateValues()
    {
        double currentTime = NetworkTimeSync.instance.time;
        
        double interpolationTime = currentTime - interpolationBackTime;
        
        // We play back the buffered states interpolationBackTime in the past.
        
        if (m_BufferedState[0].timestamp > interpolationTime)
        {
            for (int i=0;i < m_TimestampCount;i++)
            {
                if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount-1)
                {
                    // The state one slot newer than the best playback state
                    State rhs = m_BufferedState[Mathf.Max(i-1, 0)];
                    // The best playback state (closest to interpolationBackTime old)
                    State lhs = m_BufferedState[i];
                    
                    // Use the time between the two slots to determine if interpolation is necessary
                    double length = rhs.timestamp - lhs.timestamp;
                    // With lhs at 9.7, rhs at 9.9 and a playback time of 9.8, length is 0.2 and t
                    // is 0.5. The length guard avoids dividing by almost zero when two samples
                    // share a timestamp.
                    float t = 0.0F;
                    // As interpolationTime gets closer to rhs.timestamp t gets closer to 1 in 
                    // which case rhs is only used

                    if (length > 0.0001)
                    t = (float)((interpolationTime - lhs.timestamp) / length);
                                        
                    // If t=0 this just uses the values of the best playback state (i) 

                    PlayerPathTimer = Mathf.Lerp(lhs.playerPathTimer, rhs.playerPathTimer, t);
                    ScoreTotal = Mathf.Lerp(lhs.scoreTotal, rhs.scoreTotal, t);
                    return;
                }
            }
        }
        else
        {
            // The newest sample is already older than the playback time, so the path timer is
            // pushed one step past it by the difference of the last two samples. For example, 0.5
            // and 0.45 give 0.55. The score is held.
            State lhs= m_BufferedState[0];
            if (m_TimestampCount > 1)
            {
                State rhs= m_BufferedState[1];
                PlayerPathTimer = lhs.playerPathTimer + (lhs.playerPathTimer - rhs.playerPathTimer);
                ScoreTotal = lhs.scoreTotal;                
            }
            else
            {
                PlayerPathTimer = lhs.playerPathTimer;
                ScoreTotal = lhs.scoreTotal;                
            }
        }
    }
}
