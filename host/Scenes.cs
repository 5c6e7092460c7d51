// The host's part: the scene builders, one a scene name that the game loads. Each creates the
// scene's objects in code, in the plainest working form: the tagged objects that the scripts look
// up, the named markers and curves they find, the prefabs they load and the inspector fields they
// read. Art stays blank. Each builder is a static method of Scenes marked with its scene name.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string Name;
		public SceneAttribute(string name) { Name = name; }
	}

	public static partial class Scenes
	{
		public static void Register()
		{
			foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				SceneAttribute scene = m.GetCustomAttribute<SceneAttribute>();
				if (scene != null) Engine.Scenes[scene.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
			}
		}

		// The custom styles that the main menu's GUI calls name.
		private static readonly string[] MainMenuStyles =
		{
			"BackButtonStyle", "CharSelectStyle", "ContinueButtonStyle", "CreditTextStyle", "CreditsFontStyle",
			"EventButtonStyle", "EventToggleStyle", "GroupStyle", "LargeFontStyle", "LeftButtonStyle", "MedFontStyle",
			"MedFontStyleBlack", "RightButtonStyle", "ScrollButtonStyle", "SliderBackAsButtonStyle", "SliderBackStyle",
			"SliderThumbStyle", "SmallFontStyle"
		};

		[Scene("Main Menu Scene")]
		private static void MainMenu()
		{
			GUISkin skin = Skin("MainMenuSkin", MainMenuStyles);

			// The controller finds these with GetComponent on its own object.
			GameObject menu = new GameObject("MainMenu");
			MainMenuController controller = menu.AddComponent<MainMenuController>();
			controller.myGuiSkin = skin;
			controller.okClickAudioClip = new AudioClip { name = "okClick" };
			menu.AddComponent<NewGUIStyleList>();
			menu.AddComponent<HighScoreDisplay>();
			menu.AddComponent<MainMenuSoundManager>().normalBackgroundAudioClip = new AudioClip { name = "menuMusic" };
			menu.AddComponent<MainMenuNetworkController>();
			// These it finds with FindObjectOfType.
			menu.AddComponent<OptionsScreen>();
			menu.AddComponent<PentathlonEventSelection>();
			menu.AddComponent<CharacterSelectionScrollableList>();

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<MainMenuGuiSpriteUIComponent>();

			new GameObject("GameCenter").AddComponent<MyGameCenterManager>();

			// Kept across scene loads (DontDestroyOnLoad), so made once, on the first visit.
			if (UnityEngine.Object.FindObjectOfType(typeof(StaticNetworkController)) == null)
				new GameObject("StaticNetworkController").AddComponent<StaticNetworkController>();
		}

		// ---- The pieces the scene builders share ----

		/// <summary>The models CharacterFactory loads, each from "Characters/" and the model.</summary>
		private static readonly string[] AthleteModels = { "pectorius", "brutus", "girlSpartan_01", "girlSpartan_02", "oldSpartan" };

		private static GameObject Tagged(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			return go;
		}

		/// <summary>The Networking object of an event scene, for two-device play: the other athlete's
		/// interpolation and the clock sync (which the other device reaches by the object's name).</summary>
		private static void Networking()
		{
			GameObject networking = Tagged("Networking", "Networking");
			networking.AddComponent<NetworkInterpolationBase>();
			networking.AddComponent<NetworkTimeSync>();
		}

		/// <summary>An object of that name under the parent (at the root where there is none), placed
		/// at that point of the world.</summary>
		private static GameObject Child(GameObject parent, string name, Vector3 position = default(Vector3))
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.position = position;
			return go;
		}

		/// <summary>A named child with a box collider of that size, solid or a trigger.</summary>
		private static void Box(GameObject parent, string name, Vector3 position, Vector3 size, bool isTrigger)
		{
			BoxCollider box = Child(parent, name, position).AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = isTrigger;
		}

		/// <summary>A named marker at the root, which the scripts find by name.</summary>
		private static GameObject Marker(string name, Vector3 position)
		{
			return Child(null, name, position);
		}

		private static Texture2D Texture(string name)
		{
			return new Texture2D(0, 0) { name = name };
		}

		/// <summary>Sets the texture and sound fields that the inspector fills to blank art named
		/// after the field.</summary>
		private static void BlankFields(Component component)
		{
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(Texture2D)) f.SetValue(component, Texture(f.Name));
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(component, new AudioClip { name = f.Name });
			}
		}

		/// <summary>A skin with the custom styles, in that order, that a scene's GUI calls name (the
		/// skins of a few scenes have no name: "").</summary>
		private static GUISkin Skin(string name, params string[] styles)
		{
			GUISkin skin = new GUISkin { name = name };
			skin.customStyles = Array.ConvertAll(styles, n => new GUIStyle { name = n });
			return skin;
		}

		/// <summary>The athlete prefabs, one a model: each a root with an Animation for the clips and,
		/// in order, a child bone of each name at its origin. They are returned so that a scene can
		/// place or dress a bone.</summary>
		private static GameObject[] Athletes(params string[] bones)
		{
			Engine.CreatingAssets = true;
			GameObject[] athletes = new GameObject[AthleteModels.Length];
			for (int i = 0; i < athletes.Length; i++)
			{
				athletes[i] = new GameObject(AthleteModels[i]);
				athletes[i].AddComponent<Animation>();
				foreach (string bone in bones) new GameObject(bone).transform.parent = athletes[i].transform;
				Resources.Register("Characters/" + AthleteModels[i], athletes[i]);
			}
			Engine.CreatingAssets = false;
			return athletes;
		}

		/// <summary>A curve: the manager T and its waypoints, given as (left control point, waypoint,
		/// right control point) triples, in order.</summary>
		private static T Curve<T>(string name, GameObject parent, params Vector3[] triples) where T : BezierCurveManager
		{
			GameObject curve = Child(parent, name);
			T manager = curve.AddComponent<T>();
			Waypoints(curve, triples);
			return manager;
		}

		/// <summary>Under the curve, a waypoint a (left control point, waypoint, right control point)
		/// triple, each with its two control points.</summary>
		private static void Waypoints(GameObject curve, Vector3[] triples)
		{
			for (int i = 0; i + 2 < triples.Length; i += 3)
			{
				GameObject waypoint = Child(curve, "Waypoint" + i / 3, triples[i + 1]);
				waypoint.AddComponent<BezierWaypoint>();
				ControlPoint(waypoint, BezierControlPointSide.Left, triples[i]);
				ControlPoint(waypoint, BezierControlPointSide.Right, triples[i + 2]);
			}
		}

		private static void ControlPoint(GameObject waypoint, BezierControlPointSide side, Vector3 position)
		{
			Child(waypoint, side.ToString(), position).AddComponent<BezierControlPoint>().side = side;
		}

		/// <summary>The triples of a curve through the points: each control point placed by the rule
		/// from its waypoint towards the neighbour on its side (the waypoint itself at the ends).</summary>
		private static Vector3[] Through(Vector3[] points, Func<Vector3, Vector3, Vector3> toward)
		{
			Vector3[] triples = new Vector3[points.Length * 3];
			for (int i = 0; i < points.Length; i++)
			{
				Vector3 before = points[Mathf.Max(i - 1, 0)], after = points[Mathf.Min(i + 1, points.Length - 1)];
				triples[3 * i] = toward(points[i], before);
				triples[3 * i + 1] = points[i];
				triples[3 * i + 2] = toward(points[i], after);
			}
			return triples;
		}

		/// <summary>The triples of a straight curve of two waypoints, each with its control points a
		/// third of the way along before and after it.</summary>
		private static Vector3[] Ends(Vector3 from, Vector3 to)
		{
			Vector3 third = (to - from) / 3f;
			return new[] { from - third, from, from + third, to - third, to, to + third };
		}

		/// <summary>The triples of a straight curve of three segments from one point to another: each
		/// waypoint has its Left and Right control points a sixth of the way towards its
		/// neighbours.</summary>
		private static Vector3[] Straight(Vector3 from, Vector3 to)
		{
			Vector3 step = (to - from) / 3f;
			Vector3[] triples = new Vector3[12];
			for (int i = 0; i <= 3; i++)
			{
				triples[3 * i] = from + step * (i - 1f / 3f);
				triples[3 * i + 1] = from + step * i;
				triples[3 * i + 2] = from + step * (i + 1f / 3f);
			}
			return triples;
		}

		/// <summary>The triples of a curve through three points, each control point halfway towards
		/// the waypoint on its side (on its own waypoint at the ends).</summary>
		private static Vector3[] Halfway(Vector3 from, Vector3 middle, Vector3 to)
		{
			return new[] { from, from, Vector3.Lerp(from, middle, 0.5f), Vector3.Lerp(from, middle, 0.5f), middle,
				Vector3.Lerp(middle, to, 0.5f), Vector3.Lerp(middle, to, 0.5f), to, to };
		}

		/// <summary>A flythrough: under an object of that name, the curve (a BezierCurveManager) and
		/// the camera target (a FlythoughController) that runs along it; the flythrough manager finds
		/// each target by its parent's name.</summary>
		private static FlythoughController Flythrough(GameObject flythroughs, string name, string curve, string target, params Vector3[] triples)
		{
			GameObject flythrough = Child(flythroughs, name);
			Curve<BezierCurveManager>(curve, flythrough, triples);
			return Child(flythrough, target).AddComponent<FlythoughController>();
		}
	}
}
