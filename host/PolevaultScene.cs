// The host's part: the scene builder for "Pole Vault Scene". It creates, in their plainest working
// form, the tagged objects that PolevaultEvent.SingletonManager and CommonSingletonManager look up,
// the named markers and curves the scripts find (the run-up laid along the z axis towards the box,
// the jump and fall curves over the bar, two flythroughs), the bar equipment the equipment manager
// moves (the bar on "ToMove", its trigger and the over-bar and under-bar triggers), the athlete and
// pole prefabs the player manager loads and the inspector fields the scripts read. Art stays blank.
// The engine stand-in simulates no collisions, so the triggers are laid where the scripts expect
// them but never fire on their own.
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
			// player manager puts the PlayerModel on, and a bone with a collider and the
			// BoneColliderUnit that reports the bar triggers it enters (the factory keeps colliders
			// for the pole vault).
			foreach (GameObject athlete in Athletes("Bip01 Footsteps01", "Bip01 Pelvis"))
			{
				Transform pelvis = athlete.transform.Find("Bip01 Pelvis");
				pelvis.localPosition = new Vector3(0, 1, 0);
				pelvis.gameObject.AddComponent<CapsuleCollider>();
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

			// The run-up along +z to the box at the origin: run, lower the pole, run with it down.
			// The jump and fall curves are moved onto the athlete when he takes off; the jump
			// curve's second waypoint is raised by the jump height, the fall curve's lowered.
			Curve<PolevaultPositionableBezierCurveManager>("StartRunCurve", null,
				new Vector3(0, 0, -42), new Vector3(0, 0, -40), new Vector3(0, 0, -35),
				new Vector3(0, 0, -25), new Vector3(0, 0, -20), new Vector3(0, 0, -18));
			Curve<PolevaultPositionableBezierCurveManager>("LowerPoleCurve", null,
				new Vector3(0, 0, -22), new Vector3(0, 0, -20), new Vector3(0, 0, -18),
				new Vector3(0, 0, -14), new Vector3(0, 0, -12), new Vector3(0, 0, -10));
			Curve<PolevaultPositionableBezierCurveManager>("RunPoleCurve", null,
				new Vector3(0, 0, -14), new Vector3(0, 0, -12), new Vector3(0, 0, -9),
				new Vector3(0, 0, -6), new Vector3(0, 0, -4), new Vector3(0, 0, -3));
			Curve<PolevaultPositionableBezierCurveManager>("JumpCurve", null,
				new Vector3(0, 0, -5), new Vector3(0, 0, -4), new Vector3(0, 1.5f, -3.5f),
				new Vector3(0, 4, -1.5f), new Vector3(0, 4, -0.5f), new Vector3(0, 4, 0.5f),
				new Vector3(0, 4, 0.5f), new Vector3(0, 4, 1), new Vector3(0, 4, 1));
			Curve<PolevaultPositionableBezierCurveManager>("FallCurve", null,
				new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 1, 0.5f),
				new Vector3(0, 2, 0.5f), new Vector3(0, 2, 1), new Vector3(0, 2, 1.5f),
				new Vector3(0, 0.5f, 2.5f), new Vector3(0, 0, 3), new Vector3(0, 0, 3));
			new GameObject("StartOfSandPit").transform.position = new Vector3(0, 0, -4);
			new GameObject("StartingCameraPosition").transform.position = new Vector3(-8, 3, -44);
			GameObject selectionCamera = new GameObject("SelectionCameraPosition");
			selectionCamera.transform.position = new Vector3(-6, 5.5f, 0);
			selectionCamera.transform.LookAt(new Vector3(0, 5.5f, 0));
			new GameObject("MatLookingCameraPosition").transform.position = new Vector3(-8, 4, 3);

			// The bar equipment. The equipment manager moves "ToMove" up and down by the bar
			// height, so the bar (at the start height of 5.5 m) and the triggers over and under it
			// move with it. The bar's rigidbody is woken in game; with no pegs to rest on (no
			// collisions here) it is kept from falling by having no gravity.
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
			barBody.useGravity = false;
			bar.AddComponent<PolevaultBar>();
			PolevaultTrigger("BarCollider", bar.transform, new Vector3(0, 5.5f, 0), new Vector3(5, 0.2f, 0.2f));
			PolevaultTrigger("overBarCollider", toMove.transform, new Vector3(0, 6.2f, 0.5f), new Vector3(5, 0.6f, 1));
			PolevaultTrigger("underBarCollider", toMove.transform, new Vector3(0, 4.5f, 0), new Vector3(5, 1.8f, 0.2f));
			GameObject mat = new GameObject("MatCollider");
			mat.transform.parent = equipment.transform;
			mat.transform.position = new Vector3(0, 0.5f, 3);
			mat.AddComponent<BoxCollider>().size = new Vector3(6, 1, 5);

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
			new GameObject("Networking") { tag = "Networking" }.AddComponent<NetworkInterpolationBase>();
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

		/// <summary>A trigger box of that name, size and place under the parent.</summary>
		private static void PolevaultTrigger(string name, Transform parent, Vector3 position, Vector3 size)
		{
			GameObject trigger = new GameObject(name);
			trigger.transform.parent = parent;
			trigger.transform.position = position;
			BoxCollider box = trigger.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
		}
	}
}
