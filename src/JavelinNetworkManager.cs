/*
 * Sends and receives javelin-specific multiplayer messages as space-separated text. Each Send
 * method writes a JavelinNetworkMessageType name followed by its fields and hands the string to
 * staticNetworkController. Path-timer updates go through MySendMessageUnreliable and the other
 * three go through MySendMessage. ManageNetworkEvents attaches or detaches the receive handler.
 * That handler gives the base class the first chance at each message, then parses the javelin
 * subtype and its fields. It ignores any message with too few tokens or an unparsable field and
 * applies the rest to the player or score manager.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Common.InGame;
using JavelinEvent;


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
            // A new delegate for the same instance and method compares equal to the one added, so
            // this removes the earlier subscription.
            staticNetworkController.OnJavelinMessageReceived -= new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnJavelinMessageReceived);

        }

    }

    protected override NetworkEventMessageType GetNetworkManagerType()
    {
        return NetworkEventMessageType.JavelinMessage;
    }

    void staticNetworkController_OnJavelinMessageReceived(string message)
    {

        // Empty entries are dropped, so repeated spaces do not shift the field indexes.
        List<string> splitMessage = new List<string>(message.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries));



        // Messages the base class recognises stop here.
        if (ProcessCommonNetworkMessage(splitMessage))
            return;



        if (splitMessage.Count < 2)
            return;

        splitMessage.RemoveAt(0);//remove the message type
        // With a string argument, IsDefined accepts only an exact, case-sensitive member name.
        // This rejects numeric strings that Enum.Parse would otherwise accept.
        if (!System.Enum.IsDefined(typeof(JavelinNetworkMessageType), splitMessage[0]))
            return;
        JavelinNetworkMessageType networkMessage = (JavelinNetworkMessageType)System.Enum.Parse(typeof(JavelinNetworkMessageType), splitMessage[0]);



        switch (networkMessage)
        {
            case JavelinNetworkMessageType.NewReleaseMessage:

                float throwX, throwY, throwZ, angle, throwFactor;
                // Seven tokens are expected: the subtype, a release enum name, x, y, z, the angle
                // and the throw factor. This is the same order that SendNewReleaseJavelinMessage
                // writes.
                if (splitMessage.Count < 7
                    || !System.Enum.IsDefined(typeof(JavelinReleaseEnum), splitMessage[1])
                    || !float.TryParse(splitMessage[2], NumberStyles.Float, CultureInfo.InvariantCulture, out throwX)
                    || !float.TryParse(splitMessage[3], NumberStyles.Float, CultureInfo.InvariantCulture, out throwY)
                    || !float.TryParse(splitMessage[4], NumberStyles.Float, CultureInfo.InvariantCulture, out throwZ)
                    || !float.TryParse(splitMessage[5], NumberStyles.Float, CultureInfo.InvariantCulture, out angle)
                    || !float.TryParse(splitMessage[6], NumberStyles.Float, CultureInfo.InvariantCulture, out throwFactor))
                    break;

                JavelinReleaseEnum releaseEnum = (JavelinReleaseEnum)System.Enum.Parse(typeof(JavelinReleaseEnum), splitMessage[1]);
                Vector3 throwVector = new Vector3(throwX, throwY, throwZ);

                playerManager.ReplaceWithRealJavelin(releaseEnum, throwVector, angle, throwFactor);

                break;

            case JavelinNetworkMessageType.UpdatePlayerPathTimer:
                int state;
                float pathTime, pathScoreTotal, pathTimeStamp;
                // The sender writes seven tokens, including the two endurance values, but only the
                // state number, path time, score total and timestamp are read here.
                if (splitMessage.Count < 5
                    || !int.TryParse(splitMessage[1], out state)
                    || !float.TryParse(splitMessage[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pathTime)
                    || !float.TryParse(splitMessage[3], NumberStyles.Float, CultureInfo.InvariantCulture, out pathScoreTotal)
                    || !float.TryParse(splitMessage[4], NumberStyles.Float, CultureInfo.InvariantCulture, out pathTimeStamp))
                    break;
                // The update is applied only when the local player state has the same numeric
                // value as the sender's. Otherwise it is dropped.
                if ((int)playerManager.PlayerState == state)
                {
                    networkInterp.NetworkUpdatePlayerPathTimer(state, pathTime, pathScoreTotal, pathTimeStamp);
                    
                }
                else
                {
                }

                break;
            case JavelinNetworkMessageType.PlayerStateChanged:

                // The state name must be defined, and it is then assigned directly to the local
                // player manager.
                if (splitMessage.Count < 2 || !System.Enum.IsDefined(typeof(PlayerStateEnum), splitMessage[1]))
                    break;

                PlayerStateEnum javelinState = (PlayerStateEnum)System.Enum.Parse(typeof(PlayerStateEnum), splitMessage[1]);
                playerManager.PlayerState = javelinState;

                break;
            case JavelinNetworkMessageType.RegisterNewAttempt:

                int attemptNum;
                bool attemptSuccess;
                float attemptValue;
                // The tokens are the attempt number, "True" or "False" as written by
                // bool.ToString, the value and a player enum name.
                if (splitMessage.Count < 5
                    || !int.TryParse(splitMessage[1], out attemptNum)
                    || !bool.TryParse(splitMessage[2], out attemptSuccess)
                    || !float.TryParse(splitMessage[3], NumberStyles.Float, CultureInfo.InvariantCulture, out attemptValue)
                    || !System.Enum.IsDefined(typeof(CurrentPlayerEnum), splitMessage[4]))
                    break;

                ValueSuccessAttempt attempt = new ValueSuccessAttempt(attemptValue, attemptSuccess);
                CurrentPlayerEnum currentPlayer = (CurrentPlayerEnum)System.Enum.Parse(typeof(CurrentPlayerEnum), splitMessage[4]);

                scoreManager.RegisterNewAttemptMulti(attemptNum, attempt, currentPlayer);

                // The displayed distance changes only for a successful attempt. A foul still
                // registers in the score manager.
                if (attempt.Success)
                    playerManager.DistanceAttempt = attempt.Value;

                scoreManager.GetHighestHeightForHeat(currentPlayer);

                break;




        }




    }

    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float eventEndurance, float gameEndurance)
    {

        // The token order is the state number, path time, score total, Time.timeSinceLevelLoad as
        // the timestamp, then event endurance and game endurance.
        string message = JavelinNetworkMessageType.UpdatePlayerPathTimer.ToString();
        // Floats are written with the invariant culture. The receiver parses them with
        // float.TryParse and the same culture, so both sides format numbers the same way.
        message += " " + ((int)playerStateEnum).ToString() + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + scoreTotal.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
    {
        string message = JavelinNetworkMessageType.PlayerStateChanged.ToString();
        // The state is sent by name, which the receiver checks with Enum.IsDefined before parsing.
        message += " " + playerStateEnum.ToString();

        staticNetworkController.MySendMessage(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player)
    {
        string message = JavelinNetworkMessageType.RegisterNewAttempt.ToString();
        // String concatenation appends the player as its enum name, which matches the receiver's
        // IsDefined check.
        message += " " + attemptNum.ToString() + " " + success.ToString() + " " + value.ToString(CultureInfo.InvariantCulture) + " " + player;


        staticNetworkController.MySendMessage(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }


    internal void SendNewReleaseJavelinMessage(JavelinReleaseEnum releaseEnum, Vector3 throwVector, float angle, float throwFactor)
    {
        string message = JavelinNetworkMessageType.NewReleaseMessage.ToString();
        // Writes the seven tokens the receiver expects, with the release enum sent by name.
        message += " " + releaseEnum.ToString() + " " + throwVector.x.ToString(CultureInfo.InvariantCulture) + " " + throwVector.y.ToString(CultureInfo.InvariantCulture) + " " + throwVector.z.ToString(CultureInfo.InvariantCulture) + " " + angle.ToString(CultureInfo.InvariantCulture) + " " + throwFactor.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessage(NetworkEventMessageType.JavelinMessage, NetworkMessageType.EventSpecificMessage, message);
    }
}
