using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Common.InGame;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	/// <summary>Two devices over the peer-to-peer link: the job through two host processes, then the
	/// rules the link rests on, with this test as the other device.</summary>
	public class NetworkTests : EngineTest, IDisposable
	{
		private const string Touch = "tap 500 500";

		public NetworkTests()
		{
			// A new run of the program has no link, no listeners on the link's static events and
			// nothing of an earlier link waiting for the frame loop.
			GameKitBinding.invalidateSession();
			foreach (FieldInfo f in typeof(GameKitManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
				else if (f.FieldType == typeof(ConcurrentQueue<Action>)) ((ConcurrentQueue<Action>)f.GetValue(null)).Clear();
			Environment.SetEnvironmentVariable("GAMEKIT_CONNECT", null);
			Environment.SetEnvironmentVariable("GAMEKIT_TIMEOUT", null);
		}

		void IDisposable.Dispose()
		{
			GameKitBinding.invalidateSession();
			Environment.SetEnvironmentVariable("GAMEKIT_CONNECT", null);
			Environment.SetEnvironmentVariable("GAMEKIT_TIMEOUT", null);
			base.Dispose();
		}

		private static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>A host process (the built Host.dll) fed through its standard input.</summary>
		private sealed class Device : IDisposable
		{
			private readonly Process process;
			private readonly StringBuilder output = new StringBuilder();
			private readonly string prefs = Path.GetTempFileName();

			public Device(string linkSetting, int port)
			{
				ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(GameHost).Assembly.Location + "\"")
				{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
				start.Environment.Remove("GAMEKIT_LISTEN");
				start.Environment.Remove("GAMEKIT_CONNECT");
				start.Environment[linkSetting] = port.ToString();
				start.Environment["GAMEKIT_TIMEOUT"] = "20";
				start.Environment["GAME_PLAYERPREFS"] = prefs;
				process = Process.Start(start);
				process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
				process.BeginOutputReadLine();
			}

			public int Length { get { lock (output) return output.Length; } }

			public string Since(int mark) { lock (output) return output.ToString(mark, output.Length - mark); }

			public void Send(params string[] lines)
			{
				foreach (string line in lines) process.StandardInput.WriteLine(line);
				process.StandardInput.Flush();
			}

			public bool Ended(int milliseconds) { return process.WaitForExit(milliseconds); }

			/// <summary>The end of its input stops the host; one that does not stop is ended.</summary>
			public void Dispose()
			{
				try { process.StandardInput.Close(); }
				catch (IOException) { }
				if (!process.WaitForExit(5000)) process.Kill(true);
				process.Dispose();
				File.Delete(prefs);
			}
		}

		/// <summary>Runs both devices a tenth of a second at a time, in step, until the screen of the
		/// one named shows a line matching the pattern (about 15 s at most); the last such line.</summary>
		private static string Until(Device shows, string pattern, params Device[] both)
		{
			int mark = shows.Length;
			for (int i = 0; i < 300; i++)
			{
				foreach (Device d in both) d.Send("wait 0.1");
				shows.Send("screen");
				Thread.Sleep(50);
				MatchCollection m = Regex.Matches(shows.Since(mark), pattern);
				if (m.Count > 0) return m[m.Count - 1].Value;
			}
			throw new Xunit.Sdk.XunitException("never shown: " + pattern + "\n" + shows.Since(mark));
		}

		/// <summary>Until the screen shows this text; what the device printed meanwhile.</summary>
		private static string UntilShown(Device shows, string text, params Device[] both)
		{
			int mark = shows.Length;
			Until(shows, Regex.Escape(text), both);
			return shows.Since(mark);
		}

		/// <summary>A spin of quarter turns (three anticlockwise, four clockwise, eight anticlockwise)
		/// then the finger held at the release point until the throw, as DiscusTests throws.</summary>
		private static string[] Spin(float quarterSeconds, string release)
		{
			string[] round = { "512 184", "712 384", "512 584", "312 384" };
			List<string> lines = new List<string> { "hold 512 250 0.1" };
			int at = 0;
			foreach (int turns in new[] { -3, 4, -8 })
				for (int i = 0; i < Math.Abs(turns); i++)
				{
					int next = (at + (turns < 0 ? 3 : 1)) % 4;
					lines.Add("swipe " + round[at] + " " + round[next] + " " + quarterSeconds.ToString(CultureInfo.InvariantCulture));
					lines.Add("wait 0.02");
					at = next;
				}
			lines.Add("hold " + release + " 4.2");
			return lines.ToArray();
		}

		/// <summary>Letting go at the start of the spin: a foul.</summary>
		private static readonly string[] EarlyRelease = { "hold 512 250 0.1", "wait 0.02", "hold 512 250 16" };

		private const string DistanceLabel = @"label \[864,75 50x15\] ""[^""]+m""";

		[Fact]
		public void TwoHostProcessesPlayTheDiscusAgainstEachOtherInStepAndTheLeavingSideSendsTheOtherHome()
		{
			int port = FreePort();
			using (Device server = new Device("GAMEKIT_LISTEN", port))
			using (Device client = new Device("GAMEKIT_CONNECT", port))
			{
				Device[] both = { server, client };
				foreach (Device d in both) d.Send("click New Game", "click 2P - Bluetooth");
				server.Send("click Host Game");
				client.Send("click Join Game");
				UntilShown(server, "\"Single Event\"", both);
				UntilShown(client, "\"Waiting for Game Mode Selection...\"", both);
				server.Send("click Single Event");
				UntilShown(client, "\"Game Mode Selected\"", both);
				server.Send("click Discus");
				UntilShown(client, "\"Character Select\"", both);
				// The server's pick first, then the client's: the client's scene loads first and
				// hears the server's first moves.
				server.Send("click iPad_05_Pectorius");
				UntilShown(server, "\"Waiting for Host to Setup Game\"", both);
				UntilShown(client, "\"Character Select\"", both);
				client.Send("tap 946 390", "click iPad_05_Dashydakis");
				UntilShown(server, "\"PicturesTouchToContinue\"", both);

				// Three rounds; the thrower's device is the server for the throw. A spin in the first
				// round, letting go too early in the others.
				Device previous = server;
				string[] distances = new string[2];
				for (int turn = 0; turn < 6; turn++)
				{
					Device thrower = both[turn % 2], watcher = both[1 - turn % 2];
					string player = "\"PLAYER " + (turn % 2 + 1) + "\"";
					previous.Send("wait 1", Touch);
					UntilShown(thrower, "\"PicturesTouchToContinue\"", both);
					UntilShown(watcher, player, both);
					thrower.Send("wait 1", Touch);
					UntilShown(thrower, "\"PicturesSlideUpToStart\"", both);
					thrower.Send(turn > 1 ? EarlyRelease : turn == 0 ? Spin(0.1f, "512 200") : Spin(0.2f, "580 196"));
					UntilShown(thrower, "\"PicturesTouchToContinue\"", both);
					if (turn < 2)
					{
						distances[turn] = Until(thrower, DistanceLabel, both);
						Assert.Equal(distances[turn], Until(watcher, DistanceLabel, both));
					}
					previous = thrower;
				}
				Assert.NotEqual(distances[0], distances[1]);

				previous.Send("wait 1", Touch);
				string[] summaries = both.Select(d => UntilShown(d, "label [665,366 100x30] \"Throw 3 - Foul\"", both)).ToArray();
				foreach (string summary in summaries)
				{
					Assert.Contains("label [237,246 100x30] \"Throw 1 - " + distances[0].Split('"')[1] + "\"", summary);
					Assert.Contains("label [665,246 100x30] \"Throw 1 - " + distances[1].Split('"')[1] + "\"", summary);
					Assert.Contains("label [237,366 100x30] \"Throw 3 - Foul\"", summary);
				}

				// Leaving from the summary closes the link: the other device goes to the main menu
				// and says why.
				server.Send("click Exit");
				UntilShown(server, "\"New Game\"", both);
				UntilShown(client, "\"Disconnected from other player.\"", both);
				client.Send("tap 79 687");
				UntilShown(client, "\"New Game\"", both);
				foreach (Device d in both) d.Send("quit");
				foreach (Device d in both)
				{
					Assert.True(d.Ended(10000));
					Assert.DoesNotContain("Exception", d.Since(0));
				}
			}
		}

		/// <summary>The other device, played by the test: it waits on a loopback port for the game's
		/// link (GAMEKIT_CONNECT), keeps the lines the game sends and sends lines back; lines the
		/// echo rule picks go straight back, as if the other device had sent the same.</summary>
		private sealed class OtherDevice : IDisposable
		{
			private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			private readonly List<string> received = new List<string>();
			private TcpClient client;
			private StreamWriter writer;

			public Func<string, bool> Echo = line => false;
			public volatile bool Closed;

			public OtherDevice()
			{
				listener.Start();
				Environment.SetEnvironmentVariable("GAMEKIT_CONNECT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
			}

			/// <summary>Takes the link the game's peer picker opens.</summary>
			public void Accept()
			{
				for (int i = 0; i < 500 && !listener.Pending(); i++) Thread.Sleep(10);
				Assert.True(listener.Pending(), "the game did not connect");
				client = listener.AcceptTcpClient();
				writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
				StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
				Thread read = new Thread(() =>
				{
					try
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							if (Echo(line)) Send(line);
							else lock (received) received.Add(line);
						}
					}
					catch (IOException) { }
					catch (ObjectDisposedException) { }
					Closed = true;
				});
				read.IsBackground = true;
				read.Start();
			}

			public void Send(string line) { lock (writer) writer.WriteLine(line); }

			/// <summary>The other device goes away (closed, out of range).</summary>
			public void Leave() { client.Close(); }

			/// <summary>The first line received (and not echoed) that contains the text, taken off the
			/// list; frames run while it is awaited.</summary>
			public string Take(string text)
			{
				string line = null;
				Frames(() =>
				{
					lock (received) line = received.FirstOrDefault(l => l.Contains(text));
					return line != null;
				});
				lock (received) Assert.True(line != null, "the game sent no " + text + " but " + string.Join(" | ", received));
				lock (received) received.Remove(line);
				return line;
			}

			public void Dispose()
			{
				// The game leaves first, so that nothing of this link is left for the next test.
				GameKitBinding.invalidateSession();
				if (client != null) client.Close();
				listener.Stop();
			}
		}

		/// <summary>Frames, a millisecond apart so that the link's lines arrive between them, until
		/// the condition holds (a thousand frames at most); whether it holds.</summary>
		private static bool Frames(Func<bool> done)
		{
			for (int i = 0; i < 1000 && !done(); i++)
			{
				Engine.Frame();
				Thread.Sleep(1);
			}
			return done();
		}

		/// <summary>From the start, New Game for two devices as this device's role; the other device
		/// (the test) takes the link.</summary>
		private static OtherDevice Connect(string role)
		{
			OtherDevice other = new OtherDevice();
			GameHost.Start();
			foreach (string button in new[] { "New Game", "2P - Bluetooth", role }) Click(button);
			other.Accept();
			return other;
		}

		/// <summary>Into the event as the server, the other device agreeing as client and taking the
		/// same athlete as this one.</summary>
		private static OtherDevice IntoEvent(string button, string scene)
		{
			OtherDevice other = Connect("Host Game");
			other.Send(other.Take("NetworkControlMessage Server").Replace("Server", "Client"));
			Assert.True(Frames(() => Drawn("Single Event")));
			foreach (string b in new[] { "Single Event", button, "iPad_05_Pectorius" }) Click(b);
			other.Send(other.Take("CharacterSelection"));
			Assert.True(Frames(() => Engine.LoadedLevel == scene));
			GameHost.Wait(1);
			return other;
		}

		[Fact]
		public void BothDevicesTakingTheSameRoleIsRefusedWithItsOwnMessageAndDifferentRolesGoOnToTheGame()
		{
			using (OtherDevice other = Connect("Join Game"))
			{
				string control = other.Take("NetworkControlMessage");
				Assert.EndsWith("MainMenuMessage EventSpecificMessage NetworkControlMessage Client", control);
				other.Send(control);
				Assert.True(Frames(() => Drawn("Both players selected Client") && other.Closed));
				GameHost.Tap(79, 687);
				Assert.True(Drawn("New Game"));
			}
			using (OtherDevice other = new OtherDevice())
			{
				foreach (string button in new[] { "New Game", "2P - Bluetooth", "Host Game" }) Click(button);
				other.Accept();
				other.Send(other.Take("NetworkControlMessage Server").Replace("Server", "Client"));
				Assert.True(Frames(() => Drawn("Single Event")));
				Assert.False(other.Closed);
			}
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheOtherDevicesRunnerRunsAsItsMessagesSayAndItsFinishEndsTheRace()
		{
			using (OtherDevice other = IntoEvent("100m", "One Hundred Scene"))
			{
				// The other device runs as this one does: its lines about the runner are this
				// device's own lines sent back; the game's state it takes from the server (this one).
				other.Echo = line => !line.Contains(" CommonMessage ");
				HundredMetresPlayerManager runner = GameObject.FindWithTag("Player").GetComponent<HundredMetresPlayerManager>();
				HundredMetresDummyPlayerManager dummy = HundredMetresEvent.SingletonManager.GetHundredMetresDummyPlayerManager();
				Common.InGameInterfaces.IGameManager game = CommonSingletonManager.GetGameManager();
				GameHost.Run(Touch, TextWriter.Null);
				GameHost.Wait(2);
				GameHost.Run(Touch, TextWriter.Null);
				Assert.True(Frames(() => runner.PlayerState == HundredMetresEvent.PlayerStateEnum.WaitingToStart));
				GameHost.Swipe(100, 400, 700, 400, 0.3f);
				float start = dummy.transform.position.z;
				for (int i = 0; i < 20; i++) GameHost.Swipe(500, 200, 500, 600, 0.2f);
				// The swipes run frames with no pause, so the echoed lines may come some frames later.
				Assert.True(Frames(() => dummy.PlayerState == runner.PlayerState && dummy.transform.position.z >= runner.transform.position.z - 10f));
				Assert.Equal(HundredMetresEvent.PlayerStateEnum.Running, dummy.PlayerState);
				Assert.InRange(dummy.transform.position.z, start + 10f, runner.transform.position.z + 1f);
				Assert.InRange(dummy.transform.position.z, runner.transform.position.z - 10f, runner.transform.position.z + 1f);
				for (int i = 0; i < 200 && runner.PlayerState < HundredMetresEvent.PlayerStateEnum.CrossLine; i++) GameHost.Swipe(500, 200, 500, 600, 0.2f);
				Assert.True(Frames(() => game.CurrentGameState == GameState.PostGame));
				Assert.Equal(runner.PlayerState, dummy.PlayerState);
				Assert.True(dummy.PlayerState == HundredMetresEvent.PlayerStateEnum.Win || dummy.PlayerState == HundredMetresEvent.PlayerStateEnum.Lose);
			}
			Assert.Empty(Engine.Exceptions);
		}
			[Theory]
		[InlineData("High Jump", "Highjump Scene", typeof(HighjumpNetworkManager))]
		[InlineData("Pole Vault", "Pole Vault Scene", typeof(PolevaultNetworkManager))]
		public void TheBarStandsWhereTheOtherDeviceSaysItsBarIs(string button, string scene, Type networkManager)
		{
			using (OtherDevice other = IntoEvent(button, scene))
			{
				Component manager = GameObject.FindWithTag("Managers").GetComponent(networkManager);
				Common.InGameInterfaces.IEquipmentManager equipment = (Common.InGameInterfaces.IEquipmentManager)GameObject.FindWithTag("Equipment").GetComponent(typeof(Common.InGameInterfaces.IEquipmentManager));
				Vector3 knocked = equipment.BarPosition + new Vector3(0.3f, -1.2f, 0.5f);
				Quaternion tilted = Quaternion.Euler(0f, 20f, 70f);
				networkManager.GetMethod("SendBarPositionMessage").Invoke(manager, new object[] { knocked, tilted });
				other.Send(other.Take("SendBarPosition"));
				Assert.True(Frames(() => equipment.BarPosition == knocked));
				Assert.True(equipment.BarRotation == tilted);
			}
			Assert.Empty(Engine.Exceptions);
		}

		[Theory]
		[InlineData("High Jump", "Highjump Scene", typeof(HighjumpNetworkManager))]
		[InlineData("Pole Vault", "Pole Vault Scene", typeof(PolevaultNetworkManager))]
		public void ADeviceThatWritesDecimalCommasAndOneThatWritesDotsReadEachOthersBar(string button, string scene, Type networkManager)
		{
			CultureInfo own = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				using (OtherDevice other = IntoEvent(button, scene))
				{
					Component manager = GameObject.FindWithTag("Managers").GetComponent(networkManager);
					Common.InGameInterfaces.IEquipmentManager equipment = (Common.InGameInterfaces.IEquipmentManager)GameObject.FindWithTag("Equipment").GetComponent(typeof(Common.InGameInterfaces.IEquipmentManager));
					Vector3 knocked = equipment.BarPosition + new Vector3(0.3f, -1.2f, 0.5f);
					networkManager.GetMethod("SendBarPositionMessage").Invoke(manager, new object[] { knocked, Quaternion.identity });
					string line = other.Take("SendBarPosition");
					// The other device reads the line as a device that writes dots does.
					float[] read = line.Substring(line.IndexOf("SendBarPosition ") + 16).Split(' ').Take(3).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
					Assert.Equal(knocked, new Vector3(read[0], read[1], read[2]));
					other.Send(line);
					Assert.True(Frames(() => equipment.BarPosition == knocked));
					// The server's bar height, set on its height selection, reads the same.
					equipment.MoveBar(true, 2);
					string height = other.Take("SendBarHeight");
					Assert.Equal(equipment.CurrentBarHeight, float.Parse(height.Substring(height.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture));
				}
			}
			finally
			{
				CultureInfo.CurrentCulture = own;
			}
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheClockIsSetToTheOtherDevicesClock()
		{
			using (OtherDevice other = IntoEvent("100m", "One Hundred Scene"))
			{
				// The other device answers the game's next probe as soon as it comes, with its clock
				// five seconds ahead of the game's.
				other.Take("\tReceivedGetServerTimeMessage\t");
				string sent = other.Take("\tReceivedGetServerTimeMessage\t").Split('\t')[2];
				float ahead = Time.timeSinceLevelLoad + 5f;
				other.Send("Networking\tReceivedGetServerTimeMessageResponse\t" + sent + " " + ahead.ToString(CultureInfo.InvariantCulture));
				Assert.True(Frames(() => NetworkTimeSync.instance.time > Time.timeSinceLevelLoad + 4f));
				Assert.InRange(NetworkTimeSync.instance.time - Time.timeSinceLevelLoad, 4.95f, 5.1f);
			}
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheOtherAthleteIsDrawnAFifthOfASecondBehindFromSamplesOfItsCurrentStateOnly()
		{
			GameObject networking = new GameObject("Networking");
			NetworkTimeSync clock = networking.AddComponent<NetworkTimeSync>();
			NetworkInterpolationBase athlete = networking.AddComponent<NetworkInterpolationBase>();
			athlete.NetworkUpdatePlayerPathTimer(1, 0.4f, 10f, 9.0f);
			athlete.NetworkUpdatePlayerPathTimer(1, 0.5f, 20f, 9.1f);
			clock.time = 9.25f;
			athlete.UpdateValues();
			Assert.Equal(0.45f, athlete.PlayerPathTimer, 3);
			Assert.Equal(15f, athlete.ScoreTotal, 3);
			// With no sample as late as the time drawn, the path goes on by the last step.
			clock.time = 9.5f;
			athlete.UpdateValues();
			Assert.Equal(0.6f, athlete.PlayerPathTimer, 3);
			// A new state starts its path afresh: not drawn back from the old state's samples.
			athlete.NetworkUpdatePlayerPathTimer(2, 0.05f, 0f, 9.2f);
			athlete.UpdateValues();
			Assert.Equal(0.05f, athlete.PlayerPathTimer, 3);
		}

		[Fact]
		public void WhenTheOtherDeviceGoesTheGameReturnsToTheMainMenuAsDoesAPickerThatFindsNoPeer()
		{
			// In an event: back to the menu, which says why.
			using (OtherDevice other = IntoEvent("100m", "One Hundred Scene"))
			{
				other.Leave();
				Assert.True(Frames(() => Engine.LoadedLevel == "Main Menu Scene" && Drawn("Disconnected from other player.")));
			}
			GameHost.Tap(79, 687);
			Assert.True(Drawn("New Game"));

			// Waiting for the host to set the game up: back to the main menu.
			using (OtherDevice other = new OtherDevice())
			{
				foreach (string button in new[] { "New Game", "2P - Bluetooth", "Join Game" }) Click(button);
				other.Accept();
				other.Send(other.Take("NetworkControlMessage Client").Replace("Client", "Server"));
				Assert.True(Frames(() => Drawn("Waiting for Game Mode Selection...")));
				other.Leave();
				Assert.True(Frames(() => Drawn("New Game")));
			}

			// No peer on the port in time.
			Environment.SetEnvironmentVariable("GAMEKIT_CONNECT", FreePort().ToString());
			Environment.SetEnvironmentVariable("GAMEKIT_TIMEOUT", "0.3");
			foreach (string button in new[] { "New Game", "2P - Bluetooth", "Host Game" }) Click(button);
			Assert.True(Drawn("Connect"));
			Assert.True(Frames(() => Drawn("New Game")));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
