// The host's part: the builder of "ShotPut Scene". The throwing circle is centred on the origin
// and the sector runs along +z on the ground (y = 0), which is where the shot's own script finds
// it landed (below 0.1 in y); the scene's objects are made in their plainest working form and the
// art stays blank.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		[Scene("ShotPut Scene")]
		private static void Shotput()
		{
			Engine.CreatingAssets = true;
			// The athletes: CharacterFactory loads them by model. PlayerModel goes on their
			// "Bip01 Footsteps01" bone, the held shot on their "Bip01 R Hand01" bone.
			foreach (string path in new[] { "Characters/pectorius", "Characters/brutus", "Characters/girlSpartan_01", "Characters/girlSpartan_02", "Characters/oldSpartan" })
			{
				GameObject character = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(Animation));
				ShotputChild(character, "Bip01 Footsteps01", Vector3.zero);
				ShotputChild(character, "Bip01 R Hand01", new Vector3(0f, 1.9f, 0.6f));
				Resources.Register(path, character);
			}
			// The shot: held in the hand it stays kinematic; the thrown copy is made free to fly.
			// Its mass (an inspector value) turns the throw's force into a launch speed of about
			// 13 m/s for a brisk spin.
			GameObject shot = new GameObject("Shotput");
			Rigidbody body = shot.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.mass = 0.25f;
			shot.AddComponent<ShotputShotputManager>();
			Resources.Register("Events/Shot Put/Shotput", shot);
			Engine.CreatingAssets = false;

			// The player first: its own state handler (which sets an early or late result) must
			// run before the game manager's, which registers the attempt.
			ShotputTagged("Player", "Player").AddComponent<ShotputPlayerManager>();

			GameObject managers = ShotputTagged("Managers", "Managers");
			managers.AddComponent<ShotputGameManager>();
			managers.AddComponent<ShotputScoreManager>();
			managers.AddComponent<ShotputInputManager>();
			managers.AddComponent<ShotputNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();
			ShotputGuiManager gui = managers.AddComponent<ShotputGuiManager>();
			gui.myGuiSkin = ShotputSkin();
			gui.PicturesTouchToContinue = ShotputTexture("PicturesTouchToContinue");
			gui.PicturesSlideUpToStart = ShotputTexture("PicturesSlideUpToStart");
			gui.PicturesSlideAntiClock = ShotputTexture("PicturesSlideAntiClock");
			gui.PicturesSlideClock = ShotputTexture("PicturesSlideClock");
			gui.PicturesSlideUpLetGo = ShotputTexture("PicturesSlideUpLetGo");
			gui.TutorialSlideUpToStart = ShotputTexture("TutorialSlideUpToStart");
			gui.TutorialSlideAntiClock = ShotputTexture("TutorialSlideAntiClock");
			gui.TutorialSlideClock = ShotputTexture("TutorialSlideClock");
			gui.TutorialSlideUpLetGo = ShotputTexture("TutorialSlideUpLetGo");
			new GameObject("Pictures", typeof(GUITexture));
			new GameObject("Tutorial", typeof(GUITexture));

			ShotputTagged("Sounds", "Sounds").AddComponent<ShotputSoundManager>();
			ShotputTagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();
			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			ShotputTagged("GuiSprite", "GuiSprite").AddComponent<ShotputGuiSpriteUIComponenet>();

			GameObject camera = ShotputTagged("Main Camera", "MainCamera");
			camera.transform.position = new Vector3(3f, 2f, -4f);
			camera.AddComponent<Camera>();
			camera.AddComponent<ShotputCameraManager>();

			// The circle and the sector: the throw's direction runs from StartOfThrow to
			// EndOfThrow, and the distance is measured from the stop board at the circle's front.
			new GameObject("CentreOfMat");
			new GameObject("CameraCentrePosition");
			new GameObject("StartOfThrow");
			new GameObject("EndOfThrow").transform.position = new Vector3(0f, 0f, 25f);
			new GameObject("StartOfShotputFieldPosition").transform.position = new Vector3(0f, 0f, 1.07f);
			new GameObject("FinishedThrowCameraPosition").transform.position = new Vector3(3f, 2f, -3f);

			// The flythroughs: a pass over the sector before the event, then one to the circle.
			GameObject flythroughs = ShotputTagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<ShotputFlythroughManager>();
			ShotputFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(12f, 8f, 30f), new Vector3(6f, 3f, 0f));
			ShotputFlythrough(flythroughs, "CountDownFlythrough", new Vector3(5f, 2.5f, 5f), new Vector3(2f, 1.8f, -3f));
		}

		private static GameObject ShotputTagged(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			return go;
		}

		private static GameObject ShotputChild(GameObject parent, string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.position = position;
			return go;
		}

		private static Texture2D ShotputTexture(string name)
		{
			return new Texture2D(0, 0) { name = name };
		}

		private static GUISkin ShotputSkin()
		{
			string[] names = { "LargeFontStyle", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "MedFontRightAl", "PauseBackgroundStyle", "ScrollButtonStyle" };
			GUIStyle[] styles = new GUIStyle[names.Length];
			for (int i = 0; i < names.Length; i++) styles[i] = new GUIStyle { name = names[i] };
			return new GUISkin { customStyles = styles };
		}

		/// <summary>A flythrough: a straight curve of three segments from one point to another
		/// (each waypoint with its Left and Right control points a sixth of the way towards its
		/// neighbours) and the camera target that travels it.</summary>
		private static void ShotputFlythrough(GameObject flythroughs, string name, Vector3 from, Vector3 to)
		{
			GameObject flythrough = ShotputChild(flythroughs, name, from);
			GameObject curve = ShotputChild(flythrough, name + "Curve", from);
			Vector3 step = (to - from) / 3f;
			for (int i = 0; i <= 3; i++)
			{
				GameObject waypoint = ShotputChild(curve, "Waypoint" + i, from + step * i);
				waypoint.AddComponent<BezierWaypoint>();
				ShotputChild(waypoint, "Left", from + step * (i - 1f / 3f)).AddComponent<BezierControlPoint>().side = BezierControlPointSide.Left;
				ShotputChild(waypoint, "Right", from + step * (i + 1f / 3f)).AddComponent<BezierControlPoint>().side = BezierControlPointSide.Right;
			}
			curve.AddComponent<BezierCurveManager>();
			FlythoughController controller = ShotputChild(flythrough, "CameraTarget", from).AddComponent<FlythoughController>();
			controller.secondsForFullLoop = 10f;
		}
	}
}
