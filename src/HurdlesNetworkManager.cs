/*
 * Exchanges hurdles-specific messages with the other device during Wi-Fi play. ManageNetworkEvents
 * adds or removes the receive handler on the static controller. The handler splits each message on
 * spaces, lets ProcessCommonNetworkMessage claim shared messages, drops the leading key, then
 * dispatches on the HurdlesNetworkMessageType name. Path updates feed networkInterp and the dummy
 * player manager, state changes set the dummy's state, new attempts go to the score manager, and
 * FinishedInGame lets the server advance the game once both sides have finished. The four Send
 * methods build strings in the layout the parser expects; path updates go out unreliably and the
 * rest through MySendMessage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Common.InGameInterfaces;
using Common.InGame;
using UnityEngine;
using HurdlesEvent;

/// <summary>
/// Sends and parses space-separated hurdles messages over Wi-Fi. Messages that are malformed or of
/// an unknown type are dropped without error.
/// </summary>
public class HurdlesNetworkManager : NetworkManagerBase
{
    private IHurdlesPlayerManager playerManager;
    private IScoreManager scoreManager;
    /// <summary>
    /// Represents the remote player locally. Incoming path, jump and state messages write to it.
    /// </summary>
    private HurdlesDummyPlayerManager dummyPlayerManager;

    private void Awake()
    {
        base.Awake();
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        dummyPlayerManager = SingletonManager.GetHurdlesDummyPlayerManager();
    }

    /// <summary>
    /// true subscribes and false unsubscribes. Removing with a new delegate works because delegate
    /// equality compares target and method, but calling with true twice would subscribe twice.
    /// </summary>
    public override void ManageNetworkEvents(bool connect)
    {
        base.ManageNetworkEvents(connect);
        if (connect)
        {
            staticNetworkController.OnHurdlesMessageReceived += new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnHurdlesMessageReceived);
        }
        else
        {
            staticNetworkController.OnHurdlesMessageReceived -= new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnHurdlesMessageReceived);
        }
    }

    /// <summary>
    /// Tells the base class which message category this manager handles.
    /// </summary>
    protected override NetworkEventMessageType GetNetworkManagerType()
    {
        return NetworkEventMessageType.HurdlesMessage;
    }

    private void staticNetworkController_OnHurdlesMessageReceived(string message)
    {
        // RemoveEmptyEntries stops repeated spaces from creating empty fields, so "A  B" yields
        // two fields.
        List<string> splitMessage = new List<string>(message.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries));

        if (ProcessCommonNetworkMessage(splitMessage))
        {
            return;
        }

        // A message needs at least the key and a type name; anything shorter is ignored.
        if (splitMessage.Count < 2)
        {
            return;
        }

        // After this removal, index 0 is the hurdles message type and the arguments start at index
        // 1.
        splitMessage.RemoveAt(0); // remove the key message

        // IsDefined with a string matches enum names exactly and case-sensitively, so a numeric
        // type code is rejected.
        if (!Enum.IsDefined(typeof(HurdlesNetworkMessageType), splitMessage[0]))
        {
            return;
        }

        HurdlesNetworkMessageType networkMessageType = (HurdlesNetworkMessageType)Enum.Parse(typeof(HurdlesNetworkMessageType), splitMessage[0]);

        switch (networkMessageType)
        {
            case HurdlesNetworkMessageType.UpdatePlayerPathTimer:
                int playerState;
                float pathTime, peerScoreTotal, peerTime;
                // Fields are state, path time, score total and sender time. Fields 5 and 6,
                // starting timer and race time, are optional and used only by the client. Fields
                // 7 to 9, jumping state, jumping timer and run loop timer, drive the dummy's
                // jump.
                if (splitMessage.Count < 5
                    || !int.TryParse(splitMessage[1], out playerState)
                    || !float.TryParse(splitMessage[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pathTime)
                    || !float.TryParse(splitMessage[3], NumberStyles.Float, CultureInfo.InvariantCulture, out peerScoreTotal)
                    || !float.TryParse(splitMessage[4], NumberStyles.Float, CultureInfo.InvariantCulture, out peerTime))
                {
                    break;
                }
                // Updates apply only when the sender's state equals the dummy's current state.
                // Path data that arrives before the matching PlayerStateChanged is therefore
                // discarded.
                if ((int)dummyPlayerManager.PlayerState == playerState)
                {
                    networkInterp.NetworkUpdatePlayerPathTimer(playerState,
                        pathTime,
                        peerScoreTotal,
                        peerTime
                    );
                    if (!gameManager.IsServer)
                    {
                        // client updates RaceTime and StarterTimer
                        float startingTimer;
                        float raceTime;
                        // The starting timer and race time are applied together or not at all. If
                        // either fails to parse, both keep their previous values.
                        if (splitMessage.Count >= 7
                            && float.TryParse(splitMessage[5], NumberStyles.Float, CultureInfo.InvariantCulture, out startingTimer)
                            && float.TryParse(splitMessage[6], NumberStyles.Float, CultureInfo.InvariantCulture, out raceTime))
                        {
                            playerManager.RaceTime = raceTime;
                            playerManager.StartingTimer = startingTimer;
                        }
                    }
                    int jumpingState;
                    float jumpingTimer;
                    float runLoopTimer;
                    // All three jump fields must parse. The jumping state integer is cast straight
                    // to PlayerJumpingStateEnum.
                    if (splitMessage.Count >= 10
                        && int.TryParse(splitMessage[7], out jumpingState)
                        && float.TryParse(splitMessage[8], NumberStyles.Float, CultureInfo.InvariantCulture, out jumpingTimer)
                        && float.TryParse(splitMessage[9], NumberStyles.Float, CultureInfo.InvariantCulture, out runLoopTimer))
                    {
                        dummyPlayerManager.PlayerJumpingState = (PlayerJumpingStateEnum)jumpingState;
                        dummyPlayerManager.PlayerPathJumpingTimer = jumpingTimer;
                        dummyPlayerManager.PlayerPathRunLoopTimer = runLoopTimer;
                    }
                }

                break;
            case HurdlesNetworkMessageType.PlayerStateChanged:
                // Unlike path updates, the state travels as its enum name, which matches the
                // format SendPlayerStateUpdateMessage uses.
                if (splitMessage.Count < 2 || !Enum.IsDefined(typeof(PlayerStateEnum), splitMessage[1]))
                {
                    break;
                }
                PlayerStateEnum dummyPlayerState = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), splitMessage[1]);
                dummyPlayerManager.PlayerState = dummyPlayerState;
                break;
            case HurdlesNetworkMessageType.RegisterNewAttempt:
                float score;
                if (splitMessage.Count < 3
                    || !float.TryParse(splitMessage[1], NumberStyles.Float, CultureInfo.InvariantCulture, out score)
                    || !Enum.IsDefined(typeof(CurrentPlayerEnum), splitMessage[2]))
                {
                    break;
                }
                CurrentPlayerEnum player = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), splitMessage[2]);
                // The received score is used twice: it is stored as the other player's finish time
                // and registered as an attempt for the named player.
                playerManager.TimeWhenOtherPlayerFinished = score;
                scoreManager.RegisterNewAttemptSingle(score, player);
                break;
            case HurdlesNetworkMessageType.FinishedInGame:
                // Only the server transitions, and only once both finished flags are set. A client
                // just records that the other side has finished.
                playerManager.HaveTheyFinishedEvent = true;
                if (gameManager.IsServer && playerManager.HaveIFinishedEvent)
                {
                    gameManager.TransitionGameState();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Field order must match the parser: type, state as int, path time, score total, send time,
    /// starting timer, race time, jumping state as int, jumping timer, run loop timer. The floats use the invariant culture format, as the parser does.
    /// </summary>
    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float startingTimer, float raceTime, PlayerJumpingStateEnum playerJumpingStateEnum, float playerPathJumpingTime, float playerPathRunLoopTime)
    {
        // Time.timeSinceLevelLoad is stamped at send time and becomes the peer time field that the
        // receiver passes to networkInterp.
        string messageType = HurdlesNetworkMessageType.UpdatePlayerPathTimer.ToString();


        // For example, state 3, path time 1.5 and score total 0.2 start the string as
        // "UpdatePlayerPathTimer 3 1.5 0.2", followed by the send time and the remaining six
        // fields.
        string playerPathUpdate =
            messageType
            + " "
            + ((int)playerStateEnum)
            + " "
            + playerPathTime.ToString(CultureInfo.InvariantCulture) + " "
            + scoreTotal.ToString(CultureInfo.InvariantCulture) + " "
            + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " "
            + startingTimer.ToString(CultureInfo.InvariantCulture) + " "
            + raceTime.ToString(CultureInfo.InvariantCulture) + " "
            + ((int)playerJumpingStateEnum) + " "
            + playerPathJumpingTime.ToString(CultureInfo.InvariantCulture) + " "
            + playerPathRunLoopTime.ToString(CultureInfo.InvariantCulture);

        // Sent unreliably, so some updates can be lost. The receiver also drops any update whose
        // state no longer matches the dummy.
        staticNetworkController.MySendMessageUnreliable(
            NetworkEventMessageType.HurdlesMessage
            , NetworkMessageType.EventSpecificMessage
            , playerPathUpdate);
    }

    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
    {
        // ToString yields the enum name, which the receiver checks with Enum.IsDefined and then
        // parses.
        string messageType = HurdlesNetworkMessageType.PlayerStateChanged.ToString();

        string playerStatesUpdate =
            messageType
            + " "
            + playerStateEnum.ToString();
        staticNetworkController.MySendMessage(
            NetworkEventMessageType.HurdlesMessage
            , NetworkMessageType.EventSpecificMessage
            , playerStatesUpdate);
    }

    internal void SendRegisterNewAttempMessage(float value, CurrentPlayerEnum player)
    {
        string messageType = HurdlesNetworkMessageType.RegisterNewAttempt.ToString();

        // player is appended as its enum name and parsed back with Enum.Parse. The invariant
        // culture keeps a decimal point in any locale, so 12.5 is never sent as 12,5.
        string registerNewAttempMessage =
            messageType
            + " "
            + value.ToString(CultureInfo.InvariantCulture)
            + " "
            + player;

        staticNetworkController.MySendMessage(
            NetworkEventMessageType.HurdlesMessage
            , NetworkMessageType.EventSpecificMessage
            , registerNewAttempMessage);
    }

    internal void SendFinishedInGameMessage()
    {
        // The message is only the type name. The receiver reads no arguments but still needs the
        // key and the type to be present.
        string messageType = HurdlesNetworkMessageType.FinishedInGame.ToString();

        staticNetworkController.MySendMessage(
            NetworkEventMessageType.HurdlesMessage
            , NetworkMessageType.EventSpecificMessage
            , messageType);
    }
}
