// The host's part: the scene builder of "One Hundred Scene" (100 metres), in the plainest working
// form: the tagged objects the event's managers look up, the start marker, the run and flythrough
// curves laid along the straight (+z), the athlete prefabs, the GUI skin and the inspector fields.
// Art stays blank.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The custom styles that the 100m GUI and GuiManagerBase name.
		private static readonly string[] HundredMetresStyles =
		{
			"LargeFontStyle", "LargeFontStyleLeftAll", "MedFontRightAl", "MedFontStyle", "MedLargeFontStyle",
			"MedLargeFontStyleLeft", "PauseBackgroundStyle", "ScrollButtonStyle"
		};

		[Scene("One Hundred Scene")]
		private static void HundredMetres()
		{
			// Athletes: an Animation for the clips and the footsteps bone the player manager puts
			// its PlayerModel on.
			Athletes("Bip01 Footsteps01");

			GUISkin skin = Skin("HundredMetresSkin", HundredMetresStyles);

			// The player first: its own handler of its state changes (the finish time at the line)
			// must run before the game manager's, which scores that time.
			GameObject player = new GameObject("Player") { tag = "Player" };
			player.AddComponent<HundredMetresPlayerManager>();

			GameObject managers = new GameObject("Managers") { tag = "Managers" };
			managers.AddComponent<HundredMetresGameManager>();
			managers.AddComponent<HundredMetresScoreManager>();
			managers.AddComponent<HundredMetresInputManager>();
			managers.AddComponent<HundredMetresNetworkManager>();
			HundredMetresGuiManager gui = managers.AddComponent<HundredMetresGuiManager>();
			gui.myGuiSkin = skin;
			gui.PicturesTouchToContinue = new Texture2D(0, 0) { name = "PicturesTouchToContinue" };
			gui.PicturesSwipeToStart = new Texture2D(0, 0) { name = "PicturesSwipeToStart" };
			gui.PicturesSwipetoRun = new Texture2D(0, 0) { name = "PicturesSwipetoRun" };
			gui.TutorialSwipetoStart = new Texture2D(0, 0) { name = "TutorialSwipetoStart" };
			gui.TutorialSwipeToRun = new Texture2D(0, 0) { name = "TutorialSwipeToRun" };

			// The instruction pictures GuiManagerBase finds by name.
			new GameObject("Pictures").AddComponent<GUITexture>().enabled = false;
			new GameObject("Tutorial").AddComponent<GUITexture>().enabled = false;

			GameObject dummy = new GameObject("Dummy") { tag = "Dummy" };
			dummy.AddComponent<HundredMetresDummyPlayerManager>();

			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.position = new Vector3(4f, 1.5f, -6f);
			camera.AddComponent<Camera>();
			camera.AddComponent<HundredMetresCameraManager>();
			new GameObject("StartingCameraPosition").transform.position = camera.transform.position;

			GameObject sounds = new GameObject("Sounds") { tag = "Sounds" };
			HundredMetresSoundManager sound = sounds.AddComponent<HundredMetresSoundManager>();
			sound.okClickAudioClip = new AudioClip { name = "okClick" };
			sound.epicBackgroundAudioClip = new AudioClip { name = "epicBackground" };
			sound.normalBackgroundAudioClip = new AudioClip { name = "normalBackground" };
			sound.footstep1 = new AudioClip { name = "footstep1" };
			sound.footstep2 = new AudioClip { name = "footstep2" };
			sound.cheerAudioClip = new AudioClip { name = "cheer" };
			sound.maleStartRunGrunt = new AudioClip { name = "maleStartRunGrunt" };
			sound.maleSuccessGrunt = new AudioClip { name = "maleSuccessGrunt" };
			sound.femaleStartRunGrunt = new AudioClip { name = "femaleStartRunGrunt" };
			sound.femaleSuccessGrunt = new AudioClip { name = "femaleSuccessGrunt" };

			// The runner's path: the start to the line at 100 m, then past it.
			GameObject footpath = new GameObject("Footpath") { tag = "Footpath" };
			footpath.AddComponent<HundredMetresFootpathManager>();
			Curve<HundredMetresPositionableBezierCurveManager>("RunUpCurve", footpath,
				HundredMetresThirds(new Vector3(0, 0, 0), new Vector3(0, 0, 50), new Vector3(0, 0, 100)));
			Curve<HundredMetresPositionableBezierCurveManager>("CrossLineCurve", footpath,
				HundredMetresThirds(new Vector3(0, 0, 100), new Vector3(0, 0, 108), new Vector3(0, 0, 115)));

			// The flythroughs: each a curve with its camera target under one named parent.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<HundredMetresFlythroughManager>();
			HundredMetresFlythrough(flythroughs, "SceneStartFlythrough",
				new Vector3(-20, 12, 110), new Vector3(20, 10, 50), new Vector3(6, 3, -8));
			HundredMetresFlythrough(flythroughs, "CountDownFlythrough",
				new Vector3(3, 1.5f, 6), new Vector3(2, 1, 3), new Vector3(1, 1, 2));

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<HundredMetresGuiSpriteUIComponenet>();

			GameObject networking = new GameObject("Networking") { tag = "Networking" };
			networking.AddComponent<NetworkInterpolationBase>();
			networking.AddComponent<NetworkTimeSync>();

			new GameObject("CharacterFactory").AddComponent<CharacterFactory>();
			new GameObject("GameCenter").AddComponent<MyGameCenterManager>();
		}

		/// <summary>A flythrough whose camera target starts at the curve's first point.</summary>
		private static void HundredMetresFlythrough(GameObject flythroughs, string name, params Vector3[] points)
		{
			Flythrough(flythroughs, name, name + "Curve", name + "Target", HundredMetresThirds(points))
				.transform.position = points[0];
		}

		/// <summary>The triples of a curve through the points, each waypoint with its left and right
		/// control points a third of the way towards its neighbours.</summary>
		private static Vector3[] HundredMetresThirds(params Vector3[] points)
		{
			return Through(points, (point, neighbour) => point + (neighbour - point) / 3f);
		}
	}
}
