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
			Athletes("Bip01 Footsteps01");

			// The player first: its own state handler (which freezes the finishing time) must run
			// before the game manager's, which registers that time as the attempt.
			Tagged("Player", "Player").AddComponent<HurdlesPlayerManager>();

			GameObject managers = Tagged("Managers", "Managers");
			managers.AddComponent<HurdlesGameManager>();
			managers.AddComponent<HurdlesScoreManager>();
			managers.AddComponent<HurdlesInputManager>();
			managers.AddComponent<HurdlesNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();
			HurdlesGuiManager gui = managers.AddComponent<HurdlesGuiManager>();
			gui.myGuiSkin = Skin("", "LargeFontStyle", "LargeFontStyleLeftAll", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "MedFontRightAl", "PauseBackgroundStyle", "ScrollButtonStyle");
			gui.PicturesTouchToContinue = Texture("PicturesTouchToContinue");
			gui.PicturesSwipeToStart = Texture("PicturesSwipeToStart");
			gui.PicturesSwipetoRun = Texture("PicturesSwipetoRun");
			gui.PicturesSwipeUpToJump = Texture("PicturesSwipeUpToJump");
			gui.TutorialSwipetoStart = Texture("TutorialSwipetoStart");
			gui.TutorialSwipeToRun = Texture("TutorialSwipeToRun");
			gui.TutorialSwipeUpToJump = Texture("TutorialSwipeUpToJump");
			new GameObject("Pictures", typeof(GUITexture));
			new GameObject("Tutorial", typeof(GUITexture));

			Tagged("Dummy", "Dummy").AddComponent<HurdlesDummyPlayerManager>();
			Tagged("Sounds", "Sounds").AddComponent<HurdlesSoundManager>();
			Tagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();
			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			Tagged("GuiSprite", "GuiSprite").AddComponent<HurdlesGuiSpriteUIComponenet>();

			GameObject camera = Tagged("Main Camera", "MainCamera");
			camera.transform.position = new Vector3(4f, 1.5f, -2f);
			camera.AddComponent<Camera>();
			camera.AddComponent<HurdlesCameraManager>();
			new GameObject("StartingCameraPosition").transform.position = camera.transform.position;

			// The run up to the line and the run through it.
			Tagged("Footpath", "Footpath").AddComponent<HurdlesFootpathManager>();
			Curve<HurdlesPositionableBezierCurveManager>("RunUpCurve", null,
				Straight(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 110f)));
			Curve<HurdlesPositionableBezierCurveManager>("CrossLineCurve", null,
				Straight(new Vector3(0f, 0f, 110f), new Vector3(0f, 0f, 125f)));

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
			GameObject flythroughs = Tagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<HurdlesFlythroughManager>();
			HurdlesFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(8f, 6f, 120f), new Vector3(8f, 3f, 0f));
			HurdlesFlythrough(flythroughs, "CountDownFlythrough", new Vector3(6f, 2f, 10f), new Vector3(3f, 1.5f, 1f));
		}

		/// <summary>A flythrough that starts where its camera target stands, on the curve's first
		/// point.</summary>
		private static void HurdlesFlythrough(GameObject flythroughs, string name, Vector3 from, Vector3 to)
		{
			GameObject flythrough = Child(flythroughs, name, from);
			Curve<BezierCurveManager>(name + "Curve", flythrough, Straight(from, to));
			FlythoughController controller = Child(flythrough, "CameraTarget", from).AddComponent<FlythoughController>();
			controller.secondsForFullLoop = 10f;
		}
	}
}
