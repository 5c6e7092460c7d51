using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	/// <summary>Each test starts from a clean engine, fresh game singletons (as a new run of the
	/// program has) and a fresh PlayerPrefs file. The helpers below are the tests' common ones;
	/// they are internal as well as protected so that EventPlay can use them too.</summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

		protected EngineTest()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", PrefsFile);
			NewRun();
		}

		/// <summary>What a new start of the program forgets: engine state and static singletons.</summary>
		protected static void NewRun()
		{
			foreach (Type t in typeof(GameModeSingleton).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
					if (f.Name == "instance" && !f.IsInitOnly && !t.ContainsGenericParameters) f.SetValue(null, null);
			Engine.Reset();
		}

		public void Dispose()
		{
			if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
		}

		/// <summary>Runs the typed commands through the host; what they wrote, which must hold no
		/// error.</summary>
		protected internal static string Run(params string[] commands)
		{
			string output = RunUnchecked(commands);
			Assert.DoesNotContain("error", output);
			return output;
		}

		/// <summary>Runs the typed commands through the host; what they wrote, not looked at.</summary>
		protected internal static string RunUnchecked(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands) GameHost.Run(command, output);
			return output.ToString();
		}

		/// <summary>Runs frames until the condition holds, for at most the given seconds of game
		/// time; whether it holds.</summary>
		protected internal static bool RunUntil(Func<bool> done, float seconds = 120f)
		{
			for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++) Engine.Frame();
			return done();
		}

		/// <summary>Runs frames until the condition holds, which it must within the given seconds
		/// of game time.</summary>
		protected internal static void Until(Func<bool> done, float seconds = 120f)
		{
			Assert.True(RunUntil(done, seconds), "not reached in " + seconds + " s");
		}

		protected internal static void Click(string text) { Assert.True(GameHost.Click(text), "nothing drawn with the text " + text); }

		/// <summary>Whether the last frame drew a GUI element with exactly this text.</summary>
		protected internal static bool Drawn(string text) { return GUI.Drawn.Any(r => r.Text == text); }

		/// <summary>Whether this is one of the screen's lines, whole.</summary>
		protected internal static bool Shown(string line) { return GameHost.ScreenLines().Contains(line); }

		/// <summary>The screen's lines, joined.</summary>
		protected internal static string Screen() { return string.Join("\n", GameHost.ScreenLines()); }

		protected internal static T Tagged<T>(string tag) where T : Component { return GameObject.FindWithTag(tag).GetComponent<T>(); }

		protected internal static T FindOfType<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

		/// <summary>From the main menu: one player, single event, the event and the first athlete,
		/// into the event's scene.</summary>
		protected static void ChooseSingleEvent(string eventButton, string scene)
		{
			foreach (string button in new[] { "New Game", "1 Player", "Single Event", eventButton, "iPad_05_Pectorius" }) Click(button);
			Assert.Equal(scene, Engine.LoadedLevel);
		}

		/// <summary>The event's scene loaded as the main menu loads it for a single event, with
		/// Brutus as player one and Chick as player two.</summary>
		protected static void LoadEvent(EventEnum e, PlayerMode players, string scene)
		{
			GameHost.Start();
			GameModeSingleton.Instance.CurrentEvent = e;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = players;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Brutus, "Brutus");
			GameModeSingleton.Instance.PlayerTwoStats = new CharacterStatistics(CharacterModel.Chick1, "Chick");
			Engine.LoadLevelNow(scene);
		}
	}
}
