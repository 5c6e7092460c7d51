using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Common.InGame;
using JavelinEvent;


/// <summary>
/// Sends and applies javelin throws, attempts and player states as space-separated text messages.
/// Every received field is validated before use, and malformed messages are dropped.
/// </summary>
public class JavelinNetworkManager : NetworkManagerBase
{

    IJavelinPlayerManager playerManager;
    Common.InGameInterfaces.IScoreManager scoreManager;
    JavelinPlayerStatManager playerStatManager;


    void Awake()
    {
        base.Awake();

        playerManager = JavelinEvent.SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        playerStatManager = JavelinPlayerStatManager.Instance;
    }





    public override void ManageNetworkEvents(bool connect)
    {

        base.ManageNetworkEvents(connect);
        if (connect)
        {
            staticNetworkController.OnJavelinMessageReceived += new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnJavelinMessageReceived);

        }
        else
        {
            staticNetworkController.OnJavelinMessageReceived -= new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnJavelinMessageReceived);

        }

    }

    protected override NetworkEventMessageType GetNetworkManagerType()
    {
        return NetworkEventMessageType.JavelinMessage;
    }

    void staticNetworkController_OnJavelinMessageReceived(string message)
    {

        // Empty entries are removed, so repeated spaces do not shift the field indexes.
        List<string> newStrings = new List<string>(message.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries));



        // Messages shared by all events are handled by the base class first.
        if (ProcessCommonNetworkMessage(newStrings))
            return;



        if (newStrings.Count < 2)
            return;

        // After the type token is removed, index 0 is the javelin sub-message, and its fields
        // start at index 1.
        newStrings.RemoveAt(0);//remove the message type
        if (!System.Enum.IsDefined(typeof(JavelinNetworkMessageType), newStrings[0]))
            return;
        JavelinNetworkMessageType networkMessage = (JavelinNetworkMessageType)System.Enum.Parse(typeof(JavelinNetworkMessageType), newStrings[0]);



        switch (networkMessage)
        {
            case JavelinNetworkMessageType.NewReleaseMessage:

                float releaseX, releaseY, releaseZ, angle, throwFactor;
                // Needs the release kind, x, y, z, angle and throw factor, in the order
                // SendNewReleaseJavelinMessage writes them.
                if (newStrings.Count < 7
                    || !System.Enum.IsDefined(typeof(JavelinReleaseEnum), newStrings[1])
                    || !float.TryParse(newStrings[2], NumberStyles.Float, CultureInfo.InvariantCulture, out releaseX)
                    || !float.TryParse(newStrings[3], NumberStyles.Float, CultureInfo.InvariantCulture, out releaseY)
                    || !float.TryParse(newStrings[4], NumberStyles.Float, CultureInfo.InvariantCulture, out releaseZ)
                    || !float.TryParse(newStrings[5], NumberStyles.Float, CultureInfo.InvariantCulture, out angle)
                    || !float.TryParse(newStrings[6], NumberStyles.Float, CultureInfo.InvariantCulture, out throwFactor))
                    break;

                JavelinReleaseEnum releaseEnum = (JavelinReleaseEnum)System.Enum.Parse(typeof(JavelinReleaseEnum), newStrings[1]);
                Vector3 vector3 = new Vector3(releaseX, releaseY, releaseZ);

                playerManager.ReplaceWithRealJavelin(releaseEnum, vector3, angle, throwFactor);

                break;

            case JavelinNetworkMessageType.UpdatePlayerPathTimer:
                int state;
                float pathTime, pathScoreTotal, pathTimeStamp;
                if (newStrings.Count < 5
                    || !int.TryParse(newStrings[1], out state)
                    || !float.TryParse(newStrings[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pathTime)
                    || !float.TryParse(newStrings[3], NumberStyles.Float, CultureInfo.InvariantCulture, out pathScoreTotal)
                    || !float.TryParse(newStrings[4], NumberStyles.Float, CultureInfo.InvariantCulture, out pathTimeStamp))
                    break;
                // A path-timer update is applied only when this side is already in the same player
                // state, so updates from an earlier or later state are ignored.
                if ((int)playerManager.PlayerState == state)
                {
                    networkInterp.NetworkUpdatePlayerPathTimer(state, pathTime, pathScoreTotal, pathTimeStamp);
                    
                }
                else
                {
                }

                break;
            case JavelinNetworkMessageType.PlayerStateChanged:

                // Player states travel by enum name here, but as an int in path-timer updates.
                if (newStrings.Count < 2 || !System.Enum.IsDefined(typeof(PlayerStateEnum), newStrings[1]))
                    break;

                PlayerStateEnum javelinState = (PlayerStateEnum)System.Enum.Parse(typeof(PlayerStateEnum), newStrings[1]);
                playerManager.PlayerState = javelinState;

                break;
            case JavelinNetworkMessageType.RegisterNewAttempt:

                int attemptNum;
                bool attemptSuccess;
                float attemptValue;
                if (newStrings.Count < 5
                    || !int.TryParse(newStrings[1], out attemptNum)
                    || !bool.TryParse(newStrings[2], out attemptSuccess)
                    || !float.TryParse(newStrings[3], NumberStyles.Float, CultureInfo.InvariantCulture, out attemptValue)
                    || !System.Enum.IsDefined(typeof(CurrentPlayerEnum), newStrings[4]))
                    break;

                ValueSuccessAttempt attempt = new ValueSuccessAttempt(attemptValue, attemptSuccess);
                CurrentPlayerEnum currentPlayer = (CurrentPlayerEnum)System.Enum.Parse(typeof(CurrentPlayerEnum), newStrings[4]);

                scoreManager.RegisterNewAttemptMulti(attemptNum, attempt, currentPlayer);

                // The shown distance is updated only for successful attempts. Fouls still get
                // registered.
                if (attempt.Success)
                    playerManager.DistanceAttempt = attempt.Value;

                scoreManager.GetHighestHeightForHeat(currentPlayer);

                break;




        }




    }

    /// <summary>
    /// Sent on the unreliable channel because each update replaces the previous one. The receiver
    /// reads the state, time, score and timestamp; it does not read the two endurance values.
    /// </summary>
    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float eventEndurance, float gameEndurance)
    {

        string message = JavelinNetworkMessageType.UpdatePlayerPathTimer.ToString();
        // Floats are written with the invariant culture. The receiver parses them with
        // float.TryParse and the same culture, so both sides format numbers the same way.
        message += " " + ((int)playerStateEnum).ToString() + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + scoreTotal.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
    {
        string message = JavelinNetworkMessageType.PlayerStateChanged.ToString();
        message += " " + playerStateEnum.ToString();

        staticNetworkController.MySendMessage(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player)
    {
        string message = JavelinNetworkMessageType.RegisterNewAttempt.ToString();
        // The fields are attempt number, success, value and player name, matching the
        // RegisterNewAttempt parser.
        message += " " + attemptNum.ToString() + " " + success.ToString() + " " + value.ToString(CultureInfo.InvariantCulture) + " " + player;


        staticNetworkController.MySendMessage(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }


    internal void SendNewReleaseJavelinMessage(JavelinReleaseEnum releaseEnum, Vector3 vector3, float angle, float throwFactor)
    {
        string message = JavelinNetworkMessageType.NewReleaseMessage.ToString();
        message += " " + releaseEnum.ToString() + " " + vector3.x.ToString(CultureInfo.InvariantCulture) + " " + vector3.y.ToString(CultureInfo.InvariantCulture) + " " + vector3.z.ToString(CultureInfo.InvariantCulture) + " " + angle.ToString(CultureInfo.InvariantCulture) + " " + throwFactor.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessage(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }
}
