// The host's part: the scene builder for "Fifteen Hundred Scene", the 1500m. It creates, in their
// plainest working form, the tagged objects that FifteenHundredEvent.SingletonManager and
// CommonSingletonManager look up, the named markers and curves the scripts find (one lap laid as an
// oval, the stretch past the line, two flythroughs), the athlete prefabs the character factory
// loads and the inspector fields the scripts read. Art stays blank.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The custom styles that the 1500m GUI and the common GUI base name.
		private static readonly string[] FifteenHundredStyles =
		{
			"LargeFontStyle", "LargeFontStyleLeftAll", "MedFontRightAl", "MedFontStyle", "MedLargeFontStyle",
			"MedLargeFontStyleLeft", "PauseBackgroundStyle", "ScrollButtonStyle"
		};

		[Scene("Fifteen Hundred Scene")]
		private static void FifteenHundred()
		{
			// Athletes: an Animation (clips are added by the factory) and the footsteps bone that
			// the player manager puts the PlayerModel on.
			Athletes("Bip01 Footsteps01");

			// One lap round an oval, starting and ending on the line at the origin, and the stretch
			// past the line.
			Curve<FifteenHundredPositionableBezierCurveManager>("RunUpCurve", null,
				new Vector3(-30, 0, 0), new Vector3(0, 0, 0), new Vector3(30, 0, 0),
				new Vector3(80, 0, 16), new Vector3(80, 0, 36.5f), new Vector3(80, 0, 57),
				new Vector3(30, 0, 73), new Vector3(0, 0, 73), new Vector3(-30, 0, 73),
				new Vector3(-80, 0, 57), new Vector3(-80, 0, 36.5f), new Vector3(-80, 0, 16),
				new Vector3(-30, 0, 0), new Vector3(0, 0, 0), new Vector3(30, 0, 0));
			Curve<FifteenHundredPositionableBezierCurveManager>("CrossLineCurve", null,
				new Vector3(-5, 0, 0), new Vector3(0, 0, 0), new Vector3(5, 0, 0),
				new Vector3(15, 0, 0), new Vector3(20, 0, 0), new Vector3(25, 0, 0));
			new GameObject("CentreOfArenaObject").transform.position = new Vector3(0, 0, 36.5f);
			new GameObject("StartingCameraPosition").transform.position = new Vector3(5, 2, -10);

			// Flythroughs: the manager finds each controller by its parent's name, and the
			// controller follows the curve beside it.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<FifteenHundredFlythroughManager>();
			Flythrough(flythroughs, "SceneStartFlythrough", "SceneStartFlythroughCurve", "FlythroughController",
				Halfway(new Vector3(-60, 30, -40), new Vector3(0, 25, -60), new Vector3(60, 20, -40)));
			Flythrough(flythroughs, "CountDownFlythrough", "CountDownFlythroughCurve", "FlythroughController",
				Halfway(new Vector3(10, 3, -8), new Vector3(5, 2, -6), new Vector3(2, 1.5f, -4)));

			GameObject player = new GameObject("Player") { tag = "Player" };
			player.AddComponent<FifteenHundredPlayerManager>();

			GameObject dummy = new GameObject("Dummy") { tag = "Dummy" };
			dummy.AddComponent<FifteenHundredDummyPlayerManager>();

			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<FifteenHundredCameraManager>();
			camera.transform.position = new Vector3(5, 2, -10);

			GameObject sounds = new GameObject("Sounds") { tag = "Sounds" };
			FifteenHundredSoundManager soundManager = sounds.AddComponent<FifteenHundredSoundManager>();
			soundManager.okClickAudioClip = new AudioClip { name = "okClick" };
			soundManager.epicBackgroundAudioClip = new AudioClip { name = "epicBackground" };
			soundManager.normalBackgroundAudioClip = new AudioClip { name = "normalBackground" };
			soundManager.footstep1 = new AudioClip { name = "footstep1" };
			soundManager.footstep2 = new AudioClip { name = "footstep2" };
			soundManager.cheerAudioClip = new AudioClip { name = "cheer" };
			soundManager.ooohAudioClip = new AudioClip { name = "oooh" };
			soundManager.jeerAudioClip = new AudioClip { name = "jeer" };
			soundManager.maleStartRunGrunt = new AudioClip { name = "maleStartRunGrunt" };
			soundManager.maleSuccessGrunt = new AudioClip { name = "maleSuccessGrunt" };
			soundManager.femaleStartRunGrunt = new AudioClip { name = "femaleStartRunGrunt" };
			soundManager.femaleSuccessGrunt = new AudioClip { name = "femaleSuccessGrunt" };

			new GameObject("Footpath") { tag = "Footpath" }.AddComponent<FifteenHundredFootpathManager>();
			new GameObject("Networking") { tag = "Networking" }.AddComponent<NetworkInterpolationBase>();
			new GameObject("GameCenter").AddComponent<MyGameCenterManager>();
			new GameObject("CharacterFactory").AddComponent<CharacterFactory>();

			// The instruction pictures and texts that the GUI manager shows and hides.
			new GameObject("Pictures").AddComponent<GUITexture>();
			new GameObject("Tutorial").AddComponent<GUITexture>();

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<FifteenHundredGuiSpriteUIComponenet>();

			GameObject managers = new GameObject("Managers") { tag = "Managers" };
			managers.AddComponent<FifteenHundredGameManager>();
			managers.AddComponent<FifteenHundredScoreManager>();
			managers.AddComponent<FifteenHundredInputManager>();
			managers.AddComponent<FifteenHundredNetworkManager>();
			FifteenHundredGuiManager gui = managers.AddComponent<FifteenHundredGuiManager>();
			gui.myGuiSkin = Skin("FifteenHundredSkin", FifteenHundredStyles);
			gui.PicturesTouchToContinue = new Texture2D(0, 0) { name = "PicturesTouchToContinue" };
			gui.PicturesSwipeToStart = new Texture2D(0, 0) { name = "PicturesSwipeToStart" };
			gui.PicturesSwipetoRun = new Texture2D(0, 0) { name = "PicturesSwipetoRun" };
			gui.TutorialSwipetoStart = new Texture2D(0, 0) { name = "TutorialSwipetoStart" };
			gui.TutorialSwipeToRun = new Texture2D(0, 0) { name = "TutorialSwipeToRun" };
		}
	}
}
