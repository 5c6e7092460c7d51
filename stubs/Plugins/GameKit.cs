// A replacement for the engine's peer-to-peer link plug-in (GameKitBinding, GameKitManager),
// working over TCP on the loopback address between two game processes on one machine.
// Settings (environment variables), read when showPeerPicker is called:
//   GAMEKIT_LISTEN=port   this instance waits for the peer on 127.0.0.1:port
//   GAMEKIT_CONNECT=port  this instance connects to 127.0.0.1:port (retrying)
//   GAMEKIT_TIMEOUT=s     seconds to wait for the peer (default 10)
// With neither setting, or no peer in time, the picker is "cancelled" (peerPickerCancelled).
// Wire format: one line per sendData, "objectName<TAB>method<TAB>text", each field escaped
// with \\ for a backslash, \t for a tab, \n and \r for line breaks.
// Events and received messages are queued by the network threads and handled on the frame loop,
// in the Update of a GameKitManager on a hidden "GameKitManager" object kept across scene loads.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>Raises the link's events on the frame loop.</summary>
public class GameKitManager : MonoBehaviour
{
	public delegate void PeerChangeEventHandler(string peerId);

	public static event PeerChangeEventHandler peerConnected;
	public static event PeerChangeEventHandler peerDisconnected;
	public static event Action peerPickerCancelled;

	private static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

	/// <summary>Queues work for the next frame (thread-safe).</summary>
	internal static void Post(Action action)
	{
		queue.Enqueue(action);
	}

	/// <summary>Makes the hidden object on first use (main thread only).</summary>
	internal static void EnsureExists()
	{
		if (FindObjectOfType(typeof(GameKitManager)) == null)
		{
			GameObject go = new GameObject("GameKitManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<GameKitManager>();
		}
	}

	internal static void RaisePeerConnected(string peerId)
	{
		if (peerConnected != null)
			peerConnected(peerId);
	}

	internal static void RaisePeerDisconnected(string peerId)
	{
		if (peerDisconnected != null)
			peerDisconnected(peerId);
	}

	internal static void RaisePeerPickerCancelled()
	{
		if (peerPickerCancelled != null)
			peerPickerCancelled();
	}

	void Update()
	{
		Action action;
		while (queue.TryDequeue(out action))
			action();
	}

	void OnApplicationQuit()
	{
		GameKitBinding.invalidateSession();
	}
}

/// <summary>Opens, uses and closes the link.</summary>
public static class GameKitBinding
{
	private static readonly object gate = new object();
	private static Link link;         // the open connection, or null
	private static bool opening;      // a picker is waiting for a peer
	private static int generation;    // bumped by invalidateSession, to drop a pending open

