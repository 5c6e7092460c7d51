// The host's part: the builder of "Javelin Scene", in its plainest working form: the tagged
// managers, the markers and flythrough curves the scripts find by name, the athletes' and the
// javelin's prefabs they load, and the inspector fields they read. Art stays blank: an athlete is a
// root with the two bones the scripts look for, and the blank run-up clip carries it nowhere, so it
// throws from where it stands, on the throw line. The ground is the plane y = 0: RealJavelin counts
// a thrown javelin as landed on the first frame it is below y = 0.1, so nothing has to catch it.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The custom styles that the javelin's GUI calls name.
		private static readonly string[] JavelinStyles =
		{
			"LargeFontStyle", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "PauseBackgroundStyle",
			"ScrollButtonStyle", "MedFontRightAl"
		};

		[Scene("Javelin Scene")]
		private static void Javelin()
		{
			JavelinPrefabs();

			GUISkin skin = Skin("JavelinSkin", JavelinStyles);

			GameObject managers = new GameObject("Managers") { tag = "Managers" };
			managers.AddComponent<JavelinGameManager>();
			managers.AddComponent<JavelinScoreManager>();
			managers.AddComponent<JavelinInputManager>();
			JavelinGuiManager gui = managers.AddComponent<JavelinGuiManager>();
			gui.myGuiSkin = skin;
			gui.PicturesTouchToContinue = new Texture2D(258, 137) { name = "PicturesTouchToContinue" };
			gui.PicturesSwipeToStart = new Texture2D(526, 107) { name = "PicturesSwipeToStart" };
			gui.PicturesSwipetoRun = new Texture2D(107, 517) { name = "PicturesSwipetoRun" };
			gui.PicturesSwipetoThrow = new Texture2D(300, 300) { name = "PicturesSwipetoThrow" };
			gui.TutorialSwipetoStart = new Texture2D(328, 68) { name = "TutorialSwipetoStart" };
			gui.TutorialSwipeToRun = new Texture2D(292, 107) { name = "TutorialSwipeToRun" };
			gui.TutorialSwipeToThow = new Texture2D(328, 68) { name = "TutorialSwipeToThow" };
			managers.AddComponent<JavelinNetworkManager>();
			managers.AddComponent<MyGameCenterManager>();

			// The athlete stands on the throw line (PlayerEnd), facing down the field (+z); the
			// distance is measured from PlayerEnd, the direction runs from PlayerStart to PlayerEnd.
			GameObject player = new GameObject("Player") { tag = "Player" };
			player.AddComponent<JavelinPlayerManager>();
			player.AddComponent<CharacterFactory>();
			Marker("PlayerStart", new Vector3(0, 0, -1));
			Marker("PlayerEnd", Vector3.zero);

			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<JavelinCameraManager>();
			Marker("StartingCameraPosition", new Vector3(3, 1.5f, -3));
			Marker("FinishedThrowCameraPosition", new Vector3(4, 2, 4));

			GameObject sounds = new GameObject("Sounds") { tag = "Sounds" };
			sounds.AddComponent<JavelinSoundManager>();

			// The flythroughs are told apart by their parent's name; each parent holds the camera
			// target that runs along the curve beside it.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<JavelinFlythroughManager>();
			JavelinFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(-20, 10, -20), new Vector3(0, 8, 20), new Vector3(20, 5, 60));
			JavelinFlythrough(flythroughs, "CountDownFlythrough", new Vector3(5, 2, 5), new Vector3(3, 1.5f, -3));

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<JavelinGuiSpriteUIComponenet>();

			new GameObject("Networking") { tag = "Networking" }.AddComponent<NetworkInterpolationBase>();

			new GameObject("Pictures").AddComponent<GUITexture>().enabled = false;
			new GameObject("Tutorial").AddComponent<GUITexture>().enabled = false;
		}

		/// <summary>The athletes (a root with the bones the player manager looks for) and the
		/// javelin. The same prefab is the javelin held in the hand and the one thrown: its rigidbody
		/// is kinematic until the release sets it free, and the release adds RealJavelin itself. The
		/// throw's force (720 to 1350, JavelinPlayerStatManager) acts for one fixed step, which with
		/// the rigidbody's mass of 1 gives a release speed of 14 to 27 m/s.</summary>
		private static void JavelinPrefabs()
		{
			Engine.CreatingAssets = true;
			GameObject athlete = new GameObject("athlete", typeof(Animation));
			new GameObject("Bip01 Footsteps01").transform.parent = athlete.transform;
			GameObject hand = new GameObject("Bip01 R Hand01");
			hand.transform.parent = athlete.transform;
			hand.transform.localPosition = new Vector3(0.3f, 1.6f, 0);
			GameObject javelin = new GameObject("JavelinPrefabNew");
			javelin.AddComponent<Rigidbody>().isKinematic = true;
			Engine.CreatingAssets = false;
			foreach (string model in AthleteModels) Resources.Register("Characters/" + model, athlete);
			Resources.Register("Events/Javelin/JavelinPrefabNew", javelin);
		}

		/// <summary>A flythrough: its camera target and a curve through the given points, each
		/// waypoint with its left and right control points on the line between its neighbours.</summary>
		private static void JavelinFlythrough(GameObject parent, string name, params Vector3[] points)
		{
			Flythrough(parent, name, "Curve", "CameraTarget",
				Through(points, (point, neighbour) => Vector3.Lerp(point, neighbour, 0.3f)));
		}
	}
}
