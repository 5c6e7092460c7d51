/*
 * A persistent object that relays GameKit peer events and text messages between devices. Outgoing
 * messages join the event type, message type and payload with spaces and go through
 * GameKitBinding.sendData, which names this object and MyReceiveMessage as the receiver. On
 * receipt, MyReceiveMessage parses the first word as a NetworkEventMessageType, strips it and
 * raises the matching per-event C# event with the rest. Each event's code therefore subscribes
 * only to its own type. Start turns peer connect and disconnect callbacks into parameterless
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticNetworkController : MonoBehaviour
{

    /// <summary>
    /// The connection events carry no peer id. Message handlers receive the text that follows the
    /// event-type word.
    /// </summary>
    public delegate void ConnectionEventHandler();
    public delegate void MessageReceivedEventHandler(string message);


    public event ConnectionEventHandler OnConnection;
    public event ConnectionEventHandler OnDisconnection;

    public event MessageReceivedEventHandler OnMainMenuMessageReceived;
    public event MessageReceivedEventHandler OnDiscusMessageReceived;
    public event MessageReceivedEventHandler OnFifteenHundredMessageReceived;
    public event MessageReceivedEventHandler OnHighjumpMessageReceived;
    public event MessageReceivedEventHandler OnHundredMetresMessageReceived;
    public event MessageReceivedEventHandler OnHurdlesMessageReceived;
    public event MessageReceivedEventHandler OnJavelinMessageReceived;
    public event MessageReceivedEventHandler OnLongjumpMessageReceived;
    public event MessageReceivedEventHandler OnPoleVaultMessageReceived;
    public event MessageReceivedEventHandler OnShotputMessageReceived;
    public event MessageReceivedEventHandler OnFourHundredMessageReceived;


    private void Awake()
    {
        // The object survives scene loads, so every event scene reaches the same instance. Its
        // name matters because senders address the receiver by gameObject.name.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // GameKitManager's peer events are static, so these subscriptions are made once, when this
        // object starts.
        GameKitManager.peerConnected += new GameKitManager.PeerChangeEventHandler(PeerConnected);
        GameKitManager.peerDisconnected += new GameKitManager.PeerChangeEventHandler(PeerDisconnected);
    }


    // Connected to peer
    void PeerConnected(string peerId)
    {
        // This null check is needed because raising an event with no subscribers throws a
        // NullReferenceException.
        if (OnConnection != null)
            OnConnection();
    }


    // Disconnected from peer
    void PeerDisconnected(string peerId)
    {
        if (OnDisconnection != null)
            OnDisconnection();
    }


    public void MySendMessage(NetworkEventMessageType eventMessageType, NetworkMessageType messageType, string message)
    {
        // The payload is appended after two words and may itself contain spaces, since the
        // receiver splits off only the first word.
        string netMessage = eventMessageType.ToString() + " " + messageType.ToString() + " " + message;
        // The object name and method name tell the receiving side where to deliver the message.
        // The true flag selects reliable sending.
        GameKitBinding.sendData(this.gameObject.name, "MyReceiveMessage", netMessage, true);
    }


    internal void MySendMessageUnreliable(NetworkEventMessageType eventMessageType, NetworkMessageType messageType, string message)
    {
        string netMessage = eventMessageType.ToString() + " " + messageType.ToString() + " " + message;
        // This builds the same message format, but the false flag selects unreliable sending.
        GameKitBinding.sendData(this.gameObject.name, "MyReceiveMessage", netMessage, false);
    }


    // Parses message and sends it to the correct event.
	public void MyReceiveMessage(string message)
    {
        // Only the first token is used. An empty message makes splitMessage[0] throw, and an
        // unknown first word makes Enum.Parse throw ArgumentException.
        var splitMessage = new List<string>(message.Split(new string[]{" "}, System.StringSplitOptions.RemoveEmptyEntries));
        
        // Parse EventMessageType
        NetworkEventMessageType eventType = (NetworkEventMessageType)System.Enum.Parse(typeof(NetworkEventMessageType), splitMessage[0]);
        
        // Remove parsed part
        string cleanedMessage = message.Replace(eventType.ToString() + " ", string.Empty);

        // Enum values without a case fall to default and are dropped silently.
        switch(eventType)
        {
            case global::NetworkEventMessageType.HighjumpMessage:
                if (OnHighjumpMessageReceived != null)
                    OnHighjumpMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.DiscusMessage:
                if (OnDiscusMessageReceived != null)
                    OnDiscusMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.LongjumpMessage:
                if (OnLongjumpMessageReceived != null)
                    OnLongjumpMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.HundredMetresMessage:
                if (OnHundredMetresMessageReceived != null)
                    OnHundredMetresMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.JavelinMessage:
                if (OnJavelinMessageReceived != null)
                    OnJavelinMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.FifteenHundredMessage:
                if (OnFifteenHundredMessageReceived != null)
                    OnFifteenHundredMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.ShotputMessage:
                if (OnShotputMessageReceived != null)
                    OnShotputMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.FourHundredMetresMessage:
                if (OnFourHundredMessageReceived != null)
                    OnFourHundredMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.HurdlesMessage:
                if (OnHurdlesMessageReceived != null)
                    OnHurdlesMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.PolevaultMessage:
                if (OnPoleVaultMessageReceived != null)
                    OnPoleVaultMessageReceived(cleanedMessage);
                break;
            case global::NetworkEventMessageType.MainMenuMessage:
                if (OnMainMenuMessageReceived != null)
                    OnMainMenuMessageReceived(cleanedMessage);
                break;
            default:
                break;
            
        }


    }


}
