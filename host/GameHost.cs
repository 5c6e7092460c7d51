// The host's part: the typed commands (tap, swipe, hold, click, key, wait, screen, quit) turned
// into touches, keys and frames for the engine stand-in. Tests drive the same class in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class GameHost
	{
		public const string FirstScene = "Main Menu Scene";

		/// <summary>A clean engine with every scene builder registered, the first scene built and
		/// one frame run.</summary>
		public static void Start()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadLevelNow(FirstScene);
			Engine.Frame();
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

		public static void Wait(float seconds) { Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime))); }

		// Touch points are typed with a top-left origin, as GUI rects are written.
		private static Vector2 Point(float x, float y) { return new Vector2(x, Screen.height - y); }

		public static void Swipe(float x1, float y1, float x2, float y2, float seconds)
		{
			int steps = Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime));
			Vector2 from = Point(x1, y1), to = Point(x2, y2), last = from;
			Input.SetTouches(new Touch(0, from, Vector2.zero, Engine.FrameTime, TouchPhase.Began));
			Engine.Frame();
			for (int i = 1; i <= steps; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, (float)i / steps);
				TouchPhase phase = i == steps ? TouchPhase.Ended : p == last ? TouchPhase.Stationary : TouchPhase.Moved;
				Input.SetTouches(new Touch(0, p, p - last, Engine.FrameTime, phase));
				Engine.Frame();
				last = p;
			}
			// One more frame with the finger lifted, so what the last frame drew shows the answer
			// to the touch (a menu that a button opened) rather than the frame of the press.
			Engine.Frame();
		}

		public static void Tap(float x, float y) { Swipe(x, y, x, y, Engine.FrameTime); }

		/// <summary>Taps the centre of the GUI button or toggle drawn with that text in the last
		/// frame; false if there is none.</summary>
		public static bool Click(string text)
		{
			GUIRecord r = GUI.Drawn.LastOrDefault(d => (d.Kind == "button" && d.Text == text) || (d.Kind == "toggle" && d.Text.StartsWith(text + " [")));
			if (r == null) return false;
			Tap(r.Rect.center.x, r.Rect.center.y);
			return true;
		}

		/// <summary>What the last frame drew, the shown GUITextures (instruction pictures), then the
		/// visible sprites with their frames.</summary>
		public static IEnumerable<string> ScreenLines()
		{
			// A button without text (a back or arrow button) is known by its style.
			foreach (GUIRecord r in GUI.Drawn) yield return r.Text == "" && r.Style != null ? r + " " + r.Style : r.ToString();
			foreach (GUISprite s in GUISpriteUI.VisibleSprites()) yield return "sprite " + s;
			// The shown GUITextures (instruction pictures and texts), by object and texture name.
			foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)))
				if (t.enabled && t.texture != null) yield return "guitexture " + t.gameObject.name + " \"" + t.texture.name + "\"";
		}

		public static void Quit()
		{
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
				go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
		}

		private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one typed command; false after quit.</summary>
		public static bool Run(string line, TextWriter output)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			try
			{
				switch (w[0])
				{
					case "tap": Tap(F(w[1]), F(w[2])); break;
					case "swipe": Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? F(w[5]) : 0.2f); break;
					case "hold": Swipe(F(w[1]), F(w[2]), F(w[1]), F(w[2]), F(w[3])); break;
					case "click":
						string text = line.Trim().Substring(5).Trim();
						if (!Click(text)) output.WriteLine("error: nothing drawn with the text \"" + text + "\"");
						break;
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
						Engine.Frame();
						break;
					case "wait": Wait(F(w[1])); break;
					case "screen": foreach (string s in ScreenLines()) output.WriteLine(s); break;
					case "quit": Quit(); return false;
					default: output.WriteLine("error: unknown command \"" + w[0] + "\""); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				output.WriteLine("error: " + line.Trim() + ": " + e.Message);
			}
			return true;
		}
	}
}
