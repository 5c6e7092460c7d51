// The host's part: the builder of "Longjump Scene". It creates the scene's objects in code: the
// tagged managers, player, camera, sounds, footpath, flythroughs and sprite GUI that the long jump
// scripts look up, the run-up and jump curves and the markers they find by name, the athlete
// prefabs they load, and the inspector fields they read. Art stays blank.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The run-up runs along z from 0 to RunUpLength, where the sand pit starts; the
		/// curves sit 1.2 across and 0.95 up, so that with the player's animation offset the athlete
		/// stands on the ground at x = 0, y = 0.</summary>
		public const float LongjumpRunUpLength = 10f;
		private static readonly Vector3 LongjumpPathOffset = new Vector3(1.2f, 0.95f, 0f);

		/// <summary>The long jump's curves: waypoints all named "Waypoint", control points
		/// "LeftPoint" and "RightPoint", the manager added last; a flythrough's controller comes
		/// before its curve.</summary>

		[Scene("Longjump Scene")]
		private static void Longjump()
		{
			// Athlete prefabs: blank art with the footsteps bone the player manager measures from.
			Athletes("Bip01 Footsteps01");

			GameObject managers = Tagged("Managers", "Managers");
			managers.AddComponent<LongjumpGameManager>();
			managers.AddComponent<LongjumpScoreManager>();
			managers.AddComponent<LongjumpInputManager>();
			LongjumpGuiManager gui = managers.AddComponent<LongjumpGuiManager>();
			gui.myGuiSkin = Skin("LongjumpSkin", "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "LargeFontStyle", "PauseBackgroundStyle", "ScrollButtonStyle", "MedFontRightAl");
			BlankFields(gui);
			managers.AddComponent<LongJumpNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();

			GameObject player = Tagged("Player", "Player");
			player.transform.position = Vector3.zero;
			player.AddComponent<LongjumpPlayerManager>();

			GameObject camera = Tagged("Main Camera", "MainCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<LongjumpCameraManager>();

			BlankFields(Tagged("Sounds", "Sounds").AddComponent<LongjumpSoundManager>());
			Tagged("Footpath", "Footpath").AddComponent<LongjumpFootpathManager>();
			Tagged("GuiSprite", "GuiSprite").AddComponent<LongjumpGuiSpriteUIComponenet>();
			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			Tagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();

			GameObject flythroughs = Tagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<LongjumpFlythroughManager>();
			LongjumpFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(-20f, 8f, -10f), new Vector3(20f, 8f, 25f));
			LongjumpFlythrough(flythroughs, "CountDownFlythrough", new Vector3(-4f, 2f, -4f), new Vector3(4f, 2f, -4f));

			// The run-up ends where the sand pit starts; the jump curve is reshaped and moved to the
			// take-off point on each valid jump.
			Curve<LongjumpPositionableBezierCurveManager>("RunUpCurve", null,
				Ends(LongjumpPathOffset, LongjumpPathOffset + new Vector3(0f, 0f, LongjumpRunUpLength)));
			Curve<LongjumpPositionableBezierCurveManager>("JumpingCurve", null,
				Ends(LongjumpPathOffset + new Vector3(0f, 0f, LongjumpRunUpLength), LongjumpPathOffset + new Vector3(0f, 0f, LongjumpRunUpLength + 6f)));
			new GameObject("StartOfSandPit").transform.position = new Vector3(0f, 0f, LongjumpRunUpLength);
			new GameObject("StartingCameraPosition").transform.position = new Vector3(6f, 1.5f, 0f);

			new GameObject("Pictures", typeof(GUITexture));
			new GameObject("Tutorial", typeof(GUITexture));
		}

		/// <summary>A flythrough: a parent named for its game state, holding the controller and a
		/// curve between two points.</summary>
		private static void LongjumpFlythrough(GameObject flythroughs, string name, Vector3 from, Vector3 to)
		{
			Flythrough(flythroughs, name, name + "Curve", "Controller", Ends(from, to));
		}
	}
}
