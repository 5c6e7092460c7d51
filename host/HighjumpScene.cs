// The host's part: the builder of "Highjump Scene", the objects that the scene file gives the high
// jump's scripts, in their plainest working form. The run-up goes along +x to the bar at x = 0;
// the mat lies beyond it. Art stays blank: the athlete is a placeholder with one bone, the pelvis,
// a metre above its feet, and the clips are blank. The jump carries the pelvis 0.4 m up plus the
// height the run-up earns (up to 0.8 m with the bonus for a jump at its very end), so it clears
// from about 1.2 m to 1.9 m.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The custom styles that the high jump's GUI calls name.
		private static readonly string[] HighjumpStyles =
		{
			"LargeFontStyle", "MedFontRightAl", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft",
			"PauseBackgroundStyle", "ScrollButtonStyle"
		};

		[Scene("Highjump Scene")]
		private static void Highjump()
		{
			// Managers: the game, score, input, height selection and network managers look each
			// other up on this object.
			GameObject managers = new GameObject("Managers") { tag = "Managers" };
			managers.AddComponent<HighjumpGameManager>();
			managers.AddComponent<HighjumpScoreManager>();
			managers.AddComponent<HighjumpInputManager>();
			managers.AddComponent<HighjumpHeightSelectionInput>();
			managers.AddComponent<HighjumpHeightSelectionMananger>();
			managers.AddComponent<HighjumpNetworkManager>();
			managers.AddComponent<CharacterFactory>();

			// The athletes' pelvis: the bone whose contacts with the bar and the mat's triggers decide
			// the jump (the factory keeps colliders for the high jump).
			foreach (GameObject athlete in Athletes("Bip01 Pelvis"))
			{
				GameObject pelvis = athlete.transform.Find("Bip01 Pelvis").gameObject;
				pelvis.transform.localPosition = new Vector3(0f, 1f, 0f);
				pelvis.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
				pelvis.AddComponent<Rigidbody>().isKinematic = true;
				pelvis.AddComponent<BoneColliderUnit>();
			}

			// The athlete is made under this object at each Selection; it starts at the run-up.
			GameObject player = new GameObject("Player") { tag = "Player" };
			player.transform.position = new Vector3(-12f, 0f, 0f);
			player.AddComponent<HighjumpPlayerManager>();

			new GameObject("CentreOfMat").transform.position = new Vector3(2f, 0f, 0f);
			GameObject selectionCamera = new GameObject("SelectionCameraPosition");
			selectionCamera.transform.position = new Vector3(-3f, 1.5f, -6f);

			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<HighjumpCameraManager>();

			// Footpath: one curve a player state; the positionable ones are moved to the take-off
			// point and turned toward the mat, so they are laid out from their origin along -z. A
			// take-off anywhere in the jump window (the last 15% of the run-up) puts the bar under
			// the long hang in the air.
			GameObject footpath = new GameObject("Footpath") { tag = "Footpath" };
			footpath.AddComponent<HighjumpFootpathManager>();
			Curve<BezierCurveManager>("RunningBezierCurve", footpath, Ends(new Vector3(-12f, 0f, 0f), new Vector3(-1.7f, 0f, 0f)));
			Curve<BezierCurveManager>("HitPostBezierCurve", footpath, Ends(new Vector3(-1.7f, 0f, 0f), new Vector3(-1f, 0f, 0f)));
			Curve<HighjumpPositionableBezierCurveManager>("JumpEarlyBezierCurve", footpath, Ends(Vector3.zero, new Vector3(0f, 0f, -2f)));
			Curve<HighjumpPositionableBezierCurveManager>("ReadyToJumpCurve", footpath, Ends(Vector3.zero, new Vector3(0f, 0f, -0.5f)));
			Curve<HighjumpPositionableBezierCurveManager>("JumpUpCurve", footpath, Ends(Vector3.zero, new Vector3(0f, 0.3f, -1f)));
			Curve<HighjumpPositionableBezierCurveManager>("HangInAirCurve", footpath, Ends(Vector3.zero, new Vector3(0f, 0.1f, -2f)));
			Curve<HighjumpPositionableBezierCurveManager>("FallCurve", footpath, Ends(Vector3.zero, new Vector3(0f, -0.2f, -1f)));
			Curve<HighjumpPositionableBezierCurveManager>("LandCurve", footpath, Ends(Vector3.zero, new Vector3(0f, -0.2f, -0.3f)));
			Curve<HighjumpPositionableBezierCurveManager>("LandSuccessCurve", footpath, Ends(Vector3.zero, new Vector3(0f, 0f, -0.2f)));

			// Equipment: "ToMove" carries the bar and its pegs up and down at selection; the bar
			// is a rigidbody resting on the pegs, and a pelvis that meets it knocks it off into the
			// trigger on the ground or the mat's. The mat's colliders are named as the scripts
			// (BoneColliderUnit, HighjumpEquipmentManager) match them: its trigger reaches up to
			// where the pelvis comes down at the end of the fall, and the front of the mat, under
			// the bar and moved with it, is the part an athlete who goes under the bar runs into.
			GameObject equipment = new GameObject("Equipment") { tag = "Equipment" };
			equipment.AddComponent<HighjumpEquipmentManager>();
			GameObject toMove = Child(equipment, "ToMove", new Vector3(0f, HighjumpEvent.HighjumpConstants.InitialBarHeight, 0f));
			toMove.AddComponent<HighjumpEquipment>();
			GameObject bar = Child(toMove, "Bar", toMove.transform.position);
			bar.AddComponent<Rigidbody>().isKinematic = true;
			bar.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 4.2f);
			bar.AddComponent<HighjumpBar>();
			Box(toMove, "Peg", new Vector3(0f, 1.325f, -2f), new Vector3(0.1f, 0.1f, 0.3f), false);
			Box(toMove, "Peg", new Vector3(0f, 1.325f, 2f), new Vector3(0.1f, 0.1f, 0.3f), false);
			Box(equipment, "BarCollider", new Vector3(2f, 0.15f, 0f), new Vector3(6f, 0.3f, 6f), true);
			GameObject mat = Child(equipment, "Mat", new Vector3(2.4f, 0.25f, 0f));
			Box(mat, "MatCollider", mat.transform.position, new Vector3(4.2f, 0.5f, 5f), false);
			Box(mat, "MatTriggerCollider", new Vector3(2.4f, 0.8f, 0f), new Vector3(4.2f, 0.6f, 5f), true);
			Box(toMove, "underMattCollider", new Vector3(0.25f, 0.75f, 0f), new Vector3(0.3f, 1.2f, 3.8f), true);

			GameObject sounds = new GameObject("Sounds") { tag = "Sounds" };
			HighjumpSoundManager sound = sounds.AddComponent<HighjumpSoundManager>();
			sound.okClickAudioClip = new AudioClip { name = "okClick" };
			sound.normalBackgroundAudioClip = new AudioClip { name = "background" };
			sound.epicBackgroundAudioClip = new AudioClip { name = "epicBackground" };
			sound.footstep1 = new AudioClip { name = "footstep1" };
			sound.footstep2 = new AudioClip { name = "footstep2" };
			sound.playerHitPillar = new AudioClip { name = "playerHitPillar" };
			sound.playerHitBar = new AudioClip { name = "playerHitBar" };
			sound.jumpingAudioClip = new AudioClip { name = "jumping" };
			sound.landingAudioClip = new AudioClip { name = "landing" };
			sound.cheerAudioClip = new AudioClip { name = "cheer" };
			sound.ooohAudioClip = new AudioClip { name = "oooh" };
			sound.jeerAudioClip = new AudioClip { name = "jeer" };
			sound.maleGruntSuccessfulJumpAudioClip = new AudioClip { name = "maleGruntSuccessfulJump" };
			sound.maleGruntJumpAudioClip = new AudioClip { name = "maleGruntJump" };
			sound.maleGruntEarlyJumpAudioClip = new AudioClip { name = "maleGruntEarlyJump" };
			sound.femaleGruntSuccessfulJumpAudioClip = new AudioClip { name = "femaleGruntSuccessfulJump" };
			sound.femaleGruntJumpAudioClip = new AudioClip { name = "femaleGruntJump" };
			sound.femaleGruntEarlyJumpAudioClip = new AudioClip { name = "femaleGruntEarlyJump" };

			// Flythroughs: a camera target (FlythoughController) beside a curve under each parent.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<HighjumpFlythroughManager>();
			HighjumpFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(-20f, 6f, -15f), new Vector3(10f, 4f, -10f));
			HighjumpFlythrough(flythroughs, "CountDownFlythrough", new Vector3(-14f, 2f, -4f), new Vector3(-10f, 2f, -3f));

			// The GUI draws the instruction pictures and texts on these two.
			new GameObject("Pictures").AddComponent<GUITexture>();
			new GameObject("Tutorial").AddComponent<GUITexture>();

			GUISkin skin = Skin("HighjumpSkin", HighjumpStyles);
			GameObject gui = new GameObject("Gui") { tag = "Gui" };
			HighjumpGuiManager guiManager = gui.AddComponent<HighjumpGuiManager>();
			guiManager.myGuiSkin = skin;
			guiManager.InstructionTouchToContinue = new Texture2D(0, 0) { name = "InstructionTouchToContinue" };
			guiManager.InstructionSlide = new Texture2D(0, 0) { name = "InstructionSlide" };
			guiManager.InstructionSwipeAcross = new Texture2D(0, 0) { name = "InstructionSwipeAcross" };
			guiManager.InstructionSwipeDown = new Texture2D(0, 0) { name = "InstructionSwipeDown" };
			guiManager.InstructionSwipeUpToJump = new Texture2D(0, 0) { name = "InstructionSwipeUpToJump" };
			guiManager.TutorialSlideBar = new Texture2D(0, 0) { name = "TutorialSlideBar" };
			guiManager.TutorialSwipeStart = new Texture2D(0, 0) { name = "TutorialSwipeStart" };
			guiManager.TutorialDownToRun = new Texture2D(0, 0) { name = "TutorialDownToRun" };
			guiManager.TutorialUpwardsToJump = new Texture2D(0, 0) { name = "TutorialUpwardsToJump" };

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<HighjumpGuiSpriteUIComponenet>();

			Networking();
			new GameObject("GameCenter").AddComponent<MyGameCenterManager>();
		}

		private static void HighjumpFlythrough(GameObject flythroughs, string name, Vector3 start, Vector3 end)
		{
			Flythrough(flythroughs, name, "Curve", "CameraTarget", Ends(start, end)).transform.position = start;
		}
	}
}
