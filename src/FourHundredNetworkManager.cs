/*
 * Relays the 400-metre event's multiplayer state between the two devices as space-separated text
 * messages. The player manager calls the Send methods. Path-timer updates go every frame over the
 * unreliable send, while state changes, registered attempts and the finish notice use the regular
 * send. Incoming text arrives through the controller event wired in ManageNetworkEvents and is
 * first offered to the base class's common handling. Otherwise it is dispatched on its type name
 * to update the dummy player manager, this device's player manager or the score manager.
 */
using Common.InGame;
using Common.InGameInterfaces;
using FourHundredEvent;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


    public class FourHundredNetworkManager : NetworkManagerBase
    {
        private IFourHundredPlayerManager playerManager;
        private IScoreManager scoreManager;
        private FourHundredDummyPlayerManager dummyPlayerManager;
        private FourHundredPlayerStatManager playerStatManager;

        private void Awake()
        {
            base.Awake();
            this.playerManager = SingletonManager.GetPlayerManager();
            this.scoreManager = CommonSingletonManager.GetScoreManager();
            this.dummyPlayerManager = SingletonManager.GetFourHundredDummyPlayerManager();
            this.playerStatManager = FourHundredPlayerStatManager.Instance;
        }

        /// <summary>
        /// Subscribes when connect is true and unsubscribes otherwise. A new delegate built from
        /// the same instance method compares equal to the one added earlier, so the removal matches
        /// the addition.
        /// </summary>
        public override void ManageNetworkEvents(bool connect)
        {
            base.ManageNetworkEvents(connect);
            if (connect)
            {
                staticNetworkController.OnFourHundredMessageReceived += new StaticNetworkController.MessageReceivedEventHandler(this.staticNetworkController_OnFourHundredMessageReceived);
            }
            else
            {
                staticNetworkController.OnFourHundredMessageReceived -= new StaticNetworkController.MessageReceivedEventHandler(this.staticNetworkController_OnFourHundredMessageReceived);
            }
        }

        protected override NetworkEventMessageType GetNetworkManagerType()
        {
            return NetworkEventMessageType.FourHundredMetresMessage;
        }

        /// <summary>
        /// Splitting on spaces with empty entries dropped means no field may contain a space. The
        /// numbers are written with the invariant culture, which never puts a space in them. An
        /// unknown type name makes Enum.Parse throw, and a message with too few fields makes the
        /// list indexing throw.
        /// </summary>
        private void staticNetworkController_OnFourHundredMessageReceived(string message)
        {
            List<string> list = new List<string>(message.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));
            if (base.ProcessCommonNetworkMessage(list))
            {
                return;
            }
            // The first token is discarded so that list[0] is the type name written by the Send
            // methods and the fields start at list[1].
            list.RemoveAt(0);

            FourHundredNetworkMessageType networkMessageType = (FourHundredNetworkMessageType)Enum.Parse(typeof(FourHundredNetworkMessageType), list[0]);

            switch (networkMessageType)
            {
                case FourHundredNetworkMessageType.UpdatePlayerPathTimer:
                    {
                        // The fields follow SendPlayerPathTimerUpdate: state as an integer, path
                        // time, score total, the sender's time since level load, starting timer
                        // and race time. The update is applied only while the dummy is in that
                        // same state, so updates tagged with any other state are dropped.
                        int playerState = int.Parse(list[1]);
                        if ((int)this.dummyPlayerManager.PlayerState == playerState)
                        {
                            networkInterp.NetworkUpdatePlayerPathTimer(playerState, float.Parse(list[2], CultureInfo.InvariantCulture), float.Parse(list[3], CultureInfo.InvariantCulture), float.Parse(list[4], CultureInfo.InvariantCulture));
                            // Only the client copies the sender's countdown and race time into its
                            // own player manager. On a wifi client, MyUpdate never advances these
                            // two values itself.
                            if (!gameManager.IsServer)
                            {
                                // float.Parse uses the invariant culture, as does the
                                // float-to-string conversion on the sending side.
                                float startingTimer = float.Parse(list[5], CultureInfo.InvariantCulture);
                                float raceTime = float.Parse(list[6], CultureInfo.InvariantCulture);
                                this.playerManager.RaceTime = raceTime;
                                this.playerManager.StartingTimer = startingTimer;
                            }

                        }
                    }
                    break;
                case FourHundredNetworkMessageType.PlayerStateChanged:
                    {
                        PlayerStateEnum state = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), list[1]);
                        this.dummyPlayerManager.PlayerState = state;
                    }
                    break;
                case FourHundredNetworkMessageType.RegisterNewAttempt:
                    {
                        float value = float.Parse(list[1], CultureInfo.InvariantCulture);
                        CurrentPlayerEnum player = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), list[2]);
                        // The stored time is what the player manager compares against its own
                        // attempt when its slow-down phase ends. A value of zero there means the
                        // other runner has not finished.
                        this.playerManager.TimeWhenOtherPlayerFinished = value;
                        this.scoreManager.RegisterNewAttemptSingle(value, player);
                    }
                    break;
                case FourHundredNetworkMessageType.FinishedInGame:
                    {
                        // Only the server moves the game on, and here only when its own finish
                        // flag is already set. This covers the case where the remote runner is the
                        // last to finish.
                        this.playerManager.HaveTheyFinishedEvent = true;
                        if (this.gameManager.IsServer && this.playerManager.HaveIFinishedEvent)
                        {
                            this.gameManager.TransitionGameState();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds text such as "UpdatePlayerPathTimer 2 0.5 0.8 12.25 0 9.75", where 2 stands for
        /// the state's integer value. The receiver reads the state with int.Parse, so it must stay
        /// numeric here. The unreliable send fits because MyUpdate sends a fresh update every
        /// frame.
        /// </summary>
        internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float startingTimer, float raceTime)
        {
            string text = FourHundredNetworkMessageType.UpdatePlayerPathTimer.ToString();

            text = text + " " + ((int)playerStateEnum).ToString()
                + " " + playerPathTime.ToString(CultureInfo.InvariantCulture)
        + " " + scoreTotal.ToString(CultureInfo.InvariantCulture)
        + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture)
        + " " + startingTimer.ToString(CultureInfo.InvariantCulture)
        + " " + raceTime.ToString(CultureInfo.InvariantCulture);
            staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.FourHundredMetresMessage, NetworkMessageType.EventSpecificMessage, text);
        }

        /// <summary>
        /// The state goes as its enum name, which the receiver turns back into the enum with
        /// Enum.Parse and assigns to the dummy.
        /// </summary>
        internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
        {
            string text = FourHundredNetworkMessageType.PlayerStateChanged.ToString();
            text = text + " " + playerStateEnum.ToString();
            staticNetworkController.MySendMessage(NetworkEventMessageType.FourHundredMetresMessage, NetworkMessageType.EventSpecificMessage, text);
        }

        /// <summary>
        /// The player enum is appended through its implicit ToString, giving the name that the
        /// receiver parses. The receiver also stores the time as its TimeWhenOtherPlayerFinished.
        /// </summary>
        internal void SendRegisterNewAttempMessage(float value, CurrentPlayerEnum player)
        {
            string text = FourHundredNetworkMessageType.RegisterNewAttempt.ToString();
            text = text + " " + value.ToString(CultureInfo.InvariantCulture) + " " + player;
            staticNetworkController.MySendMessage(NetworkEventMessageType.FourHundredMetresMessage, NetworkMessageType.EventSpecificMessage, text);
        }

        /// <summary>
        /// Carries only the type name; on arrival the remote side sets HaveTheyFinishedEvent.
        /// </summary>
        internal void SendFinishedInGameMessage()
        {
            string text = FourHundredNetworkMessageType.FinishedInGame.ToString();
            staticNetworkController.MySendMessage(NetworkEventMessageType.FourHundredMetresMessage, NetworkMessageType.EventSpecificMessage, text);
        }
    }
