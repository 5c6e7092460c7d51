// The host's part: the scene builders, one a scene name that the game loads. Each creates the
// scene's objects in code, in the plainest working form: the tagged objects that the scripts look
// up, the named markers and curves they find, the prefabs they load and the inspector fields they
// read. Art stays blank. Each builder is a static method of Scenes marked with its scene name.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string Name;
		public SceneAttribute(string name) { Name = name; }
	}

	public static partial class Scenes
	{
		public static void Register()
		{
			foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			{
				SceneAttribute scene = m.GetCustomAttribute<SceneAttribute>();
				if (scene != null) Engine.Scenes[scene.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
			}
		}

		// The custom styles that the main menu's GUI calls name.
		private static readonly string[] MainMenuStyles =
		{
			"BackButtonStyle", "CharSelectStyle", "ContinueButtonStyle", "CreditTextStyle", "CreditsFontStyle",
			"EventButtonStyle", "EventToggleStyle", "GroupStyle", "LargeFontStyle", "LeftButtonStyle", "MedFontStyle",
			"MedFontStyleBlack", "RightButtonStyle", "ScrollButtonStyle", "SliderBackAsButtonStyle", "SliderBackStyle",
			"SliderThumbStyle", "SmallFontStyle"
		};

		[Scene("Main Menu Scene")]
		private static void MainMenu()
		{
			GUISkin skin = new GUISkin { name = "MainMenuSkin" };
			skin.customStyles = Array.ConvertAll(MainMenuStyles, n => new GUIStyle { name = n });

			// The controller finds these with GetComponent on its own object.
			GameObject menu = new GameObject("MainMenu");
			MainMenuController controller = menu.AddComponent<MainMenuController>();
			controller.myGuiSkin = skin;
			controller.okClickAudioClip = new AudioClip { name = "okClick" };
			menu.AddComponent<NewGUIStyleList>();
			menu.AddComponent<HighScoreDisplay>();
			menu.AddComponent<MainMenuSoundManager>().normalBackgroundAudioClip = new AudioClip { name = "menuMusic" };
			menu.AddComponent<MainMenuNetworkController>();
			// These it finds with FindObjectOfType.
			menu.AddComponent<OptionsScreen>();
			menu.AddComponent<PentathlonEventSelection>();
			menu.AddComponent<CharacterSelectionScrollableList>();

			GameObject sprites = new GameObject("GuiSprite") { tag = "GuiSprite" };
			sprites.AddComponent<GUISpriteUI>();
			sprites.AddComponent<MainMenuGuiSpriteUIComponent>();

			new GameObject("GameCenter").AddComponent<MyGameCenterManager>();

			// Kept across scene loads (DontDestroyOnLoad), so made once, on the first visit.
			if (UnityEngine.Object.FindObjectOfType(typeof(StaticNetworkController)) == null)
				new GameObject("StaticNetworkController").AddComponent<StaticNetworkController>();
		}
	}
}
