// The host's part: the scene builder for "Pole Vault Scene". It creates, in their plainest working
// form, the tagged objects that PolevaultEvent.SingletonManager and CommonSingletonManager look up,
// the named markers and curves the scripts find (the run-up laid along the z axis towards the bar,
// the jump and fall curves over it, two flythroughs), the bar equipment the equipment manager
// moves (the bar resting on two pegs on "ToMove", its trigger and the over-bar and under-bar
// triggers), the athlete and pole prefabs the player manager loads and the inspector fields the
// scripts read. Art stays blank. The engine stand-in's contacts decide the vault: the pelvis bone
// passing through the over-bar trigger clears the bar, one that goes under it or knocks it fails.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// The custom styles that the pole vault GUI and the common GUI base name.
		private static readonly string[] PolevaultStyles =
		{
			"LargeFontStyle", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "PauseBackgroundStyle",
			"ScrollButtonStyle", "MedFontRightAl"
		};

		[Scene("Pole Vault Scene")]
		private static void Polevault()
		{
			// Athletes: an Animation (clips are added by the factory), the footsteps bone that the
			// player manager puts the PlayerModel on, and the pelvis bone, 0.3 m across at body
			// height, with a kinematic rigidbody and the BoneColliderUnit that reports the bar
			// triggers it enters (the factory keeps colliders for the pole vault).
			foreach (GameObject athlete in Athletes("Bip01 Footsteps01", "Bip01 Pelvis"))
			{
				Transform pelvis = athlete.transform.Find("Bip01 Pelvis");
				pelvis.localPosition = new Vector3(0, 1, 0);
				CapsuleCollider bone = pelvis.gameObject.AddComponent<CapsuleCollider>();
				bone.radius = 0.15f;
				bone.height = 0.3f;
				pelvis.gameObject.AddComponent<Rigidbody>().isKinematic = true;
				pelvis.gameObject.AddComponent<BoneColliderUnit>();
			}
			Engine.CreatingAssets = true;
			// The pole the athlete carries: an Animation for its clips and a mesh child, whose pose
			// the physics pole takes; and the physics pole it is swapped for.
			GameObject pole = new GameObject("pole_vault_pole");
			pole.AddComponent<Animation>();
			GameObject poleMesh = new GameObject("pole_mesh");
			poleMesh.transform.parent = pole.transform;
			poleMesh.transform.localPosition = new Vector3(0, 1, 1);
			poleMesh.AddComponent<SkinnedMeshRenderer>();
			Resources.Register("Events/Polevault/pole_vault_pole", pole);
			GameObject rigidbodyPole = new GameObject("RigidbodyPole");
			rigidbodyPole.AddComponent<Rigidbody>();
			rigidbodyPole.AddComponent<CapsuleCollider>();
			Resources.Register("Events/Polevault/RigidbodyPole", rigidbodyPole);
			Engine.CreatingAssets = false;

			// The run-up along +z to the take-off, 10 m before the bar at z = 0: run, lower the pole,
			// run with it down, slowing at the end. The jump and fall curves are moved onto the
			// athlete: the jump from the take-off point up to 9.2 m, its end raised by the jump
			// height (0.75 to 2.5 m from the run-up); the fall from there, its end lowered by as
			// much, so it lands where it would have. In the fall the athlete is drawn 6 m lower and
			// 5.3 m on, so the pelvis crosses the bar about 4.4 m plus the jump height up (5.3 m
			// to 6.8 m) and lands on the mat.
			Curve<PolevaultPositionableBezierCurveManager>("StartRunCurve", null,
				new Vector3(0, 0, -42), new Vector3(0, 0, -40), new Vector3(0, 0, -35),
				new Vector3(0, 0, -28), new Vector3(0, 0, -24), new Vector3(0, 0, -22));
			Curve<PolevaultPositionableBezierCurveManager>("LowerPoleCurve", null,
				new Vector3(0, 0, -26), new Vector3(0, 0, -24), new Vector3(0, 0, -22),
				new Vector3(0, 0, -18), new Vector3(0, 0, -16), new Vector3(0, 0, -14));
			Curve<PolevaultPositionableBezierCurveManager>("RunPoleCurve", null,
				new Vector3(0, 0, -18), new Vector3(0, 0, -16), new Vector3(0, 0, -13),
				new Vector3(0, 0, -10), new Vector3(0, 0, -10), new Vector3(0, 0, -10));
			Curve<PolevaultPositionableBezierCurveManager>("JumpCurve", null,
				new Vector3(0, 0, -11), new Vector3(0, 0, -11), new Vector3(0, 4, -11),
				new Vector3(0, 9.2f, -10), new Vector3(0, 9.2f, -10), new Vector3(0, 9.2f, -10));
			Curve<PolevaultPositionableBezierCurveManager>("FallCurve", null,
				new Vector3(0, 9.2f, -10), new Vector3(0, 9.2f, -10), new Vector3(0, 9.8f, -1),
				new Vector3(0, 11.1f, -2.5f), new Vector3(0, 6.1f, -1.5f), new Vector3(0, 6.1f, -1.5f));
			new GameObject("StartOfSandPit").transform.position = new Vector3(0, 0, -4);
			new GameObject("StartingCameraPosition").transform.position = new Vector3(-8, 3, -44);
			GameObject selectionCamera = new GameObject("SelectionCameraPosition");
			selectionCamera.transform.position = new Vector3(-6, 5.5f, 0);
			selectionCamera.transform.LookAt(new Vector3(0, 5.5f, 0));
			new GameObject("MatLookingCameraPosition").transform.position = new Vector3(-8, 4, 3);

			// The bar equipment. The equipment manager moves "ToMove" up and down by the bar
			// height, so the bar (at the start height of 5.5 m), the pegs it rests on and the
			// triggers over and under it move with it. The bar's rigidbody is woken in game. Its
			// own trigger moves with it; the over-bar trigger starts 0.4 m above the bar, so a
			// pelvis that passes through it has cleared the bar; the under-bar one ends 0.1 m below
			// it.
			GameObject equipment = new GameObject("Equipment") { tag = "Equipment" };
			equipment.AddComponent<PolevaultEquipmentManager>();
			GameObject toMove = new GameObject("ToMove");
			toMove.transform.parent = equipment.transform;
			GameObject bar = new GameObject("Bar");
			bar.transform.parent = toMove.transform;
			bar.transform.position = new Vector3(0, PolevaultEvent.PolevaultConstants.InitialBarHeight, 0);
			bar.AddComponent<BoxCollider>().size = new Vector3(5, 0.05f, 0.05f);
			Rigidbody barBody = bar.AddComponent<Rigidbody>();
			barBody.isKinematic = true;
			bar.AddComponent<PolevaultBar>();
			foreach (float x in new[] { -2.45f, 2.45f })
				Box(toMove, "Peg", new Vector3(x, 5.425f, 0), new Vector3(0.1f, 0.1f, 0.1f), false);
			Box(bar, "BarCollider", new Vector3(0, 5.5f, 0), new Vector3(5, 0.1f, 0.1f), true);
			Box(toMove, "overBarCollider", new Vector3(0, 7.4f, 0), new Vector3(5, 3, 0.2f), true);
			Box(toMove, "underBarCollider", new Vector3(0, 3.9f, 0), new Vector3(5, 3, 0.2f), true);
			Box(equipment, "MatCollider", new Vector3(0, 0.5f, 3), new Vector3(6, 1, 5), false);

			// Flythroughs: the manager finds each controller by its parent's name, and the
			// controller follows the curve beside it.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<PolevaultFlythroughManager>();
			Flythrough(flythroughs, "SceneStartFlythrough", "SceneStartFlythroughCurve", "FlythroughController",
				Halfway(new Vector3(-30, 20, -50), new Vector3(-20, 12, -10), new Vector3(-10, 8, 10)));
			Flythrough(flythroughs, "CountDownFlythrough", "CountDownFlythroughCurve", "FlythroughController",
				Halfway(new Vector3(-6, 3, -36), new Vector3(-4, 2, -38), new Vector3(-2, 1.5f, -40)));

			GameObject player = new GameObject("Player") { tag = "Player" };
			player.transform.position = new Vector3(0, 0, -40);
			player.AddComponent<PolevaultPlayerManager>();

			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<PolevaultCameraManager>();
			camera.transform.position = new Vector3(-8, 3, -44);

			GameObject sounds = new GameObject("Sounds") { tag = "Sounds" };
			BlankFields(sounds.AddComponent<PolevaultSoundManager>());

			new GameObject("Footpath") { tag = "Footpath" }.AddComponent<PolevaultFootpathManager>();
			Networking();
			new GameObject("GameCenter").AddComponent<MyGameCenterManager>();
			new GameObject("CharacterFactory").AddComponent<CharacterFactory>();

			// The instruction pictures and texts that the GUI manager shows and hides.
			new GameObject("Pictures").AddComponent<GUITexture>();
			new GameObject("Tutorial").AddComponent<GUITexture>();

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<PolevaultGuiSpriteUIComponenet>();

			GameObject managers = new GameObject("Managers") { tag = "Managers" };
			managers.AddComponent<PolevaultGameManager>();
			managers.AddComponent<PolevaultScoreManager>();
			managers.AddComponent<PolevaultInputManager>();
			managers.AddComponent<PolevaultNetworkManager>();
			managers.AddComponent<PolevaultHeightSelectionInput>();
			managers.AddComponent<PolevaultHeightSelectionMananger>();
			PolevaultGuiManager gui = managers.AddComponent<PolevaultGuiManager>();
			gui.myGuiSkin = Skin("PolevaultSkin", PolevaultStyles);
			gui.PicturesTouchToContinue = new Texture2D(0, 0) { name = "PicturesTouchToContinue" };
			gui.PicturesSwipeToStart = new Texture2D(0, 0) { name = "PicturesSwipeToStart" };
			gui.PicturesSwipetoRun = new Texture2D(0, 0) { name = "PicturesSwipetoRun" };
			gui.PicturesChangeBarHeight = new Texture2D(0, 0) { name = "PicturesChangeBarHeight" };
			gui.PicturesSwipetoJump = new Texture2D(0, 0) { name = "PicturesSwipetoJump" };
			gui.TutorialSwipetoStart = new Texture2D(0, 0) { name = "TutorialSwipetoStart" };
			gui.TutorialSwipeToRun = new Texture2D(0, 0) { name = "TutorialSwipeToRun" };
			gui.TutorialSwipeToJump = new Texture2D(0, 0) { name = "TutorialSwipeToJump" };
			gui.TutorialChangeBarHeight = new Texture2D(0, 0) { name = "TutorialChangeBarHeight" };
		}
	}
}
