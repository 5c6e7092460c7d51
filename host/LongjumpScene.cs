// The host's part: the builder of "Longjump Scene". It creates the scene's objects in code: the
// tagged managers, player, camera, sounds, footpath, flythroughs and sprite GUI that the long jump
// scripts look up, the run-up and jump curves and the markers they find by name, the athlete
// prefabs they load, and the inspector fields they read. Art stays blank.
using System;
using System.Reflection;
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

		[Scene("Longjump Scene")]
		private static void Longjump()
		{
			// Athlete prefabs: blank art with the footsteps bone the player manager measures from.
			Engine.CreatingAssets = true;
			foreach (string model in new[] { "pectorius", "brutus", "girlSpartan_01", "girlSpartan_02", "oldSpartan" })
			{
				GameObject athlete = new GameObject(model, typeof(Animation));
				new GameObject("Bip01 Footsteps01").transform.parent = athlete.transform;
				Resources.Register("Characters/" + model, athlete);
			}
			Engine.CreatingAssets = false;

			GameObject managers = LongjumpTagged("Managers", "Managers");
			managers.AddComponent<LongjumpGameManager>();
			managers.AddComponent<LongjumpScoreManager>();
			managers.AddComponent<LongjumpInputManager>();
			LongjumpGuiManager gui = managers.AddComponent<LongjumpGuiManager>();
			gui.myGuiSkin = LongjumpSkin();
			LongjumpBlankFields(gui);
			managers.AddComponent<LongJumpNetworkManager>();
			managers.AddComponent<CharacterFactory>();
			managers.AddComponent<MyGameCenterManager>();

			GameObject player = LongjumpTagged("Player", "Player");
			player.transform.position = Vector3.zero;
			player.AddComponent<LongjumpPlayerManager>();

			GameObject camera = LongjumpTagged("Main Camera", "MainCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<LongjumpCameraManager>();

			LongjumpBlankFields(LongjumpTagged("Sounds", "Sounds").AddComponent<LongjumpSoundManager>());
			LongjumpTagged("Footpath", "Footpath").AddComponent<LongjumpFootpathManager>();
			LongjumpTagged("GuiSprite", "GuiSprite").AddComponent<LongjumpGuiSpriteUIComponenet>();
			new GameObject("GUISpriteUI").AddComponent<GUISpriteUI>();
			LongjumpTagged("Networking", "Networking").AddComponent<NetworkInterpolationBase>();

			GameObject flythroughs = LongjumpTagged("Flythroughs", "Flythroughs");
			flythroughs.AddComponent<LongjumpFlythroughManager>();
			LongjumpFlythrough(flythroughs, "SceneStartFlythrough", new Vector3(-20f, 8f, -10f), new Vector3(20f, 8f, 25f));
			LongjumpFlythrough(flythroughs, "CountDownFlythrough", new Vector3(-4f, 2f, -4f), new Vector3(4f, 2f, -4f));

			// The run-up ends where the sand pit starts; the jump curve is reshaped and moved to the
			// take-off point on each valid jump.
			LongjumpCurve<LongjumpPositionableBezierCurveManager>(null, "RunUpCurve", LongjumpPathOffset, LongjumpPathOffset + new Vector3(0f, 0f, LongjumpRunUpLength));
			LongjumpCurve<LongjumpPositionableBezierCurveManager>(null, "JumpingCurve", LongjumpPathOffset + new Vector3(0f, 0f, LongjumpRunUpLength), LongjumpPathOffset + new Vector3(0f, 0f, LongjumpRunUpLength + 6f));
			new GameObject("StartOfSandPit").transform.position = new Vector3(0f, 0f, LongjumpRunUpLength);
			new GameObject("StartingCameraPosition").transform.position = new Vector3(6f, 1.5f, 0f);

			new GameObject("Pictures", typeof(GUITexture));
			new GameObject("Tutorial", typeof(GUITexture));
		}

		private static GameObject LongjumpTagged(string name, string tag)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			return go;
		}

		/// <summary>A flythrough: a parent named for its game state, holding the controller and a
		/// curve between two points.</summary>
		private static void LongjumpFlythrough(GameObject flythroughs, string name, Vector3 from, Vector3 to)
		{
			GameObject parent = new GameObject(name);
			parent.transform.parent = flythroughs.transform;
			GameObject controller = new GameObject("Controller", typeof(FlythoughController));
			controller.transform.parent = parent.transform;
			LongjumpCurve<BezierCurveManager>(parent, name + "Curve", from, to);
		}

		/// <summary>A straight curve of two waypoints, each with its control points a third of the
		/// way along.</summary>
		private static void LongjumpCurve<T>(GameObject parent, string name, Vector3 from, Vector3 to) where T : BezierCurveManager
		{
			GameObject curve = new GameObject(name);
			if (parent != null) curve.transform.parent = parent.transform;
			Vector3 third = (to - from) / 3f;
			foreach (Vector3 at in new[] { from, to })
			{
				GameObject waypoint = new GameObject("Waypoint", typeof(BezierWaypoint));
				waypoint.transform.parent = curve.transform;
				waypoint.transform.position = at;
				foreach (BezierControlPointSide side in new[] { BezierControlPointSide.Left, BezierControlPointSide.Right })
				{
					GameObject point = new GameObject(side + "Point");
					point.transform.parent = waypoint.transform;
					point.transform.position = at + (side == BezierControlPointSide.Left ? -third : third);
					point.AddComponent<BezierControlPoint>().side = side;
				}
			}
			curve.AddComponent<T>();
		}

		private static GUISkin LongjumpSkin()
		{
			string[] styles = { "MedFontStyle", "MedLargeFontStyle", "MedLargeFontStyleLeft", "LargeFontStyle", "PauseBackgroundStyle", "ScrollButtonStyle", "MedFontRightAl" };
			GUISkin skin = new GUISkin { name = "LongjumpSkin" };
			skin.customStyles = Array.ConvertAll(styles, s => new GUIStyle { name = s });
			return skin;
		}

		/// <summary>Sets the texture and sound fields that the inspector fills to blank art named
		/// after the field.</summary>
		private static void LongjumpBlankFields(Component component)
		{
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(Texture2D)) f.SetValue(component, new Texture2D(0, 0) { name = f.Name });
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(component, new AudioClip { name = f.Name });
			}
		}
	}
}
