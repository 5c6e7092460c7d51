// The host's part: the builder of "Hurdles Scene" (110 metres hurdles). The track runs along +z
// from the start line at z = 0 to the finish at z = 110, with ten hurdles on it; the scene's
// objects are made in their plainest working form and the art stays blank.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		[Scene("Hurdles Scene")]
		private static void Hurdles()
		{
			// The athletes: CharacterFactory loads them by model; PlayerModel goes on their
			// "Bip01 Footsteps01" bone, which the camera follows.
			Engine.CreatingAssets = true;
			foreach (string path in new[] { "Characters/pectorius", "Characters/brutus", "Characters/girlSpartan_01", "Characters/girlSpartan_02", "Characters/oldSpartan" })
			{
				GameObject character = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(Animation));
				HurdlesChild(character, "Bip01 Footsteps01", Vector3.zero);
				Resources.Register(path, character);
			}
			Engine.CreatingAssets = false;

			// The player first: its own state handler (which freezes the finishing time) must run
			// before the game manager's, which registers that time as the attempt.
			HurdlesTagged("Player", "Player").AddComponent<HurdlesPlayerManager>();

			GameObject managers = HurdlesTagged("Managers", "Managers");
			managers.AddComponent<HurdlesGameManager>();
			managers.AddComponent<HurdlesScoreManager>();
			managers.AddComponent<HurdlesInputManager>();
			managers.AddComponent<HurdlesNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();
			HurdlesGuiManager gui = managers.AddComponent<HurdlesGuiManager>();
			gui.myGuiSkin = HurdlesSkin();
			gui.PicturesTouchToContinue = HurdlesTexture("PicturesTouchToContinue");
			gui.PicturesSwipeToStart = HurdlesTexture("PicturesSwipeToStart");
			gui.PicturesSwipetoRun = HurdlesTexture("PicturesSwipetoRun");
			gui.PicturesSwipeUpToJump = HurdlesTexture("PicturesSwipeUpToJump");
			gui.TutorialSwipetoStart = HurdlesTexture("TutorialSwipetoStart");
			gui.TutorialSwipeToRun = HurdlesTexture("TutorialSwipeToRun");
			gui.TutorialSwipeUpToJump = HurdlesTexture("TutorialSwipeUpToJump");
			new GameObject("Pictures", typeof(GUITexture));
			new GameObject("Tutorial", typeof(GUITexture));

			HurdlesTagged("Dummy", "Dummy").AddComponent<HurdlesDummyPlayerManager>();
			HurdlesTagged("Sounds", "Sounds").AddComponent<HurdlesSoundManager>();
			HurdlesTagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();
			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			HurdlesTagged("GuiSprite", "GuiSprite").AddComponent<HurdlesGuiSpriteUIComponenet>();

			GameObject camera = HurdlesTagged("Main Camera", "MainCamera");
			camera.transform.position = new Vector3(4f, 1.5f, -2f);
			camera.AddComponent<Camera>();
			camera.AddComponent<HurdlesCameraManager>();
			new GameObject("StartingCameraPosition").transform.position = camera.transform.position;

			// The run up to the line and the run through it.
			HurdlesTagged("Footpath", "Footpath").AddComponent<HurdlesFootpathManager>();
			HurdlesCurve<HurdlesPositionableBezierCurveManager>(null, "RunUpCurve", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 110f));
			HurdlesCurve<HurdlesPositionableBezierCurveManager>(null, "CrossLineCurve", new Vector3(0f, 0f, 110f), new Vector3(0f, 0f, 125f));

			// Ten hurdles: the first 13.72 m from the start, 9.14 m apart, the last 14.02 m before
			// the line. No ground is simulated, so they are kept up without gravity.
			for (int i = 0; i < 10; i++)
			{
				GameObject hurdle = new GameObject("Hurdle" + (i + 1));
				hurdle.tag = "Equipment";
				hurdle.transform.position = new Vector3(0f, 0f, 13.72f + 9.14f * i);
				hurdle.AddComponent<Rigidbody>().useGravity = false;
				hurdle.AddComponent<BoxCollider>().size = new Vector3(1f, 1.067f, 0.1f);
				hurdle.AddComponent<Hurdle>();
			}

			// The flythroughs: a pass along the track before the race, then one to the blocks.
			GameObject flythroughs = HurdlesTagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<HurdlesFlythroughManager>();
			HurdlesFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(8f, 6f, 120f), new Vector3(8f, 3f, 0f));
			HurdlesFlythrough(flythroughs, "CountDownFlythrough", new Vector3(6f, 2f, 10f), new Vector3(3f, 1.5f, 1f));
		}

		private static GameObject HurdlesTagged(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			return go;
		}

		private static GameObject HurdlesChild(GameObject parent, string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.position = position;
			return go;
		}

		private static Texture2D HurdlesTexture(string name)
		{
			return new Texture2D(0, 0) { name = name };
		}

		private static GUISkin HurdlesSkin()
		{
			string[] names = { "LargeFontStyle", "LargeFontStyleLeftAll", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "MedFontRightAl", "PauseBackgroundStyle", "ScrollButtonStyle" };
			GUIStyle[] styles = new GUIStyle[names.Length];
			for (int i = 0; i < names.Length; i++) styles[i] = new GUIStyle { name = names[i] };
			return new GUISkin { customStyles = styles };
		}

		/// <summary>A straight curve of three segments from one point to another: each waypoint has
		/// its Left and Right control points a sixth of the way towards its neighbours.</summary>
		private static T HurdlesCurve<T>(GameObject parent, string name, Vector3 from, Vector3 to) where T : BezierCurveManager
		{
			GameObject curve = new GameObject(name);
			if (parent != null) curve.transform.parent = parent.transform;
			Vector3 step = (to - from) / 3f;
			for (int i = 0; i <= 3; i++)
			{
				GameObject waypoint = HurdlesChild(curve, "Waypoint" + i, from + step * i);
				waypoint.AddComponent<BezierWaypoint>();
				HurdlesChild(waypoint, "Left", from + step * (i - 1f / 3f)).AddComponent<BezierControlPoint>().side = BezierControlPointSide.Left;
				HurdlesChild(waypoint, "Right", from + step * (i + 1f / 3f)).AddComponent<BezierControlPoint>().side = BezierControlPointSide.Right;
			}
			return curve.AddComponent<T>();
		}

		private static void HurdlesFlythrough(GameObject flythroughs, string name, Vector3 from, Vector3 to)
		{
			GameObject flythrough = HurdlesChild(flythroughs, name, from);
			HurdlesCurve<BezierCurveManager>(flythrough, name + "Curve", from, to);
			FlythoughController controller = HurdlesChild(flythrough, "CameraTarget", from).AddComponent<FlythoughController>();
			controller.secondsForFullLoop = 10f;
		}
	}
}
