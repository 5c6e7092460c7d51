/*
 * Exchanges shotput event state between peers as space-separated text messages. Incoming text
 * reaches the handler only after ManageNetworkEvents(true) subscribes it. The handler first lets
 * the base class try the common message kinds, then reads the shotput message type and applies the
 * remaining fields to the player and score managers. Each Send method builds the matching text
 * with the type name first and numbers in invariant culture, so the receiver parses them the same
 * way in any locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using ShotputEvent;

public class ShotputNetworkManager : NetworkManagerBase
{
    IShotputPlayerManager playerManager;
    IScoreManager scoreManager;
    ShotputPlayerStatManager playerStatManager;

    /// <summary>
    /// Calls base.Awake before resolving the managers that the message handler uses.
    /// </summary>
    private void Awake()
    {
        base.Awake();

        playerManager = ShotputEvent.SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        playerStatManager = ShotputPlayerStatManager.Instance;
    }
   
    /// <summary>
    /// Pass false to detach the handler; subscribing twice without detaching would run every
    /// incoming message through the handler twice.
    /// </summary>
    public override void ManageNetworkEvents(bool connect)
    {
        base.ManageNetworkEvents(connect);

        if (connect)
        {
            staticNetworkController.OnShotputMessageReceived += staticNetworkController_OnShotputMessageReceived;
        }
        else
        {
            staticNetworkController.OnShotputMessageReceived -= staticNetworkController_OnShotputMessageReceived;
        }
    }

    protected override NetworkEventMessageType GetNetworkManagerType()
    {
        return NetworkEventMessageType.ShotputMessage;
    }

    /// <summary>
    /// Expects tokens as sent by the Send methods below, after one leading token that the common
    /// handling consumes or this method discards.
    /// </summary>
    void staticNetworkController_OnShotputMessageReceived(string message)
    {
        // RemoveEmptyEntries keeps repeated spaces from producing empty tokens that would shift
        // the field indexes.
        List<string> parts = new List<string>(message.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));

        if (ProcessCommonNetworkMessage(parts)) return;

        // Drops the leading token so parts[0] holds the shotput message type name.
        parts.RemoveAt(0);

        // Enum.Parse throws on a name that is not a ShotputNetworkMessageType member.
        ShotputNetworkMessageType networkEvent = (ShotputNetworkMessageType)Enum.Parse(typeof(ShotputNetworkMessageType), parts[0]);

        switch (networkEvent)
        {
            case ShotputNetworkMessageType.NewReleaseMessage:
                // For "NewReleaseMessage False 0.5 1.2", this is a normal throw with angle 0.5 and
                // factor 1.2, passed to ReplaceShotputWithReal.
                bool isEarlyThrow = bool.Parse(parts[1]);
                float throwAngle = float.Parse(parts[2], CultureInfo.InvariantCulture);
                float throwFactor = float.Parse(parts[3], CultureInfo.InvariantCulture);

                if (!isEarlyThrow)
                {
                    playerManager.ReplaceShotputWithReal(throwAngle, throwFactor);

                }
                else
                {
                    // An early throw sets the result before replacing the shotput, and it uses
                    // only the throw factor.
                    playerManager.CurrentThrowResult = ThrowResult.Early;
                    playerManager.ReplaceShotputWithRealEarlyThrow(throwFactor);
                }

                break;
            case ShotputNetworkMessageType.UpdatePlayerPathTimer:
                int playerState = int.Parse(parts[1]);
                // Applies the timer only when the sender's state, sent as an integer, equals the
                // local state. For example, a message for state 2 that arrives after the local
                // state has moved to 3 is dropped.
                if ((int)playerManager.PlayerState == playerState)
                {
                    networkInterp.NetworkUpdatePlayerPathTimer(playerState, float.Parse(parts[2], CultureInfo.InvariantCulture), 0, float.Parse(parts[3], CultureInfo.InvariantCulture));
                }
                else
                {
                    // throw it away, it's too late
                }
                break;
            case ShotputNetworkMessageType.PlayerStateChanged:
                // The state arrives as the enum name, because SendPlayerStateUpdateMessage uses
                // ToString on the enum.
                PlayerStateEnum playerStateEnum = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), parts[1]);
                playerManager.PlayerState = playerStateEnum;
                break;
            case ShotputNetworkMessageType.RegisterNewAttempt:
                // Field order matches SendRegisterNewAttempMessage: attempt number, success,
                // value, then the player name.
                ValueSuccessAttempt attemptResult = new ValueSuccessAttempt(float.Parse(parts[3], CultureInfo.InvariantCulture), bool.Parse(parts[2]));
                CurrentPlayerEnum currentPlayer = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), parts[4]);

                scoreManager.RegisterNewAttemptMulti(int.Parse(parts[1]), attemptResult, currentPlayer);
                playerManager.DistanceAttempt = attemptResult.Value;

                scoreManager.GetHighestHeightForHeat(currentPlayer);
                break;
            default:
                break;
        }
    }

    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float eventEndurance, float gameEndurance)
    {
        string message = ShotputNetworkMessageType.UpdatePlayerPathTimer.ToString();
        // The fields are the state as an integer, the path time, local Time.timeSinceLevelLoad,
        // then the event and game endurance values.
        message += " " + ((int)playerStateEnum).ToString() + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);

        // Timer updates go unreliably, and the receiver already discards any that arrive for a
        // different state.
        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.ShotputMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
    {
        string message = ShotputNetworkMessageType.PlayerStateChanged.ToString();
        message += " " + playerStateEnum.ToString();

        staticNetworkController.MySendMessage(NetworkEventMessageType.ShotputMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player)
    {
        string message = ShotputNetworkMessageType.RegisterNewAttempt.ToString();
        // Player is appended by enum name, which the receiver turns back with Enum.Parse.
        message += " " + attemptNum.ToString() + " " + success.ToString() + " " + value.ToString(CultureInfo.InvariantCulture) + " " + player;

        staticNetworkController.MySendMessage(NetworkEventMessageType.ShotputMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendNewReleaseShotputMessage(bool early, float throwAngle, float throwFactor)
    {
        string message = ShotputNetworkMessageType.NewReleaseMessage.ToString();
        // The early flag serialises as "True" or "False", which bool.Parse accepts on the
        // receiving side.
        message += " " + early + " " + throwAngle.ToString(CultureInfo.InvariantCulture) + " " + throwFactor.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessage(NetworkEventMessageType.ShotputMessage, NetworkMessageType.EventSpecificMessage, message);
    }
}
