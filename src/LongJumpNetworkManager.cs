/*
 * Carries long jump gameplay between devices as space-separated text messages on top of the shared
 * network layer. ManageNetworkEvents attaches or detaches the long jump message handler. Incoming
 * text is first offered to the base class's common handling; anything else is dispatched by its
 * message type to the player manager, the network interpolator or the score manager. The Send
 * methods build the matching strings with floats in the invariant culture, and every message
 * except the path timer update goes through the reliable send.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using LongjumpEvent;
using Common.InGame;
using Common.InGameInterfaces;

public class LongJumpNetworkManager : NetworkManagerBase
{
    ILongjumpPlayerManager playerManager;
    IScoreManager scoreManager;
    LongjumpPlayerStatManager playerStatManager;

    #region Monobehaviours

    void Awake()
    {
        base.Awake();

        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        playerStatManager = LongjumpPlayerStatManager.Instance;
    }

    #endregion

    /// <summary>
    /// Pass true to attach and false to detach; attaching twice without detaching adds the handler
    /// twice, because += subscribes it again.
    /// </summary>
    public override void ManageNetworkEvents(bool connect)
    {
        base.ManageNetworkEvents(connect);
        if (connect)
        {
            staticNetworkController.OnLongjumpMessageReceived += staticNetworkController_OnLongJumpMessageReceived;
        }
        else
        {
            staticNetworkController.OnLongjumpMessageReceived -= staticNetworkController_OnLongJumpMessageReceived;
        }
    }

    protected override NetworkEventMessageType GetNetworkManagerType()
    {
        return NetworkEventMessageType.LongjumpMessage;
    }

    void staticNetworkController_OnLongJumpMessageReceived(string message)
    {
        // RemoveEmptyEntries drops the empty strings that repeated spaces would produce, so the
        // tokens always sit at the same indexes.
        List<string> messageBreakdown = new List<string>(message.Split(new string[] { " ", }, StringSplitOptions.RemoveEmptyEntries));
        if (ProcessCommonNetworkMessage(messageBreakdown))
        {
            return;
        }

        // Removing the first token leaves the LongJumpNetworkMessageType name at index 0 and its
        // arguments from index 1 on, in the order the Send methods below write them. Enum.Parse
        // throws on a name that is not in the enum.
        messageBreakdown.RemoveAt(0);

        LongJumpNetworkMessageType messageType = (LongJumpNetworkMessageType)Enum.Parse(typeof(LongJumpNetworkMessageType), messageBreakdown[0]);
        switch (messageType)
        {
            case LongJumpNetworkMessageType.NewJumpInput:
                float angle = float.Parse(messageBreakdown[1], CultureInfo.InvariantCulture);
                float jumpVal = float.Parse(messageBreakdown[2], CultureInfo.InvariantCulture);
                playerManager.OnValidJump(angle, jumpVal);
                break;
            case LongJumpNetworkMessageType.UpdatePlayerPathTimer:
                int playerState = int.Parse(messageBreakdown[1]);
                
                // The update is applied only while the local player state number equals the one it
                // carries; an update tagged with any other state is ignored. Indexes 2, 3 and 4
                // are the sender's path time, score total and Time.timeSinceLevelLoad.
                if ((int)playerManager.PlayerState == playerState) {
                    networkInterp.NetworkUpdatePlayerPathTimer(playerState, float.Parse(messageBreakdown[2], CultureInfo.InvariantCulture), float.Parse(messageBreakdown[3], CultureInfo.InvariantCulture), float.Parse(messageBreakdown[4], CultureInfo.InvariantCulture));
                }
                
                break;
            case LongJumpNetworkMessageType.PlayerStateChanged:
                PlayerStateEnum playerStateChanged = (PlayerStateEnum)Enum.Parse(typeof(PlayerStateEnum), messageBreakdown[1]);

                playerManager.PlayerState = playerStateChanged;
                break;
            case LongJumpNetworkMessageType.RegisterNewAttempt:
                // The tokens follow SendRegisterNewAttempMessage: attempt number, success, value,
                // player name. For example, "RegisterNewAttempt 2 True 6.35" followed by a player
                // name registers attempt 2, worth 6.35, as a success.
                ValueSuccessAttempt attempt = new ValueSuccessAttempt(float.Parse(messageBreakdown[3], CultureInfo.InvariantCulture), bool.Parse(messageBreakdown[2]));
                CurrentPlayerEnum player = (CurrentPlayerEnum)Enum.Parse(typeof(CurrentPlayerEnum), messageBreakdown[4]);
                scoreManager.RegisterNewAttemptMulti(int.Parse(messageBreakdown[1]), attempt, player);
                // Only a successful attempt updates the player manager's DistanceAttempt.
                if (attempt.Success)
                {
                    playerManager.DistanceAttempt = attempt.Value;
                }
                scoreManager.GetHighestHeightForHeat(player);
                break;

            default:
                break;
        }
    }

    #region Server Send Network Messages

    /// <summary>
    /// Notifies of a new jump input, providing the angle and value
    /// used by the client to simulate a new input
    /// </summary>
    /// <param name="angleOfJump"></param>
    /// <param name="valueOfJump"></param>
    internal void SendNewJumpInputMessage(float angleOfJump, float valueOfJump)
    {
        // Only the server broadcasts jump input; on a client this call sends nothing.
        if (gameManager.IsServer)
        {
            string message = LongJumpNetworkMessageType.NewJumpInput.ToString();
            message += " " + angleOfJump.ToString(CultureInfo.InvariantCulture) + " " + valueOfJump.ToString(CultureInfo.InvariantCulture);
            staticNetworkController.MySendMessage(NetworkEventMessageType.LongjumpMessage, NetworkMessageType.EventSpecificMessage, message);
        }
    }

    internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float eventEndurance, float gameEndurance)
    {
        string message = LongJumpNetworkMessageType.UpdatePlayerPathTimer.ToString();
        // Numbers use the invariant culture format; the receiver's float.Parse must use the same
        // culture.
        message += " " + ((int)playerStateEnum) + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + scoreTotal.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);
        // This update uses the unreliable send, so the receiver's state check at the
        // UpdatePlayerPathTimer case decides whether it still applies.
        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.LongjumpMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum)
    {
        string message = LongJumpNetworkMessageType.PlayerStateChanged.ToString();
        // The state is sent by name and read back with Enum.Parse, while the path timer message
        // sends it as its integer value.
        message += " " + playerStateEnum.ToString();
        staticNetworkController.MySendMessage(NetworkEventMessageType.LongjumpMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player)
    {
        string message = LongJumpNetworkMessageType.RegisterNewAttempt.ToString();
        message += " " + attemptNum.ToString() + " " + success.ToString() + " " + value.ToString(CultureInfo.InvariantCulture) + " " + player.ToString();
        staticNetworkController.MySendMessage(NetworkEventMessageType.LongjumpMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    #endregion
}
