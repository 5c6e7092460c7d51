// Engine stand-in: touches and keys that the host injects (engine convention: origin at the
// bottom left), the screen, and the immediate-mode GUI. GUI records what each frame draws, with its
// screen rect and text, so the host can print it; Button and Toggle answer a touch that ended
// inside their rect in that frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, float deltaTime, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.deltaTime = deltaTime;
			this.phase = phase;
			// Every touch counts as one tap here; Unity counts quick repeated taps at the same
			// spot.
			tapCount = 1;
		}

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
		public float deltaTime { get; private set; }
		public int tapCount { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		private static Touch[] current = new Touch[0];
		private static Touch[] staged = new Touch[0];
		private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> stagedKeys = new HashSet<KeyCode>();

		/// <summary>Sets the touches of the next frame (host).</summary>
		public static void SetTouches(params Touch[] touches) { staged = touches; }
		/// <summary>Presses a key during the next frame (host).</summary>
		public static void PressKey(KeyCode key) { stagedKeys.Add(key); }

		internal static void Reset() { current = staged = new Touch[0]; keys.Clear(); stagedKeys.Clear(); }
		internal static void NextFrame()
		{
			current = staged;
			staged = new Touch[0];
			keys = stagedKeys;
			stagedKeys = new HashSet<KeyCode>();
		}

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		/// <summary>
		/// A key pressed by the host counts as held only for the one frame it was staged for; Unity
		/// reports it until the key is released.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		// Key names as the engine writes them: "up", "down", "left", "right" are the arrow keys.
		public static bool GetKey(string name)
		{
			// A name that matches no KeyCode gives false here, where Unity throws an
			// ArgumentException.
			name = name.Replace(" ", "");
			if (name == "up" || name == "down" || name == "left" || name == "right") name += "Arrow";
			return keys.Any(k => string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase));
		}
		public static bool anyKeyDown { get { return keys.Count > 0 || current.Any(t => t.phase == TouchPhase.Began); } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size here; Unity reports the current window or display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	/// <summary>One thing that a frame's OnGUI drew.</summary>
	public class GUIRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Style;
		public bool Enabled;

		public override string ToString()
		{
			return string.Format("{0} [{1:0},{2:0} {3:0}x{4:0}] \"{5}\"{6}", Kind, Rect.x, Rect.y, Rect.width, Rect.height, Text, Enabled ? "" : " (disabled)");
		}
	}

	public static class GUI
	{
		private static List<GUIRecord> drawing = new List<GUIRecord>();
		private static readonly Stack<Vector2> groups = new Stack<Vector2>();

		/// <summary>What the last whole frame drew, in order.</summary>
		public static List<GUIRecord> Drawn { get; private set; }

		public static bool enabled = true;
		public static bool changed;
		public static GUISkin skin;

		internal static void Reset() { Drawn = new List<GUIRecord>(); drawing = new List<GUIRecord>(); groups.Clear(); enabled = true; skin = null; }
		internal static void BeginFrame() { drawing = new List<GUIRecord>(); groups.Clear(); }
		internal static void EndFrame() { Drawn = drawing; groups.Clear(); enabled = true; }

		private static Rect Absolute(Rect r)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		private static Rect Record(string kind, Rect position, string text, GUIStyle style)
		{
			Rect r = Absolute(position);
			drawing.Add(new GUIRecord { Kind = kind, Rect = r, Text = text ?? "", Style = style == null ? null : style.name, Enabled = enabled });
			return r;
		}

		private static IEnumerable<Vector2> TouchPoints(bool endedOnly)
		{
			foreach (Touch t in Input.touches)
				if (!endedOnly || t.phase == TouchPhase.Ended) yield return new Vector2(t.position.x, Screen.height - t.position.y);
		}

		private static bool Tapped(Rect absolute) { return enabled && TouchPoints(true).Any(p => absolute.Contains(p)); }

		private static string Text(Texture image) { return image == null ? "" : image.name; }

		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, style); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Tapped(Record("button", position, text, style)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Tapped(Record("button", position, Text(image), style)); }

		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, Text(image), null); }

		private static bool Toggle(Rect r, bool value) { bool flip = Tapped(r); if (flip) changed = true; return flip ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(Record("toggle", position, text + (value ? " [on]" : " [off]"), style), value); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Rect r = Absolute(position);
			if (enabled)
				foreach (Vector2 p in TouchPoints(false))
					if (r.Contains(p)) { value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((p.x - r.x) / r.width); changed = true; }
			Record("slider", position, value.ToString("0.00"), slider);
			return value;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, "", GUIStyle.none); }
		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Rect r = Record("group", position, text, style);
			groups.Push(new Vector2(r.x, r.y));
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
	}

	public class GUIStyle
	{
		private static readonly HashSet<string> missing = new HashSet<string>();

		public string name = "";

		public GUIStyle() { }

		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }

		public static implicit operator GUIStyle(string str)
		{
			GUIStyle style = GUI.skin == null ? null : GUI.skin.FindStyle(str);
			if (style == null && missing.Add(str)) Debug.LogWarning("Unable to find style '" + str + "' in skin");
			return style ?? new GUIStyle { name = str };
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { box, label, button, toggle, horizontalSlider, horizontalSliderThumb }.Concat(customStyles))
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		/// <summary>
		/// The Gizmos calls draw nothing here; Unity draws gizmos only in the editor.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
