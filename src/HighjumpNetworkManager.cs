/*
 * Turns Highjump game events into space-separated text messages and back. Each send method writes
 * a HighjumpNetworkMessageType name followed by values in the invariant culture and passes the
 * text to staticNetworkController. The receive handler splits the text and lets the base class try
 * it first. Otherwise it dispatches on the type name and reads values at fixed positions that
 * mirror the sender's order. Results go to the player, score and equipment managers cached in
 * Awake, and the handler only runs between ManageNetworkEvents(true) and
 * ManageNetworkEvents(false).
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using Common.InGame;
using Common.InGameInterfaces;
using HighjumpEvent;

/// <summary>
/// For managing all network events specific to Highjump
/// </summary>
public class HighjumpNetworkManager : NetworkManagerBase
{
    private IHighjumpPlayerManager playerManager;
    private IScoreManager scoreManager;
    private HighjumpPlayerStatManager playerStatManager;
    private IEquipmentManager equipmentManager;
	
	private void Awake()
	{
        base.Awake();
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        equipmentManager = SingletonManager.GetEquipmentManager();
        playerStatManager = HighjumpPlayerStatManager.Instance;
	}
	
	/// <summary>
	/// Each true call adds the handler again, because += on an event appends a duplicate, so calls
	/// with true and false must be paired or every message is processed more than once.
	/// </summary>
	public override void ManageNetworkEvents(bool connect)
    {
        base.ManageNetworkEvents(connect);
		
		if (connect) {
			staticNetworkController.OnHighjumpMessageReceived += staticNetworkController_OnHighjumpMessageReceived;
		}
		else {
            staticNetworkController.OnHighjumpMessageReceived -= staticNetworkController_OnHighjumpMessageReceived;
		}
    }

    protected override NetworkEventMessageType GetNetworkManagerType()
	{
        return NetworkEventMessageType.HighjumpMessage;
	}
    
    //server and client
    private void staticNetworkController_OnHighjumpMessageReceived(string message)
	{
		// Empty entries are dropped, so a doubled space does not shift the positional indices read
		// below.
		var messageArray = new List<string>(message.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));
		
		if (ProcessCommonNetworkMessage(messageArray)) { return; }
		
		// This class does not use the first token, so it is removed. That leaves the type name at
		// index 0 and the values from index 1, in the order the send methods write them.
		messageArray.RemoveAt(0);
	
		// Enum.Parse throws ArgumentException for a name that matches no member, and the int and
		// float parses throw on malformed text; nothing here catches either.
		HighjumpNetworkMessageType highjumpNetworkMessageType = (HighjumpNetworkMessageType) Enum.Parse(typeof (HighjumpNetworkMessageType), messageArray[0]);

        switch (highjumpNetworkMessageType)
        {
            case HighjumpNetworkMessageType.NewJumpInput:
                //Not currently implemented but left here in case we go back to input from server
                break;
            case HighjumpNetworkMessageType.UpdatePlayerPathTimer:
                // The sender casts the state to int, so it is compared as an int. The timer
                // restarts at 0 on every state change, so a late packet from the previous state
                // would otherwise pull the client's timer back toward 1.
                int newState = int.Parse(messageArray[1]);
                if ((int) playerManager.PlayerState == newState) //only update timer if state of player on server = state of player on client
                    {
                        // Indices 2 to 4 hold the path timer, the score total and the server's
                        // Time.timeSinceLevelLoad, in that order.
                        networkInterp.NetworkUpdatePlayerPathTimer(newState, float.Parse(messageArray[2], CultureInfo.InvariantCulture),
                                                              float.Parse(messageArray[3], CultureInfo.InvariantCulture), float.Parse(messageArray[4], CultureInfo.InvariantCulture));
                    }
                break;
            case HighjumpNetworkMessageType.PlayerStateChanged:
                // The state arrives by name here. Indices 2-4 hold the position, 5-7 the jump
                // direction and 8 the curve raise distance.
                PlayerStateEnum playerState = (PlayerStateEnum) Enum.Parse(typeof (PlayerStateEnum), messageArray[1]);
                Vector3 newPosition = new Vector3(float.Parse(messageArray[2], CultureInfo.InvariantCulture), float.Parse(messageArray[3], CultureInfo.InvariantCulture),float.Parse(messageArray[4], CultureInfo.InvariantCulture));
                Vector3 directionWhenRunningModeTransition = new Vector3(float.Parse(messageArray[5], CultureInfo.InvariantCulture),float.Parse(messageArray[6], CultureInfo.InvariantCulture), float.Parse(messageArray[7], CultureInfo.InvariantCulture));
                float distanceToRaiseCurve = float.Parse(messageArray[8], CultureInfo.InvariantCulture);
                // These values must be stored before PlayerState is assigned, because the setter's
                // change handler repositions and raises the curves from them at once.
                playerManager.SetParametersBeforeNetworkPlayerState (newPosition, directionWhenRunningModeTransition, distanceToRaiseCurve);
                playerManager.PlayerState = playerState;
                break;
            case HighjumpNetworkMessageType.RegisterNewAttempt:
                //attemptNum, success, value, player
                ValueSuccessAttempt vsa = new ValueSuccessAttempt(float.Parse(messageArray[3], CultureInfo.InvariantCulture), bool.Parse(messageArray[2]));
                CurrentPlayerEnum player = (CurrentPlayerEnum) Enum.Parse(typeof (CurrentPlayerEnum), messageArray[4]);
                // bool.Parse reads back the "True"/"False" text that bool.ToString writes on the
                // sender.
                scoreManager.RegisterNewAttemptMulti(int.Parse(messageArray[1]), vsa, player);
                scoreManager.GetHighestHeightForHeat(player);
                break;
            case HighjumpNetworkMessageType.SendBarHeight: //this will get sent when the officials have called testing/zeroing
                // Example: "SendBarHeight 1.85" moves the bar to 1.85 whatever state the player is
                // in.
                float height = float.Parse(messageArray[1], CultureInfo.InvariantCulture);
                equipmentManager.MoveBar(height);
                break;
            case HighjumpNetworkMessageType.SendBarPosition:
                Vector3 barPosition = new Vector3(float.Parse(messageArray[1], CultureInfo.InvariantCulture), float.Parse(messageArray[2], CultureInfo.InvariantCulture),float.Parse(messageArray[3], CultureInfo.InvariantCulture));
                // The components come in x, y, z, w order, matching both SendBarPositionMessage
                // and the Quaternion constructor.
                Quaternion barRotation = new Quaternion(float.Parse(messageArray[4], CultureInfo.InvariantCulture), float.Parse(messageArray[5], CultureInfo.InvariantCulture), float.Parse(messageArray[6], CultureInfo.InvariantCulture), float.Parse(messageArray[7], CultureInfo.InvariantCulture));
                equipmentManager.NetworkUpdateBarPositionRotation(barPosition, barRotation);
                break;
            default:
                break;
        }
    }

    internal void SendNewJumpInputMessage(float angleOfJump, float valueOfJump) // server
    {
        // On a client this call sends nothing.
        if (gameManager.IsServer)
        {
            string message = HighjumpNetworkMessageType.NewJumpInput.ToString();
            message = message + " " + angleOfJump.ToString(CultureInfo.InvariantCulture) + " " + valueOfJump.ToString(CultureInfo.InvariantCulture);
            staticNetworkController.MySendMessage(NetworkEventMessageType.HighjumpMessage, NetworkMessageType.EventSpecificMessage, message);
        }
    }

	/// <summary>
	/// The player manager calls this every InGame frame on the server, and it goes through
	/// MySendMessageUnreliable rather than MySendMessage.
	/// </summary>
	internal void SendPlayerPathTimerUpdate(PlayerStateEnum playerStateEnum, float playerPathTime, float scoreTotal, float eventEndurance, float gameEndurance) // server
	{
        string message = HighjumpNetworkMessageType.UpdatePlayerPathTimer.ToString();
        message = message + " " + (int) playerStateEnum + " " + playerPathTime.ToString(CultureInfo.InvariantCulture) + " " + scoreTotal.ToString(CultureInfo.InvariantCulture) + " " + Time.timeSinceLevelLoad.ToString(CultureInfo.InvariantCulture) + " " + eventEndurance.ToString(CultureInfo.InvariantCulture) + " " + gameEndurance.ToString(CultureInfo.InvariantCulture);
        staticNetworkController.MySendMessageUnreliable(NetworkEventMessageType.HighjumpMessage, NetworkMessageType.EventSpecificMessage, message);
	}

    /// <summary>
    /// The PlayerState setter calls this after the change event has run, so the position is the one
    /// the handler left.
    /// </summary>
    internal void SendPlayerStateUpdateMessage(PlayerStateEnum playerStateEnum, Vector3 position, Vector3 directionWhenRunningModeTransition, float distanceToRaiseCurve) //server
    {
        string message = HighjumpNetworkMessageType.PlayerStateChanged.ToString();
        message = message + " " + playerStateEnum + " " + position.x.ToString(CultureInfo.InvariantCulture) + " " + position.y.ToString(CultureInfo.InvariantCulture) + " " + position.z.ToString(CultureInfo.InvariantCulture) + " " + directionWhenRunningModeTransition.x.ToString(CultureInfo.InvariantCulture) + " " + directionWhenRunningModeTransition.y.ToString(CultureInfo.InvariantCulture) + " " + directionWhenRunningModeTransition.z.ToString(CultureInfo.InvariantCulture) + " " + distanceToRaiseCurve.ToString(CultureInfo.InvariantCulture);
        staticNetworkController.MySendMessage(NetworkEventMessageType.HighjumpMessage, NetworkMessageType.EventSpecificMessage, message);
    }

    internal void SendRegisterNewAttempMessage(int attemptNum, bool success, float value, CurrentPlayerEnum player)
    {
        string messageType = HighjumpNetworkMessageType.RegisterNewAttempt.ToString();
        string message = messageType + " " + attemptNum.ToString() + " " + success.ToString() + " " +
                         value.ToString(CultureInfo.InvariantCulture) + " " + player.ToString();
        staticNetworkController.MySendMessage(NetworkEventMessageType.HighjumpMessage, NetworkMessageType.EventSpecificMessage, message);
    }

     internal void SendBarHeightMessage(float barheight) //server
     {
        string message = HighjumpNetworkMessageType.SendBarHeight.ToString();
        message = message + " " + barheight.ToString(CultureInfo.InvariantCulture) ;
        staticNetworkController.MySendMessage(NetworkEventMessageType.HighjumpMessage, NetworkMessageType.EventSpecificMessage, message);
     }

     /// <summary>
     /// The player manager sends this at most once every 0.25 s, and only after the bar has been
     /// touched.
     /// </summary>
     public void SendBarPositionMessage(Vector3 barPosition, Quaternion barRotation) //server
     {
         string message = HighjumpNetworkMessageType.SendBarPosition.ToString();
         message = message + " " + barPosition.x.ToString(CultureInfo.InvariantCulture) + " " + barPosition.y.ToString(CultureInfo.InvariantCulture) + " " + barPosition.z.ToString(CultureInfo.InvariantCulture) + " " + barRotation.x.ToString(CultureInfo.InvariantCulture) + " " + barRotation.y.ToString(CultureInfo.InvariantCulture) + " " + barRotation.z.ToString(CultureInfo.InvariantCulture) + " " + barRotation.w.ToString(CultureInfo.InvariantCulture);
         staticNetworkController.MySendMessage(NetworkEventMessageType.HighjumpMessage, NetworkMessageType.EventSpecificMessage, message);
     }
}
