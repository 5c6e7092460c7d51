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
			Engine.CreatingAssets = false;
			// The right hand at shoulder height, a little in front of the body.
			foreach (GameObject athlete in Athletes("Bip01 Footsteps01", "Bip01 R Hand01"))
				athlete.transform.Find("Bip01 R Hand01").localPosition = new Vector3(0.3f, 1.5f, 0.3f);

			// The Player first: its handlers then run before the managers' on each player state
			// change, so a throw is judged before it is scored.
			GameObject player = Tagged("Player", "Player");
			player.AddComponent<DiscusPlayerManager>();

			GameObject managers = Tagged("Managers", "Managers");
			managers.AddComponent<DiscusGameManager>();
			managers.AddComponent<DiscusScoreManager>();
			managers.AddComponent<DiscusInputManager>();
			managers.AddComponent<DiscusNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();
			DiscusGuiManager gui = managers.AddComponent<DiscusGuiManager>();
			gui.myGuiSkin = Skin("", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "LargeFontStyle", "PauseBackgroundStyle", "ScrollButtonStyle", "MedFontRightAl");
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

			GameObject guiSprite = Tagged("GuiSprite", "GuiSprite");
			guiSprite.AddComponent<GUISpriteUI>();
			guiSprite.AddComponent<DiscusGuiSpriteUIComponenet>();

			Tagged("Sounds", "Sounds").AddComponent<DiscusSoundManager>();
			Tagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();

			GameObject camera = Tagged("Main Camera", "MainCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<DiscusCameraManager>();
			camera.transform.position = new Vector3(8f, 3f, -8f);

			// The throwing circle (radius 1.25 m) and the sector towards +z. The throw's direction
			// runs from StartOfThrow to EndOfThrow; distances are measured from the front edge of
			// the circle.
			Marker("CentreOfMat", DiscusCircleCentre);
			Marker("StartOfThrow", DiscusCircleCentre);
			Marker("EndOfThrow", DiscusCircleCentre + new Vector3(0f, 0f, 80f));
			Marker("StartOfDiscusFieldPosition", DiscusCircleCentre + new Vector3(0f, 0f, 1.25f));
			Marker("CameraCentrePosition", DiscusCircleCentre + new Vector3(0f, 0f, 5f));
			Marker("FinishedThrowCameraPosition", DiscusCircleCentre + new Vector3(3f, 2f, -4f));

			GameObject flythroughs = Tagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<DiscusFlythroughManager>();
			DiscusFlythrough(flythroughs, "SceneStartFlythrough",
				new Vector3(-20f, 15f, 70f), new Vector3(20f, 8f, 30f), new Vector3(6f, 3f, -6f));
			DiscusFlythrough(flythroughs, "CountDownFlythrough",
				DiscusCircleCentre + new Vector3(6f, 2f, 6f), DiscusCircleCentre + new Vector3(4f, 2f, -4f));
		}

		/// <summary>A flythrough: under one parent, the camera target (FlythoughController) and a
		/// curve through the given points, each waypoint with its two control points along the line
		/// between its neighbours, a quarter of that line away.</summary>
		private static void DiscusFlythrough(GameObject flythroughs, string name, params Vector3[] points)
		{
			Vector3[] triples = new Vector3[points.Length * 3];
			for (int i = 0; i < points.Length; i++)
			{
				Vector3 along = (points[Mathf.Min(i + 1, points.Length - 1)] - points[Mathf.Max(i - 1, 0)]) * 0.25f;
				triples[3 * i] = points[i] - along;
				triples[3 * i + 1] = points[i];
				triples[3 * i + 2] = points[i] + along;
			}
			Flythrough(flythroughs, name, name + "Curve", name + "Target", triples);
		}
	}
}
