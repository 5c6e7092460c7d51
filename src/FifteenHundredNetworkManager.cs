/*
 * Connects the fifteen-hundred event to the network layer. Incoming messages are split on spaces,
 * passed first to ProcessCommonNetworkMessage, then parsed by message type to update the remote
 * dummy player, race timers, recorded attempts and finish state. The Send methods build the
 * matching space-separated strings with the message-type name first. Path-timer updates go out
 * through MySendMessageUnreliable and the others through MySendMessage. ManageNetworkEvents(true)
 * subscribes the receive handler and false removes it. Malformed or unknown messages are dropped
 * without any action.
 */
using Common.InGame;
using Common.InGameInterfaces;
using FifteenHundredEvent;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

    /// <summary>
    /// NetworkManager for the FifteenHundred meter mini event.
    /// </summary>
    public class FifteenHundredNetworkManager : NetworkManagerBase
    {
        IFifteenHundredPlayerManager playerManager;
        IScoreManager scoreManager;
        /// <summary>
        /// Holds the other player's state as reported over the network. Incoming messages are
        /// checked against it and update it.
        /// </summary>
        FifteenHundredDummyPlayerManager dummyPlayerManager;

        FifteenHundredPlayerStatManager playerStatManager;

        void Awake()
        {
            // Runs before the managers are resolved, so the base class is set up first.
            base.Awake();

            playerManager = SingletonManager.GetPlayerManager();
            scoreManager = CommonSingletonManager.GetScoreManager();
            dummyPlayerManager = FifteenHundredEvent.SingletonManager.GetFifteenHundredDummyPlayerManager();
            playerStatManager = FifteenHundredPlayerStatManager.Instance;
        }

        /// <summary>
        /// Removing with a new delegate of the same method works because delegates compare equal by
        /// target and method, so connecting and disconnecting must come in pairs.
        /// </summary>
        public override void ManageNetworkEvents(bool connect)
        {
            base.ManageNetworkEvents(connect);

            if (connect)
            {
                staticNetworkController.OnFifteenHundredMessageReceived += new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnFifteenHundredMessageReceived);
            }
            else
            {
                staticNetworkController.OnFifteenHundredMessageReceived -= new StaticNetworkController.MessageReceivedEventHandler(staticNetworkController_OnFifteenHundredMessageReceived);
            }
        }
        protected override NetworkEventMessageType GetNetworkManagerType()
        {
            return NetworkEventMessageType.FifteenHundredMessage;
        }

        void staticNetworkController_OnFifteenHundredMessageReceived(string message)
        {
            // RemoveEmptyEntries keeps repeated spaces from producing empty tokens that would
            // shift the field indices.
            List<string> splitDownMessage = new List<string>(message.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));

            // If the message is a common message, process it and leave
            if (ProcessCommonNetworkMessage(splitDownMessage))
            {
                return;
            }

            // Needs at least the event-type token and the message-type token.
            if (splitDownMessage.Count < 2)
            {
                return;
            }

            // pop off the event type
            splitDownMessage.RemoveAt(0);

            // IsDefined with a string matches enum names exactly and case-sensitively, so the
            // Enum.Parse below cannot throw.
            if (!Enum.IsDefined(typeof(FifteenHundredNetworkMessageType), splitDownMessage[0]))
            {
                return;
            }

            FifteenHundredNetworkMessageType messageType = (FifteenHundredNetworkMessageType)Enum.Parse(typeof(FifteenHundredNetworkMessageType), splitDownMessage[0]);

            // Process network specific message.
            switch (messageType)
            {
                // Expects seven tokens: type, player state as an integer, path time, score total,
                // level time, starting timer and race time. An example is "UpdatePlayerPathTimer 3
                // 12.5 80 45.2 0 30.1".
                case FifteenHundredNetworkMessageType.UpdatePlayerPathTimer:

                    int messagePlayerState;
                    if (splitDownMessage.Count < 7 || !int.TryParse(splitDownMessage[1], out messagePlayerState))
                    {
                        break;
                    }

                    // make sure that we are in the same place as the player sending this message. 
                    if ((int)dummyPlayerManager.PlayerState == messagePlayerState)
                    {
                        float remotePathTime;
                        float remoteScoreTotal;
                        float remoteLevelTime;
                        if (!float.TryParse(splitDownMessage[2], NumberStyles.Float, CultureInfo.InvariantCulture, out remotePathTime) ||
                            !float.TryParse(splitDownMessage[3], NumberStyles.Float, CultureInfo.InvariantCulture, out remoteScoreTotal) ||
                            !float.TryParse(splitDownMessage[4], NumberStyles.Float, CultureInfo.InvariantCulture, out remoteLevelTime))
                        {
                            break;
                        }

                        // The interpolator is updated before the two timer fields are parsed, so a
                        // bad timer field still leaves this update in place.
                        networkInterp.NetworkUpdatePlayerPathTimer(messagePlayerState, remotePathTime, remoteScoreTotal, remoteLevelTime);
                        // Only non-server peers take the starting timer and race time from the
                        // message; the server keeps its own values.
                        if (!gameManager.IsServer)
                        {
                            float startingTimer;
                            float raceTime;
                            if (!float.TryParse(splitDownMessage[5], NumberStyles.Float, CultureInfo.InvariantCulture, out startingTimer) ||
                                !float.TryParse(splitDownMessage[6], NumberStyles.Float, CultureInfo.InvariantCulture, out raceTime))
                            {
                                break;
                            }

                            playerManager.RaceTime = raceTime;
                            playerManager.StartingTimer = startingTimer;
                        }
                    }
                    else
                    {
                    }

                    break;

                case FifteenHundredNetworkMessageType.PlayerStateChanged:
                    // The state arrives as its enum name, as written by
                    // SendPlayerStateUpdateMessage.
                    if (splitDownMessage.Count < 2 || !Enum.IsDefined(typeof(PlayerStateEnum), splitDownMessage[1]))
                    {
                        break;
                    }
                    dummyPlayerManager.PlayerState = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), splitDownMessage[1]);
                    break;

                case FifteenHundredNetworkMessageType.RegisterNewAttempt:
                    float playerTime;
                    // NaN and infinite times are rejected so they never reach the score manager.
                    if (splitDownMessage.Count < 3 ||
                        !float.TryParse(splitDownMessage[1], NumberStyles.Float, CultureInfo.InvariantCulture, out playerTime) ||
                        float.IsNaN(playerTime) || float.IsInfinity(playerTime) ||
                        !Enum.IsDefined(typeof(CurrentPlayerEnum), splitDownMessage[2]))
                    {
                        break;
                    }
                    CurrentPlayerEnum playerEnum = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), splitDownMessage[2]);
                    playerManager.TimeWhenOtherPlayerFinished = playerTime;
                    scoreManager.RegisterNewAttemptSingle(playerTime, playerEnum);
                    break;

                case FifteenHundredNetworkMessageType.FinishedInGame:
                    // Recorded on every peer. Only the server ends the game, and only if it has
                    // finished as well; otherwise its own finish is handled elsewhere.
                    playerManager.HaveTheyFinishedEvent = true;

                    // If this is the server and I have finished too. Then we are done with the game.
                    if (gameManager.IsServer)
                    {
                        if (playerManager.HaveIFinishedEvent)
                        {
                            gameManager.TransitionGameState();
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The level-time field is always the sender's Time.timeSinceLevelLoad, not a parameter.
        /// </summary>
        internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float startingTimer, float raceTime)
        {
            string message = FifteenHundredNetworkMessageType.UpdatePlayerPathTimer.ToString();
            // Field order must match the parser's indices 1..6. Floats use the invariant culture
            // format, which float.TryParse on the other side reads back with the same culture.
            message += " " + (int)playerStateEnum + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + scoreTotal.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + startingTimer.ToString(CultureInfo.InvariantCulture) + " " + raceTime.ToString(CultureInfo.InvariantCulture);
            staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.FifteenHundredMessage, NetworkMessageType.EventSpecificMessage, message);
        }

        internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
        {
            string message = FifteenHundredNetworkMessageType.PlayerStateChanged.ToString();
            // Written as the enum name, which the receiver checks with Enum.IsDefined before
            // parsing.
            message += (" " + playerStateEnum.ToString());
            staticNetworkController.MySendMessage(NetworkEventMessageType.FifteenHundredMessage, NetworkMessageType.EventSpecificMessage, message);
        }

        internal void SendRegisterNewAttempMessage(float value, CurrentPlayerEnum player)
        {
            string message = FifteenHundredNetworkMessageType.RegisterNewAttempt.ToString();
            // String concatenation writes player as its enum name, matching the receiver's
            // Enum.IsDefined check on that token.
            message += " " + value.ToString(CultureInfo.InvariantCulture) + " " + player;
            staticNetworkController.MySendMessage(NetworkEventMessageType.FifteenHundredMessage, NetworkMessageType.EventSpecificMessage, message);
        }

        internal void SendFinishedInGameMessage()
        {
            // Has no fields after the type, and the receiver reads none.
            string message = FifteenHundredNetworkMessageType.FinishedInGame.ToString();
            staticNetworkController.MySendMessage(NetworkEventMessageType.FifteenHundredMessage, NetworkMessageType.EventSpecificMessage, message);
        }
    }