	/// <summary>Opens the link as the settings say, on a background thread; the option is not used.</summary>
	public static void showPeerPicker(bool option)
	{
		GameKitManager.EnsureExists();
		int myGeneration;
		lock (gate)
		{
			if (opening)
				return;
			if (link != null)
			{
				string id = link.peerId;
				GameKitManager.Post(() => GameKitManager.RaisePeerConnected(id));
				return;
			}
			opening = true;
			myGeneration = generation;
		}
		string listen = Environment.GetEnvironmentVariable("GAMEKIT_LISTEN");
		bool listening = !string.IsNullOrEmpty(listen);
		string setting = listening ? listen : Environment.GetEnvironmentVariable("GAMEKIT_CONNECT");
		int port;
		if (!int.TryParse(setting, out port))
		{
			Debug.Log("GameKit: no GAMEKIT_LISTEN or GAMEKIT_CONNECT port, peer picker cancelled");
			lock (gate) opening = false;
			GameKitManager.Post(GameKitManager.RaisePeerPickerCancelled);
			return;
		}
		double seconds;
		if (!double.TryParse(Environment.GetEnvironmentVariable("GAMEKIT_TIMEOUT"),
			System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
			seconds = 10;
		DateTime end = DateTime.UtcNow + TimeSpan.FromSeconds(seconds);
		Thread thread = new Thread(() => Open(listening, port, end, myGeneration));
		thread.IsBackground = true;
		thread.Start();
	}

	private static bool StillWanted(int myGeneration)
	{
		lock (gate) return generation == myGeneration;
	}

	private static void Log(string message)
	{
		GameKitManager.Post(() => Debug.Log(message));
	}

	private static void Open(bool listening, int port, DateTime end, int myGeneration)
	{
		TcpClient client = listening ? Accept(port, end, myGeneration) : Connect(port, end, myGeneration);
		Link opened = null;
		bool wanted;
		lock (gate)
		{
			opening = false;
			wanted = generation == myGeneration;
			if (client != null && wanted)
				opened = link = new Link(client);
		}
		if (!wanted)
		{
			if (client != null)
				client.Close();
			return;
		}
		if (opened == null)
		{
			Log("GameKit: no peer on port " + port + ", peer picker cancelled");
			GameKitManager.Post(GameKitManager.RaisePeerPickerCancelled);
			return;
		}
		string id = opened.peerId;
		GameKitManager.Post(() => GameKitManager.RaisePeerConnected(id));
		opened.StartReading();
	}

	private static TcpClient Accept(int port, DateTime end, int myGeneration)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		try
		{
			listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			listener.Start(1);
			while (DateTime.UtcNow < end && StillWanted(myGeneration))
			{
				if (listener.Pending())
					return listener.AcceptTcpClient();
				Thread.Sleep(50);
			}
			return null;
		}
		catch (SocketException e)
		{
			Log("GameKit: cannot listen on port " + port + ": " + e.Message);
			return null;
		}
		finally
		{
			listener.Stop();
		}
	}

	private static TcpClient Connect(int port, DateTime end, int myGeneration)
	{
		while (true)
		{
			TcpClient client = new TcpClient(AddressFamily.InterNetwork);
			try
			{
				client.Connect(IPAddress.Loopback, port);
				return client;
			}
			catch (SocketException)
			{
				client.Dispose();
				if (DateTime.UtcNow >= end || !StillWanted(myGeneration))
					return null;
				Thread.Sleep(250);
			}
		}
	}

	/// <summary>
	/// Sends one line; the peer calls GameObject.Find(objectName).SendMessage(method, text) on its
	/// next frame. Both modes are reliable over TCP. Without a link it is dropped.
	/// </summary>
	public static void sendData(string objectName, string method, string text, bool reliable)
	{
		Link current;
		lock (gate) current = link;
		if (current == null)
		{
			Debug.Log("GameKit: not connected, " + method + " not sent");
			return;
		}
		current.Send(Escape(objectName) + "\t" + Escape(method) + "\t" + Escape(text));
	}

	/// <summary>
	/// Closes the link (or drops a picker still waiting); the peer raises peerDisconnected, this
	/// side raises nothing.
	/// </summary>
	public static void invalidateSession()
	{
		Link current;
		lock (gate)
		{
			current = link;
			link = null;
			generation++;
		}
		if (current != null)
			current.Close();
	}

	/// <summary>Called by a link's reader when the peer has gone.</summary>
	private static void Dropped(Link dropped)
	{
		lock (gate)
		{
			if (link != dropped)
				return;      // closed by this side
			link = null;
		}
		dropped.Close();
		string id = dropped.peerId;
		GameKitManager.Post(() => GameKitManager.RaisePeerDisconnected(id));
	}

	private static void Deliver(string line)
	{
		string[] parts = line.Split('\t');
		if (parts.Length != 3)
		{
			Log("GameKit: bad line received: " + line);
			return;
		}
		string objectName = Unescape(parts[0]);
		string method = Unescape(parts[1]);
		string text = Unescape(parts[2]);
		GameKitManager.Post(() =>
		{
			GameObject target = GameObject.Find(objectName);
			if (target == null)
				Debug.Log("GameKit: no object named " + objectName + " for " + method);
			else
				target.SendMessage(method, text);
		});
	}

	internal static string Escape(string s)
	{
		if (s == null)
			return string.Empty;
		StringBuilder b = new StringBuilder(s.Length);
		foreach (char c in s)
		{
			switch (c)
			{
				case '\\': b.Append("\\\\"); break;
				case '\t': b.Append("\\t"); break;
				case '\n': b.Append("\\n"); break;
				case '\r': b.Append("\\r"); break;
				default: b.Append(c); break;
			}
		}
		return b.ToString();
	}

	internal static string Unescape(string s)
	{
		StringBuilder b = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				char n = s[++i];
				b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			else
				b.Append(c);
		}
		return b.ToString();
	}

	/// <summary>One open connection and its reader thread.</summary>
	private sealed class Link
	{
		private readonly TcpClient client;
		private readonly StreamReader reader;
		private readonly StreamWriter writer;
		public readonly string peerId;

		public Link(TcpClient client)
		{
			this.client = client;
			client.NoDelay = true;
			NetworkStream stream = client.GetStream();
			UTF8Encoding utf8 = new UTF8Encoding(false);
			reader = new StreamReader(stream, utf8);
			writer = new StreamWriter(stream, utf8);
			writer.NewLine = "\n";
			writer.AutoFlush = true;
			peerId = client.Client.RemoteEndPoint.ToString();
		}

		public void StartReading()
		{
			Thread thread = new Thread(Read);
			thread.IsBackground = true;
			thread.Start();
		}

		private void Read()
		{
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
					Deliver(line);
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (SocketException) { }
			Dropped(this);
		}

		public void Send(string line)
		{
			try
			{
				lock (writer)
					writer.WriteLine(line);
			}
			catch (IOException) { Dropped(this); }
			catch (ObjectDisposedException) { Dropped(this); }
			catch (SocketException) { Dropped(this); }
		}

		public void Close()
		{
			try { client.Close(); }
			catch (Exception) { }
		}
	}
}
