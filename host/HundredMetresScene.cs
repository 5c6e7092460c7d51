// The host's part: the scene builder of "One Hundred Scene" (100 metres), in the plainest working
// form: the tagged objects the event's managers look up, the start marker, the run and flythrough
// curves laid along the straight (+z), the athlete prefabs, the GUI skin and the inspector fields.
// Art stays blank.
using System;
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

		// The athlete prefabs CharacterFactory loads, by model.
		private static readonly string[] HundredMetresCharacters =
		{
			"Characters/pectorius", "Characters/brutus", "Characters/girlSpartan_01", "Characters/girlSpartan_02",
			"Characters/oldSpartan"
		};

		[Scene("One Hundred Scene")]
		private static void HundredMetres()
		{
			// Athletes: an Animation for the clips and the footsteps bone the player manager puts
			// its PlayerModel on.
			Engine.CreatingAssets = true;
			foreach (string path in HundredMetresCharacters)
			{
				GameObject athlete = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				athlete.AddComponent<Animation>();
				new GameObject("Bip01 Footsteps01").transform.parent = athlete.transform;
				Resources.Register(path, athlete);
			}
			Engine.CreatingAssets = false;

			GUISkin skin = new GUISkin { name = "HundredMetresSkin" };
			skin.customStyles = Array.ConvertAll(HundredMetresStyles, n => new GUIStyle { name = n });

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
			HundredMetresCurve<HundredMetresPositionableBezierCurveManager>("RunUpCurve", footpath.transform,
				new Vector3(0, 0, 0), new Vector3(0, 0, 50), new Vector3(0, 0, 100));
			HundredMetresCurve<HundredMetresPositionableBezierCurveManager>("CrossLineCurve", footpath.transform,
				new Vector3(0, 0, 100), new Vector3(0, 0, 108), new Vector3(0, 0, 115));

			// The flythroughs: each a curve with its camera target under one named parent.
			GameObject flythroughs = new GameObject("Flythroughs") { tag = "Flythroughs" };
			flythroughs.AddComponent<HundredMetresFlythroughManager>();
			HundredMetresFlythrough("SceneStartFlythrough", flythroughs.transform,
				new Vector3(-20, 12, 110), new Vector3(20, 10, 50), new Vector3(6, 3, -8));
			HundredMetresFlythrough("CountDownFlythrough", flythroughs.transform,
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

		private static void HundredMetresFlythrough(string name, Transform parent, params Vector3[] points)
		{
			GameObject flythrough = new GameObject(name);
			flythrough.transform.parent = parent;
			HundredMetresCurve<BezierCurveManager>(name + "Curve", flythrough.transform, points);
			GameObject target = new GameObject(name + "Target");
			target.transform.parent = flythrough.transform;
			target.transform.position = points[0];
			target.AddComponent<FlythoughController>();
		}

		/// <summary>A curve through the points: a waypoint at each with its left and right control
		/// points a third of the way towards its neighbours.</summary>
		private static void HundredMetresCurve<T>(string name, Transform parent, params Vector3[] points) where T : BezierCurveManager
		{
			GameObject curve = new GameObject(name);
			curve.transform.parent = parent;
			curve.AddComponent<T>();
			for (int i = 0; i < points.Length; i++)
			{
				GameObject waypoint = new GameObject("Waypoint" + i);
				waypoint.transform.parent = curve.transform;
				waypoint.transform.position = points[i];
				waypoint.AddComponent<BezierWaypoint>();
				Vector3 before = points[Mathf.Max(i - 1, 0)], after = points[Mathf.Min(i + 1, points.Length - 1)];
				HundredMetresControlPoint(waypoint.transform, BezierControlPointSide.Left, points[i] + (before - points[i]) / 3f);
				HundredMetresControlPoint(waypoint.transform, BezierControlPointSide.Right, points[i] + (after - points[i]) / 3f);
			}
		}

		private static void HundredMetresControlPoint(Transform waypoint, BezierControlPointSide side, Vector3 position)
		{
			GameObject point = new GameObject(side.ToString());
			point.transform.parent = waypoint;
			point.transform.position = position;
			point.AddComponent<BezierControlPoint>().side = side;
		}
	}
}
