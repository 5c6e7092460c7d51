/*
 * Shared base for the game's network managers. Awake fetches the game manager and, only in wifi
 * multiplayer, the network controller and interpolation component; ManageNetworkEvents then hooks
 * disconnection and starts the clock sync. Incoming messages arrive as split string parts:
 * ProcessCommonNetworkMessage handles the common kinds (peer ready and state transitions, both of
 * which drive the game manager) and tells the caller to handle event-specific ones. Outgoing
 * common messages are a type name plus an optional space-separated argument, sent tagged with the
 * subclass's GetNetworkManagerType.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.InGameInterfaces;
using Common.InGame;

public abstract class NetworkManagerBase : MonoBehaviour, INetworkManager 
{
    

    #region Member Vars

        protected StaticNetworkController staticNetworkController;
        protected NetworkInterpolationBase networkInterp;
        protected IGameManager gameManager;

    #endregion
        

    /// <summary>
    /// Each subclass returns the tag that every send method below attaches to its messages.
    /// </summary>
    protected abstract NetworkEventMessageType GetNetworkManagerType();

    protected void Awake () 
    {
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();

        // The controller is looked up only here, so ManageNetworkEvents and every Send method need
        // wifi mode; in other modes the field stays null.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            staticNetworkController = FindObjectOfType(typeof(StaticNetworkController)) as StaticNetworkController;
            networkInterp = Common.InGame.CommonSingletonManager.GetNetworkInterpolationBase();
        }
    }

    public void staticNetworkController_OnDisconnection()
    {
        // Unsubscribes first so the handler is detached before the scene is left for the main
        // menu.
        ManageNetworkEvents(false);
        GameKitBinding.invalidateSession();

        // This is a wifi game.  We are disconnected.  Return to the menu.
        GameModeSingleton.Instance.ErrorMessageToShow = "Disconnected from other player.";
        GameModeSingleton.Instance.ReturnToErrorScreen = true;
        gameManager.JustLoadMainMenu();
    }

    /// <summary>
    /// Calls should be paired: a C# event accepts the same handler twice, so connecting twice would
    /// run the disconnection handling twice per event. Connecting also starts the clock sync rounds
    /// whose time NetworkInterpolationBase reads.
    /// </summary>
    public virtual void ManageNetworkEvents (bool connect)
    {
        if (connect)
        {
            staticNetworkController.OnDisconnection += staticNetworkController_OnDisconnection;

            NetworkTimeSync.instance.InitialiseNetworkSyncStuff();
        }
        else
        {
            staticNetworkController.OnDisconnection -= staticNetworkController_OnDisconnection;
        }
    }


    /// <summary>
    /// Expects parts[0] to name a NetworkMessageType and, for common messages, parts[1] to name a
    /// NetworkCommonMessageType, with any argument in parts[2]; Enum.Parse throws ArgumentException
    /// on an unknown name. For example {"CommonMessage", "ReadyToContinue"} marks the peer ready
    /// and returns true. Every message that is not event-specific returns true, including types
    /// with no case here; event-specific ones return false for the caller to handle.
    /// </summary>
    public bool ProcessCommonNetworkMessage(List<string> messageParts)
    {
        NetworkMessageType messageType = (NetworkMessageType)System.Enum.Parse(typeof(NetworkMessageType), messageParts[0]);
        
        if (messageType != NetworkMessageType.EventSpecificMessage)
        {
            NetworkCommonMessageType commonMessageType = (NetworkCommonMessageType)System.Enum.Parse(typeof(NetworkCommonMessageType), messageParts[1]);
            
            switch (commonMessageType)
            {
                case NetworkCommonMessageType.TransitionGameState:
                    ProcessTransitionGameStateMessage(messageParts[2]);
                    break;

                case NetworkCommonMessageType.ReadyToContinue:
                    ProcessReadyToContinueMessage();
                    break;
                case NetworkCommonMessageType.DebugMessage:
                    string receivedDebugMessage = messageParts[2];
                    break;
                default:
                    break;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Records the peer's readiness; only the server, and only once its own player is ready too,
    /// advances the game state.
    /// </summary>
    public void ProcessReadyToContinueMessage()
    {
        gameManager.NetworkHimReadyToContinue = true;

        if (gameManager.NetworkMeReadyToContinue && gameManager.IsServer)
        {
            gameManager.TransitionGameState();
        }
    }

    public void ProcessTransitionGameStateMessage(string messagePart)
    {
        // Enum.Parse throws on a name that is not a GameState, which stops the transition;
        // otherwise the game manager advances its own state.
        Common.InGame.GameState receivedGameState = (Common.InGame.GameState)System.Enum.Parse(typeof(Common.InGame.GameState), messagePart);

        // Server only only sends the message out after it has waited for both players to press "continue".
        gameManager.TransitionGameState();
    }

    /// <summary>
    /// The state name follows the type name after one space, where the receiver reads it as the
    /// argument part.
    /// </summary>
    public void SendTransitionGameStateMessage(Common.InGame.GameState gameState)
    {
        string message = NetworkCommonMessageType.TransitionGameState.ToString();

        message += " " + gameState.ToString();
        
        staticNetworkController.MySendMessage(GetNetworkManagerType(), NetworkMessageType.CommonMessage, message);
    }

    public void SendDebugMessage(string message)
    {
        string messageToSend = NetworkCommonMessageType.DebugMessage.ToString();
        messageToSend += " " + message;
        staticNetworkController.MySendMessage(GetNetworkManagerType(), NetworkMessageType.CommonMessage, messageToSend);
    }

    public void SendPlayerReadyToContinueMessage()
    {
        string message = NetworkCommonMessageType.ReadyToContinue.ToString();
        
        staticNetworkController.MySendMessage(GetNetworkManagerType(), NetworkMessageType.CommonMessage, message);
    }

    /// <summary>
    /// MoveToNextEvent has no case in ProcessCommonNetworkMessage, so there it falls to the default
    /// and is only reported as handled.
    /// </summary>
    public void SendMoveToNextEventMessage()
    {
        string message = NetworkCommonMessageType.MoveToNextEvent.ToString();
        
        staticNetworkController.MySendMessage(GetNetworkManagerType(), NetworkMessageType.CommonMessage, message);
    }

}
