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
			// The athletes: CharacterFactory loads them by model. PlayerModel goes on their
			// "Bip01 Footsteps01" bone, the held shot on their "Bip01 R Hand01" bone.
			foreach (GameObject character in Athletes("Bip01 Footsteps01", "Bip01 R Hand01"))
				character.transform.Find("Bip01 R Hand01").position = new Vector3(0f, 1.9f, 0.6f);
			Engine.CreatingAssets = true;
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
			Tagged("Player", "Player").AddComponent<ShotputPlayerManager>();

			GameObject managers = Tagged("Managers", "Managers");
			managers.AddComponent<ShotputGameManager>();
			managers.AddComponent<ShotputScoreManager>();
			managers.AddComponent<ShotputInputManager>();
			managers.AddComponent<ShotputNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();
			ShotputGuiManager gui = managers.AddComponent<ShotputGuiManager>();
			gui.myGuiSkin = Skin("", "LargeFontStyle", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "MedFontRightAl", "PauseBackgroundStyle", "ScrollButtonStyle");
			gui.PicturesTouchToContinue = Texture("PicturesTouchToContinue");
			gui.PicturesSlideUpToStart = Texture("PicturesSlideUpToStart");
			gui.PicturesSlideAntiClock = Texture("PicturesSlideAntiClock");
			gui.PicturesSlideClock = Texture("PicturesSlideClock");
			gui.PicturesSlideUpLetGo = Texture("PicturesSlideUpLetGo");
			gui.TutorialSlideUpToStart = Texture("TutorialSlideUpToStart");
			gui.TutorialSlideAntiClock = Texture("TutorialSlideAntiClock");
			gui.TutorialSlideClock = Texture("TutorialSlideClock");
			gui.TutorialSlideUpLetGo = Texture("TutorialSlideUpLetGo");
			new GameObject("Pictures", typeof(GUITexture));
			new GameObject("Tutorial", typeof(GUITexture));

			Tagged("Sounds", "Sounds").AddComponent<ShotputSoundManager>();
			Tagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();
			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			Tagged("GuiSprite", "GuiSprite").AddComponent<ShotputGuiSpriteUIComponenet>();

			GameObject camera = Tagged("Main Camera", "MainCamera");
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
			GameObject flythroughs = Tagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<ShotputFlythroughManager>();
			ShotputFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(12f, 8f, 30f), new Vector3(6f, 3f, 0f));
			ShotputFlythrough(flythroughs, "CountDownFlythrough", new Vector3(5f, 2.5f, 5f), new Vector3(2f, 1.8f, -3f));
		}

		/// <summary>A flythrough that starts where its camera target stands: a straight curve of
		/// three segments from one point to another, the curve too placed at its start, and the
		/// camera target that travels it.</summary>
		private static void ShotputFlythrough(GameObject flythroughs, string name, Vector3 from, Vector3 to)
		{
			GameObject flythrough = Child(flythroughs, name, from);
			GameObject curve = Child(flythrough, name + "Curve", from);
			Waypoints(curve, Straight(from, to));
			curve.AddComponent<BezierCurveManager>();
			FlythoughController controller = Child(flythrough, "CameraTarget", from).AddComponent<FlythoughController>();
			controller.secondsForFullLoop = 10f;
		}
	}
}
