using System;
using System.Collections.Generic;
using System.Diagnostics;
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
			// A new run of the program has no link and no listeners on the link's static events.
			GameKitBinding.invalidateSession();
			foreach (FieldInfo f in typeof(GameKitManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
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

			public void Dispose()
			{
				if (!process.HasExited && !process.WaitForExit(5000)) process.Kill(true);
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
					lines.Add("swipe " + round[at] + " " + round[next] + " " + quarterSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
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
	}
}
