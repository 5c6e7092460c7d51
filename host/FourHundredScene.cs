// The host's part: the builder of "Four Hundred Scene" (400 metres). It creates, in code, the
// tagged objects that FourHundredEvent.SingletonManager and CommonSingletonManager look up, the
// named markers and curves the event's scripts find (a lap of track round the arena centre, the
// finish straight, two flythroughs), the character prefabs with the foot bone the player manager
// steers by, the GUI skin's styles and the inspector fields. Art stays blank.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The lap: a circle of 400 m round the arena centre, run from its southern point.
		private const float FourHundredLapRadius = 400f / (2f * Mathf.PI);

		[Scene("Four Hundred Scene")]
		private static void FourHundred()
		{
			// The character prefabs CharacterFactory loads, with the foot bone whose up vector the
			// player manager steers by.
			foreach (GameObject character in Athletes("Bip01 Footsteps01"))
				character.transform.Find("Bip01 Footsteps01").localRotation = Quaternion.Euler(90f, 0f, 0f);

			new GameObject("CentreOfArenaObject");
			GameObject startingCamera = new GameObject("StartingCameraPosition");
			startingCamera.transform.position = new Vector3(0f, 5f, -FourHundredLapRadius - 15f);

			GameObject pictures = new GameObject("Pictures");
			pictures.AddComponent<GUITexture>().enabled = false;
			GameObject tutorial = new GameObject("Tutorial");
			tutorial.AddComponent<GUITexture>().enabled = false;

			// The curves the footpath manager finds: the lap (Running) and the finish (CrossLine).
			Vector3[] lap = new Vector3[5];
			for (int i = 0; i < lap.Length; i++)
			{
				float a = -Mathf.PI / 2f + i * Mathf.PI / 2f;
				lap[i] = new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)) * FourHundredLapRadius;
			}
			lap[4] = lap[0];
			Curve<FourHundredPositionableBezierCurveManager>("RunUpCurve", null, FourHundredTangents(lap));
			Curve<FourHundredPositionableBezierCurveManager>("CrossLineCurve", null,
				FourHundredTangents(lap[4], lap[4] + new Vector3(5f, 0f, 0f), lap[4] + new Vector3(10f, 0f, 0f)));

			// The flythroughs: each a controller and a curve under one named parent.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<FourHundredFlythroughManager>();
			FourHundredFlythrough(flythroughs, "SceneStartFlythrough", 20f,
				new Vector3(-80f, 30f, -80f), new Vector3(80f, 30f, -80f), new Vector3(80f, 30f, 80f));
			FourHundredFlythrough(flythroughs, "CountDownFlythrough", 5f,
				lap[0] + new Vector3(-10f, 2f, -5f), lap[0] + new Vector3(-4f, 1.5f, 0f), lap[0] + new Vector3(-2f, 1.2f, 2f));

			// The player first: its own state handler, which stamps the finish time at CrossLine,
			// must run before the game manager's, which scores that time.
			GameObject player = new GameObject("Player") { tag = "Player" };
			player.transform.position = lap[0];
			player.AddComponent<FourHundredPlayerManager>();

			GameObject managers = new GameObject("Managers") { tag = "Managers" };
			managers.AddComponent<FourHundredGameManager>();
			managers.AddComponent<FourHundredScoreManager>();
			managers.AddComponent<FourHundredInputManager>();
			FourHundredGuiManager gui = managers.AddComponent<FourHundredGuiManager>();
			gui.myGuiSkin = Skin("FourHundredSkin", "LargeFontStyle", "LargeFontStyleLeftAll", "MedFontStyle", "MedFontRightAl",
				"MedLargeFontStyle", "MedLargeFontStyleLeft", "PauseBackgroundStyle", "ScrollButtonStyle");
			gui.PicturesTouchToContinue = new Texture2D(0, 0) { name = "pictures_touch_to_continue" };
			gui.PicturesSwipeToStart = new Texture2D(0, 0) { name = "pictures_swipe_to_start" };
			gui.PicturesSwipetoRun = new Texture2D(0, 0) { name = "pictures_swipe_to_run" };
			gui.TutorialSwipetoStart = new Texture2D(0, 0) { name = "tutorial_swipe_to_start" };
			gui.TutorialSwipeToRun = new Texture2D(0, 0) { name = "tutorial_swipe_to_run" };
			managers.AddComponent<FourHundredNetworkManager>();
			managers.AddComponent<MyGameCenterManager>();
			managers.AddComponent<CharacterFactory>();

			GameObject dummy = new GameObject("Dummy") { tag = "Dummy" };
			dummy.transform.position = lap[0];
			dummy.AddComponent<FourHundredDummyPlayerManager>();

			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.position = startingCamera.transform.position;
			camera.AddComponent<Camera>();
			camera.AddComponent<FourHundredCameraManager>();

			GameObject sounds = new GameObject("Sounds") { tag = "Sounds" };
			FourHundredSoundManager sound = sounds.AddComponent<FourHundredSoundManager>();
			sound.okClickAudioClip = new AudioClip { name = "ok_click" };
			sound.epicBackgroundAudioClip = new AudioClip { name = "epic_background" };
			sound.normalBackgroundAudioClip = new AudioClip { name = "normal_background" };
			sound.cheerAudioClip = new AudioClip { name = "cheer" };
			sound.maleStartRunGrunt = new AudioClip { name = "male_start_run_grunt" };
			sound.maleSuccessGrunt = new AudioClip { name = "male_success_grunt" };
			sound.femaleStartRunGrunt = new AudioClip { name = "female_start_run_grunt" };
			sound.femaleSuccessGrunt = new AudioClip { name = "female_success_grunt" };

			new GameObject("Footpath") { tag = "Footpath" }.AddComponent<FourHundredFootpathManager>();

			// Looked up by the dummy and the network manager in two-device play.
			new GameObject("Networking") { tag = "Networking" }.AddComponent<NetworkInterpolationBase>();

			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			new GameObject("GuiSprite") { tag = "GuiSprite" }.AddComponent<FourHundredGuiSpriteUIComponenet>();
		}

		/// <summary>The triples of a curve through the points, each waypoint with its Left and Right
		/// control points along the line between its neighbours.</summary>
		private static Vector3[] FourHundredTangents(params Vector3[] points)
		{
			Vector3[] triples = new Vector3[points.Length * 3];
			int last = points.Length - 1;
			bool closed = points[0] == points[last];
			for (int i = 0; i < points.Length; i++)
			{
				// A closed curve (first point = last) takes its end tangents across the join.
				Vector3 next = i < last ? points[i + 1] : closed ? points[1] : points[last];
				Vector3 previous = i > 0 ? points[i - 1] : closed ? points[last - 1] : points[0];
				Vector3 tangent = (next - previous) / (i == 0 && !closed || i == last && !closed ? 3f : 6f);
				triples[3 * i] = points[i] - tangent;
				triples[3 * i + 1] = points[i];
				triples[3 * i + 2] = points[i] + tangent;
			}
			return triples;
		}

		private static void FourHundredFlythrough(GameObject flythroughs, string name, float seconds, params Vector3[] points)
		{
			FlythoughController controller = Flythrough(flythroughs, name, name + "Curve", name + "Camera", FourHundredTangents(points));
			controller.secondsForFullLoop = seconds;
			controller.timelimit = seconds;
			controller.looping = false;
		}
	}
}
