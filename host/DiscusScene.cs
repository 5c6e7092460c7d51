// The host's part: the builder of "Discus Scene". It creates, in code and in their plainest
// working form, the objects that the discus scripts look up: the tagged managers, the named
// markers of the throwing circle and the field, the two flythrough curves, the discus prefab and
// the athletes' prefabs with the two bones the scripts look for, and the inspector fields they read.
// Art stays blank. The ground is the plane y = 0: DiscusDiscusManager counts the thrown discus as
// landed on the first frame it is below y = 0.1, so nothing in the scene has to catch it.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Where the athlete stands: DiscusPlayerManager puts the character at this
		/// local offset from the Player object, which stands at the origin.</summary>
		private static readonly Vector3 DiscusCircleCentre = new Vector3(1.82589f, 0f, -1.852793f);

		[Scene("Discus Scene")]
		private static void Discus()
		{
			// Prefabs: the discus (held in the hand, then swapped for a free one at release) and the
			// athletes, each with the two bones that DiscusPlayerManager looks for by name.
			Engine.CreatingAssets = true;
			GameObject discus = new GameObject("Discus");
			discus.AddComponent<DiscusDiscusManager>();
			Rigidbody body = discus.AddComponent<Rigidbody>();
			// Held discus: kinematic until the release makes the new one free.
			body.isKinematic = true;
			// The release force is applied for one fixed step: 55 x the summed spin speeds
			// (DiscusPlayerStatManager), about 100 to 400 for a brisk spin. A light body turns that
			// into a release speed of 20 to 80 m/s.
			body.mass = 0.125f;
			Resources.Register("Events/Discus/Discus", discus);
			foreach (string model in new[] { "pectorius", "brutus", "girlSpartan_01", "girlSpartan_02", "oldSpartan" })
				Resources.Register("Characters/" + model, DiscusAthlete(model));
			Engine.CreatingAssets = false;

			// The Player first: its handlers then run before the managers' on each player state
			// change, so a throw is judged before it is scored.
			GameObject player = DiscusTagged("Player", "Player");
			player.AddComponent<DiscusPlayerManager>();

			GameObject managers = DiscusTagged("Managers", "Managers");
			managers.AddComponent<DiscusGameManager>();
			managers.AddComponent<DiscusScoreManager>();
			managers.AddComponent<DiscusInputManager>();
			managers.AddComponent<DiscusNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();
			DiscusGuiManager gui = managers.AddComponent<DiscusGuiManager>();
			gui.myGuiSkin = DiscusSkin();
			gui.PicturesTouchToContinue = new Texture2D(258, 137) { name = "PicturesTouchToContinue" };
			gui.PicturesSlideUpToStart = new Texture2D(300, 300) { name = "PicturesSlideUpToStart" };
			gui.PicturesSlideAntiClock = new Texture2D(300, 300) { name = "PicturesSlideAntiClock" };
			gui.PicturesSlickClock = new Texture2D(300, 300) { name = "PicturesSlickClock" };
			gui.PicturesSlideAntiClockx3 = new Texture2D(300, 300) { name = "PicturesSlideAntiClockx3" };
			gui.PicturesSlideUpLetGo = new Texture2D(300, 300) { name = "PicturesSlideUpLetGo" };
			gui.TutorialSlideUpToStart = new Texture2D(442, 68) { name = "TutorialSlideUpToStart" };
			gui.TutorialSlideAntiClock = new Texture2D(442, 68) { name = "TutorialSlideAntiClock" };
			gui.TutorialSlideClock = new Texture2D(442, 68) { name = "TutorialSlideClock" };
			gui.TutorialSlideAntiClockx3 = new Texture2D(442, 68) { name = "TutorialSlideAntiClockx3" };
			gui.TutorialSlideUpLetGo = new Texture2D(442, 68) { name = "TutorialSlideUpLetGo" };
			new GameObject("Pictures").AddComponent<GUITexture>().enabled = false;
			new GameObject("Tutorial").AddComponent<GUITexture>().enabled = false;

			GameObject guiSprite = DiscusTagged("GuiSprite", "GuiSprite");
			guiSprite.AddComponent<GUISpriteUI>();
			guiSprite.AddComponent<DiscusGuiSpriteUIComponenet>();

			DiscusTagged("Sounds", "Sounds").AddComponent<DiscusSoundManager>();
			DiscusTagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();

			GameObject camera = DiscusTagged("Main Camera", "MainCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<DiscusCameraManager>();
			camera.transform.position = new Vector3(8f, 3f, -8f);

			// The throwing circle (radius 1.25 m) and the sector towards +z. The throw's direction
			// runs from StartOfThrow to EndOfThrow; distances are measured from the front edge of
			// the circle.
			DiscusMarker("CentreOfMat", DiscusCircleCentre);
			DiscusMarker("StartOfThrow", DiscusCircleCentre);
			DiscusMarker("EndOfThrow", DiscusCircleCentre + new Vector3(0f, 0f, 80f));
			DiscusMarker("StartOfDiscusFieldPosition", DiscusCircleCentre + new Vector3(0f, 0f, 1.25f));
			DiscusMarker("CameraCentrePosition", DiscusCircleCentre + new Vector3(0f, 0f, 5f));
			DiscusMarker("FinishedThrowCameraPosition", DiscusCircleCentre + new Vector3(3f, 2f, -4f));

			GameObject flythroughs = DiscusTagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<DiscusFlythroughManager>();
			DiscusFlythrough("SceneStartFlythrough", flythroughs.transform,
				new Vector3(-20f, 15f, 70f), new Vector3(20f, 8f, 30f), new Vector3(6f, 3f, -6f));
			DiscusFlythrough("CountDownFlythrough", flythroughs.transform,
				DiscusCircleCentre + new Vector3(6f, 2f, 6f), DiscusCircleCentre + new Vector3(4f, 2f, -4f));
		}

		private static GameObject DiscusTagged(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			return go;
		}

		private static void DiscusMarker(string name, Vector3 position)
		{
			new GameObject(name).transform.position = position;
		}

		/// <summary>An athlete prefab: an Animation, the footsteps bone on the ground and the right
		/// hand at shoulder height, a little in front of the body.</summary>
		private static GameObject DiscusAthlete(string name)
		{
			GameObject athlete = new GameObject(name);
			athlete.AddComponent<Animation>();
			GameObject footsteps = new GameObject("Bip01 Footsteps01");
			footsteps.transform.parent = athlete.transform;
			GameObject hand = new GameObject("Bip01 R Hand01");
			hand.transform.parent = athlete.transform;
			hand.transform.localPosition = new Vector3(0.3f, 1.5f, 0.3f);
			return athlete;
		}

		/// <summary>A flythrough: under one parent, the camera target (FlythoughController) and a
		/// curve through the given points, each waypoint with its two control points.</summary>
		private static void DiscusFlythrough(string name, Transform parent, params Vector3[] points)
		{
			GameObject flythrough = new GameObject(name);
			flythrough.transform.parent = parent;
			GameObject target = new GameObject(name + "Target");
			target.transform.parent = flythrough.transform;
			target.AddComponent<FlythoughController>();
			GameObject curve = new GameObject(name + "Curve");
			curve.transform.parent = flythrough.transform;
			curve.AddComponent<BezierCurveManager>();
			for (int i = 0; i < points.Length; i++)
			{
				Vector3 along = (points[Mathf.Min(i + 1, points.Length - 1)] - points[Mathf.Max(i - 1, 0)]) * 0.25f;
				GameObject waypoint = new GameObject("Waypoint" + i);
				waypoint.transform.parent = curve.transform;
				waypoint.transform.position = points[i];
				waypoint.AddComponent<BezierWaypoint>();
				DiscusControlPoint(waypoint.transform, BezierControlPointSide.Left, points[i] - along);
				DiscusControlPoint(waypoint.transform, BezierControlPointSide.Right, points[i] + along);
			}
		}

		private static void DiscusControlPoint(Transform waypoint, BezierControlPointSide side, Vector3 position)
		{
			GameObject point = new GameObject(side + "Point");
			point.transform.parent = waypoint;
			point.transform.position = position;
			point.AddComponent<BezierControlPoint>().side = side;
		}

		private static GUISkin DiscusSkin()
		{
			GUISkin skin = new GUISkin();
			string[] styles = { "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "LargeFontStyle", "PauseBackgroundStyle", "ScrollButtonStyle", "MedFontRightAl" };
			skin.customStyles = new GUIStyle[styles.Length];
			for (int i = 0; i < styles.Length; i++) skin.customStyles[i] = new GUIStyle { name = styles[i] };
			return skin;
		}
	}
}
