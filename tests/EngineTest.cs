using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Games.Tests
{
	/// <summary>Each test starts from a clean engine, fresh game singletons (as a new run of the
	/// program has) and a fresh PlayerPrefs file.</summary>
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
	}
}
