/*
 * Turns pole vault game events into space-separated text messages and turns received ones back
 * into calls on the player, score and equipment managers. Each Send method starts with a
 * PolevaultNetworkMessageType name, adds values written in invariant culture, and passes the
 * string to staticNetworkController tagged as a PolevaultMessage. The handler registered in
 * ManageNetworkEvents splits incoming text and lets the base class take common messages first. It
 * then drops the leading type field and reads the rest by position, so sender and receiver must
 * list fields in the same order. The handler uses managers cached in Awake.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using PolevaultEvent;
using UnityEngine;
using Common.InGame;
using Common;
using Common.InGameInterfaces;

/// <summary>
/// The Polevault network manager handles interpretation of polevault network messages
/// and sending of relevant messages. Most logic is handled by render scripts 
/// etc
/// </summary>
public class PolevaultNetworkManager : NetworkManagerBase {
    #region Fields

    /// <summary>
    /// Cached once in Awake from the event and common singleton accessors; the receive handler
    /// reads the player, score and equipment managers.
    /// </summary>
    private PolevaultEvent.IPolevaultPlayerManager playerManager;
    private IScoreManager scoreManager;
    private PolevaultPlayerStatManager playerStatManager;
    private IEquipmentManager equipmentManager;

    #endregion

    private void Awake() {
        // Runs the base setup first, then caches the managers this class reads when messages
        // arrive.
        base.Awake();
        playerManager = PolevaultEvent.SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        equipmentManager = PolevaultEvent.SingletonManager.GetEquipmentManager();
        playerStatManager = PolevaultPlayerStatManager.Instance;
    }


    #region Methods
    public override void ManageNetworkEvents(bool connect) {
        base.ManageNetworkEvents(connect);
        // Subscribe and unsubscribe must be paired: two connect calls without a disconnect add the
        // handler twice, and each message would then be processed twice.
        if (connect) {

            // network event messages
            staticNetworkController.OnPoleVaultMessageReceived += staticNetworkController_OnPolevaultMessageReceived;
        } else {

            staticNetworkController.OnPoleVaultMessageReceived -= staticNetworkController_OnPolevaultMessageReceived;
        }
    }

    protected override NetworkEventMessageType GetNetworkManagerType() {
        // Matches the PolevaultMessage tag that every Send method in this class uses.
        return NetworkEventMessageType.PolevaultMessage;
    }

    #region Handle Network Messages
    private void staticNetworkController_OnPolevaultMessageReceived(string message) {
        // Empty entries are dropped, so repeated spaces add no fields. No value can contain a
        // space, because a space would split it into two fields.
        List<string> mssgParams = new List<string>(message.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));


        // process common messages all managers handle
        if (ProcessCommonNetworkMessage(mssgParams))
            return;

        mssgParams.RemoveAt(0); // remove the message type param

        // network event specific message received
        PolevaultNetworkMessageType mt = (PolevaultNetworkMessageType)Enum.Parse(typeof(PolevaultNetworkMessageType), mssgParams[0]);
        switch (mt) {
            case PolevaultNetworkMessageType.NewJumpInput:
                // Accepted on receipt, but no action is taken.
                break;

            case PolevaultNetworkMessageType.UpdatePlayerPathTimer:
                int playerPathState = int.Parse(mssgParams[1]);
                // The path timer is applied only while the local player is in the same state the
                // sender reported. For example, an update tagged 2 is dropped if the local state
                // has already moved to 3.
                if ((int)playerManager.PlayerState == playerPathState) {
                    // Indices 2 to 4 are the first three floats the sender wrote after the state:
                    // path time, score total, and the sender's time since level load.
                    networkInterp.NetworkUpdatePlayerPathTimer(playerPathState, float.Parse(mssgParams[2], CultureInfo.InvariantCulture), float.Parse(mssgParams[3], CultureInfo.InvariantCulture), float.Parse(mssgParams[4], CultureInfo.InvariantCulture));
                }
                break;

            case PolevaultNetworkMessageType.PlayerStateChanged:
                // The state arrives as a name here, unlike the integer in UpdatePlayerPathTimer;
                // Enum.Parse reads both forms.
                PlayerStateEnum newState = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), mssgParams[1]);
                Vector3 playerPos = new Vector3(float.Parse(mssgParams[2], CultureInfo.InvariantCulture), float.Parse(mssgParams[3], CultureInfo.InvariantCulture), float.Parse(mssgParams[4], CultureInfo.InvariantCulture));
                float distanceToAlterCurves = float.Parse(mssgParams[5], CultureInfo.InvariantCulture);
                // Position and curve distance are handed over before PlayerState is assigned. Keep
                // this order so they are set when the state changes.
                playerManager.SetParametersBeforeNetworkPlayerState(playerPos, distanceToAlterCurves);
                playerManager.PlayerState = newState;
                break;

            case PolevaultNetworkMessageType.RegisterNewAttempt:
                // The constructor takes value then success, so field 3 is passed before field 2,
                // the reverse of the wire order.
                ValueSuccessAttempt newAttempt = new ValueSuccessAttempt(float.Parse(mssgParams[3], CultureInfo.InvariantCulture), bool.Parse(mssgParams[2]));
                CurrentPlayerEnum playerToScore = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), mssgParams[4]);
                scoreManager.RegisterNewAttemptMulti(int.Parse(mssgParams[1]), newAttempt, playerToScore);
                scoreManager.GetHighestHeightForHeat(playerToScore);
                break;

            case PolevaultNetworkMessageType.SendBarHeight:
                float barHeight = float.Parse(mssgParams[1], CultureInfo.InvariantCulture);
                // Applies the height received from SendBarHeightMessage to the local bar.
                equipmentManager.MoveBar(barHeight);
                break;

            case PolevaultNetworkMessageType.SendBarPosition:
                Vector3 barPosition = new Vector3(float.Parse(mssgParams[1], CultureInfo.InvariantCulture), float.Parse(mssgParams[2], CultureInfo.InvariantCulture), float.Parse(mssgParams[3], CultureInfo.InvariantCulture));
                // The quaternion is rebuilt in x, y, z, w order, matching the order
                // SendBarPositionMessage writes.
                Quaternion barRotation = new Quaternion(float.Parse(mssgParams[4], CultureInfo.InvariantCulture), float.Parse(mssgParams[5], CultureInfo.InvariantCulture), float.Parse(mssgParams[6], CultureInfo.InvariantCulture), float.Parse(mssgParams[7], CultureInfo.InvariantCulture));
                equipmentManager.NetworkUpdateBarPositionRotation(barPosition, barRotation);
                break;
        }
    }
    #endregion

    #region Send Network Messages


    internal void SendNewJumpInputMessage(float angleOfJump, float valueOfJump) {
        // Only the server sends jump input. Clients calling this send nothing.
        if (gameManager.IsServer) {
            string messageToSend = PolevaultNetworkMessageType.NewJumpInput.ToString();
            messageToSend += " " + angleOfJump.ToString(CultureInfo.InvariantCulture) + " " + valueOfJump.ToString(CultureInfo.InvariantCulture);

            staticNetworkController.MySendMessage(NetworkEventMessageType.PolevaultMessage, NetworkMessageType.EventSpecificMessage, messageToSend);
        }
    }

    /// <summary>
    /// Handle player position is how the power/dist-jump key movement is shared, etc
    /// </summary>
    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float eventEndurance, float gameEndurance) {
        string messageToSend = PolevaultNetworkMessageType.UpdatePlayerPathTimer.ToString();
        // Field order is state as an integer, path time, score total, local time since level load,
        // event endurance, game endurance.
        messageToSend += " " + ((int)playerStateEnum) + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + scoreTotal.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);

        // This is the only message here sent through the unreliable path. Frequent timer updates
        // can be lost without the receiver waiting for them.
        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.PolevaultMessage, NetworkMessageType.EventSpecificMessage, messageToSend);
    }

    /// <summary>
    /// Sent to update player movement state, which is stuff like running, jumping, failing etc
    /// as well as its position, in case something is off due to say chopped network message
    /// </summary>
    /// <param name="playerStateEnum"></param>
    /// <param name="position"></param>
    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum, Vector3 position, float distanceToAlterCurves) {
        string messageToSend = PolevaultNetworkMessageType.PlayerStateChanged.ToString();
        // The position goes as three separate invariant-culture floats, so the decimal point stays
        // a dot on any locale and parses back on the receiver.
        messageToSend += " " + playerStateEnum.ToString() + " " + position.x.ToString(CultureInfo.InvariantCulture) + " " + position.y.ToString(CultureInfo.InvariantCulture) + " " + position.z.ToString(CultureInfo.InvariantCulture) + " " + distanceToAlterCurves.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessage(NetworkEventMessageType.PolevaultMessage, NetworkMessageType.EventSpecificMessage, messageToSend);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player) {
        string messageToSend = PolevaultNetworkMessageType.RegisterNewAttempt.ToString();
        // bool.ToString gives True or False, which bool.Parse accepts. Concatenation writes the
        // player enum by name, ready for Enum.Parse on the receiver.
        messageToSend += " " + attemptNum.ToString() + " " + success.ToString() + " " + value.ToString(CultureInfo.InvariantCulture) + " " + player;

        staticNetworkController.MySendMessage(NetworkEventMessageType.PolevaultMessage, NetworkMessageType.EventSpecificMessage, messageToSend);
    }

    internal void SendBarHeightMessage(float barheight) {
        string messageToSend = PolevaultNetworkMessageType.SendBarHeight.ToString();
        // A single invariant-culture float, read back at index 1 by the receiver.
        messageToSend += " " + barheight.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessage(NetworkEventMessageType.PolevaultMessage, NetworkMessageType.EventSpecificMessage, messageToSend);
    }

    public void SendBarPositionMessage(Vector3 barPosition,Quaternion barRotation) {
        string messageToSend = PolevaultNetworkMessageType.SendBarPosition.ToString();
        // Seven fields follow the type name: position x, y, z, then rotation x, y, z, w.
        messageToSend += " " + barPosition.x.ToString(CultureInfo.InvariantCulture) + " " + barPosition.y.ToString(CultureInfo.InvariantCulture) + " " + barPosition.z.ToString(CultureInfo.InvariantCulture) + " " + barRotation.x.ToString(CultureInfo.InvariantCulture) + " " + barRotation.y.ToString(CultureInfo.InvariantCulture) + " " + barRotation.z.ToString(CultureInfo.InvariantCulture) + " " + barRotation.w.ToString(CultureInfo.InvariantCulture);

        staticNetworkController.MySendMessage(NetworkEventMessageType.PolevaultMessage, NetworkMessageType.EventSpecificMessage, messageToSend);
    }
    #endregion
    #endregion
}
