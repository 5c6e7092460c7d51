/*
 * Exchanges discus-event state between networked game instances as space-separated text messages.
 * Each Send method builds a message that starts with a DiscusNetworkMessageType name, followed by
 * invariant-culture values, and hands it to staticNetworkController. The receiving handler is
 * attached or detached in ManageNetworkEvents. It splits incoming text and lets the base class
 * handle common messages first. It then parses the type name and applies the values to the player
 * manager, score manager or network interpolator. Awake caches these managers, so the handler
 * relies on Awake having run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;
using DiscusEvent;

public class DiscusNetworkManager : NetworkManagerBase
{
    DiscusEvent.IDiscusPlayerManager playerManager;
    IScoreManager scoreManager;
    DiscusPlayerStatManager playerStatManager;

    public DiscusNetworkManager()
    { }

    void Awake()
    {
        base.Awake();
        playerManager = DiscusEvent.SingletonManager.GetPlayerManager();
        scoreManager = Common.InGame.CommonSingletonManager.GetScoreManager();
        playerStatManager = DiscusPlayerStatManager.Instance;
    }

    public override void ManageNetworkEvents(bool connect)
    {
        base.ManageNetworkEvents(connect);

        if (connect)
        {
                // The handler is created in the same way in both branches. C# delegate equality
                // compares target and method, so the `-=` below removes this subscription even
                // though it is a new delegate instance.
                staticNetworkController.OnDiscusMessageReceived += new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnDiscusMessageReceived);
        }
        else
        {
                staticNetworkController.OnDiscusMessageReceived -= new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnDiscusMessageReceived);
        }
    }

    protected override NetworkEventMessageType GetNetworkManagerType()
    {
        return NetworkEventMessageType.DiscusMessage;
    }

    void staticNetworkController_OnDiscusMessageReceived(string message)
    {
        // RemoveEmptyEntries stops repeated spaces from producing empty fields, so field positions
        // stay fixed. Index 0 is the tag, and the message type follows it.
        List<string> messageSplit = new List<string>(message.Split(new string[] {" "}, StringSplitOptions.RemoveEmptyEntries));
        if (ProcessCommonNetworkMessage(messageSplit))
        {
            return;
        }

        //-- Remove the tag from the list
        messageSplit.RemoveAt(0);

        // After the tag is removed, index 0 holds the enum name written by a Send method's
        // ToString. Enum.Parse throws on any name that is not a member.
        DiscusNetworkMessageType messageType = (DiscusNetworkMessageType)Enum.Parse(typeof(DiscusNetworkMessageType), messageSplit[0]);

        switch (messageType)
        {
            //-- PLAYER MESSAGES --
            case DiscusNetworkMessageType.NewReleaseMessage:
                // Fields follow SendNewReleaseDiscusMessage: [1] early flag, [2] angle, [3]
                // factor. An early throw uses only the factor.
                bool early = true;
                early = bool.Parse(messageSplit[1]);
                float throwAngle = 0;
                throwAngle = float.Parse(messageSplit[2], CultureInfo.InvariantCulture);
                float throwFactor = 0;
                throwFactor = float.Parse(messageSplit[3], CultureInfo.InvariantCulture);
                if (!early)
                {
                    playerManager.ReplaceDiscusWithReal(throwAngle, throwFactor);
                }
                else
                {
                    playerManager.CurrentThrowResult = ThrowResult.Early;
                    playerManager.ReplaceDiscusWithRealEarlyThrow(throwFactor);
                }
                break;

            case DiscusNetworkMessageType.UpdatePlayerPathTimer:
                int playerStateNumber = int.Parse(messageSplit[1]);
                // The update applies only when the sender's state number matches the local state.
                // For example, "UpdatePlayerPathTimer 2 1.5 30.2 ..." is used only while
                // PlayerState casts to 2. Fields [4] and [5] are not read here.
                if ((int)playerManager.PlayerState == playerStateNumber)
                {
                    float playerPathTimer = float.Parse(messageSplit[2], CultureInfo.InvariantCulture);
                    float remoteLevelTime = float.Parse(messageSplit[3], CultureInfo.InvariantCulture);
                    networkInterp.NetworkUpdatePlayerPathTimer(playerStateNumber,playerPathTimer,0,remoteLevelTime);
                }
                break;

            case DiscusNetworkMessageType.PlayerStateChanged:
                playerManager.PlayerState = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), messageSplit[1]);
                break;

            case DiscusNetworkMessageType.RegisterNewAttempt:
                // Wire order is [1] attempt number, [2] success, [3] value, [4] player. The
                // constructor takes value before success, the reverse of the wire order.
                ValueSuccessAttempt valueSuccessAttempt = new ValueSuccessAttempt(float.Parse(messageSplit[3], CultureInfo.InvariantCulture), bool.Parse(messageSplit[2]));
                CurrentPlayerEnum currentPlayer = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), messageSplit[4]);
                scoreManager.RegisterNewAttemptMulti(int.Parse(messageSplit[1]), valueSuccessAttempt, currentPlayer);
                playerManager.DistanceAttempt = valueSuccessAttempt.Value;
                scoreManager.GetHighestHeightForHeat(currentPlayer);
                break;

        }

    }

    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime,float eventEndurance, float gameEndurance)
    { 
        string message = DiscusNetworkMessageType.UpdatePlayerPathTimer.ToString();
        // Invariant culture always writes '.' as the decimal separator, which matches the
        // receiver's invariant parsing. The state is sent as its integer value, while
        // PlayerStateChanged sends the enum name.
        message += " " + ((int)playerStateEnum).ToString() + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture)
                        + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);
        // This message goes through MySendMessageUnreliable, while the other Send methods use
        // MySendMessage.
        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.DiscusMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
    {
        string message = DiscusNetworkMessageType.PlayerStateChanged.ToString();
        message += " " + playerStateEnum.ToString();
        staticNetworkController.MySendMessage(NetworkEventMessageType.DiscusMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player)
    {
        string message = DiscusNetworkMessageType.RegisterNewAttempt.ToString();
        // bool.ToString yields "True" or "False", which bool.Parse on the receiving side accepts.
        message += " " + attemptNum.ToString() + " " + success.ToString() + " " + value.ToString(CultureInfo.InvariantCulture) + " "+player.ToString();
        staticNetworkController.MySendMessage(NetworkEventMessageType.DiscusMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendNewReleaseDiscusMessage(bool early, float throwAngle, float throwFactor)
    {
        string message = DiscusNetworkMessageType.NewReleaseMessage.ToString();
        message += " " + early.ToString() + " " + throwAngle.ToString(CultureInfo.InvariantCulture) + " " + throwFactor.ToString(CultureInfo.InvariantCulture);
        staticNetworkController.MySendMessage(NetworkEventMessageType.DiscusMessage, NetworkMessageType.EventSpecificMessage, message);
    }

}
