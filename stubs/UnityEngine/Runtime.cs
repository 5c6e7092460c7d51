// Engine stand-in: time, application and level loading, logging, PlayerPrefs kept in a plain
// text file, Resources with blank placeholders, and the engine attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset() { deltaTime = 0f; time = 0f; timeSinceLevelLoad = 0f; timeScale = 1f; }
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void LevelLoaded() { timeSinceLevelLoad = 0f; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Player preferences kept in a plain text file, one "key\ttype\tvalue" a line; the
	/// file's path comes from the GAME_PLAYERPREFS setting (default "playerprefs.txt"). Every
	/// change is written at once, so what is set outlasts the run.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") ?? "playerprefs.txt"; }
		}

		internal static void Reload() { values = null; }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split('\t');
					if (parts.Length < 3) continue;
					string text = Unescape(string.Join("\t", parts.Skip(2)));
					string key = Unescape(parts[0]);
					if (parts[1] == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[1] == "float") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else values[key] = text;
				}
				return values;
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"); }
		private static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, b.ToString());
		}

		/// <summary>
		/// Each Set writes the whole file at once, whereas Unity keeps changes in memory until Save
		/// or a normal quit.
		/// </summary>
		private static void Set(string key, object value) { Values[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}

	/// <summary>Assets by path: what the host registered, else a blank placeholder (missing art).</summary>
	public static class Resources
	{
		/// <summary>Seconds that a blank animation clip lasts.</summary>
		public const float BlankClipLength = 1f;

		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal static void Reset() { assets.Clear(); }

		/// <summary>Registers an asset (a prefab made while Engine.CreatingAssets is set, a texture...).</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		/// <summary>
		/// With no type given, this stub asks for a Texture2D, whereas Unity's one-argument Load
		/// asks for any Object.
		/// </summary>
		public static Object Load(string path) { return Load(path, typeof(Texture2D)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			// A path with nothing registered gets a blank placeholder, or null for types other
			// than audio clips, game objects, Object and textures, whereas Unity's Load returns
			// null for any missing asset.
			if (asset == null) asset = Placeholder(path, systemTypeInstance);
			return asset;
		}

		private static Object Placeholder(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			if (type == typeof(AudioClip)) asset = new AudioClip { name = name };
			else if (type == typeof(GameObject) || type == typeof(Object))
			{
				bool creating = Engine.CreatingAssets;
				Engine.CreatingAssets = true;
				GameObject go = new GameObject(name);
				go.AddComponent(typeof(Animation));
				Engine.CreatingAssets = creating;
				asset = go;
			}
			else if (typeof(Texture).IsAssignableFrom(type)) asset = new Texture2D(0, 0) { name = name };
			else return null;
			assets[path] = asset;
			return asset;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
