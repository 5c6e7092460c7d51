/*
 * Draws the options screen with immediate-mode GUI. ShowSpecificScreen, called each GUI pass,
 * draws a tutorials on/off pair in the lower half and music and sound-effect volume sliders near
 * the top, writing changes straight into GameOptionsSingleton.
 */
using UnityEngine;
using MainMenu;

public class OptionsScreen : MonoBehaviour
{
	IMainMenuController mainMenuController;
	
	void Awake()
	{
		mainMenuController = FindObjectOfType(typeof(MainMenuController)) as IMainMenuController;
	}
	
	public void ShowTutorialsScreen()
	{
		//begin group
		GUI.BeginGroup(new Rect(0,Screen.height*0.5f,Screen.width,Screen.height*0.5f));
		GUI.Label(new Rect(412f,80f,200f,100f),"ONSCREEN TUTORIALS","MedFontStyle");
		bool tutorialsOnBool = GameOptionsSingleton.Instance.TutorialsOn;
		
		int yVal = 160;
		int ySpacer = 100;
		int xVal = 384;
		int height = 64;
		int width = 256;
		
		// The two toggles act as radio buttons, each drawn checked for its own state. The checked
		// one returns true every pass, so the inner test makes only a click that changes the
		// stored value write it and play a click.
		if(GUI.Toggle(new Rect(xVal, yVal+ySpacer*0, width, height), tutorialsOnBool, "On", "EventToggleStyle"))
		{
			if(tutorialsOnBool == false)
			{
				GameOptionsSingleton.Instance.TutorialsOn = true;
				mainMenuController.PlayClickSound();
			}
		}
		if(GUI.Toggle(new Rect(xVal, yVal+ySpacer*1, width, height), !tutorialsOnBool, "Off", "EventToggleStyle"))
		{
			if(tutorialsOnBool == true)
			{
				GameOptionsSingleton.Instance.TutorialsOn = false;
				mainMenuController.PlayClickSound();
			}
		}
		//end group
		GUI.EndGroup();
	}
	
	public void ShowSoundScreen()
	{
		GUI.BeginGroup(new Rect(0,100,Screen.width,Screen.height*0.5f));
		GUI.Label(new Rect(412f,80f,200f,100f),"VOLUME CONTROLS","MedFontStyle");
		
		GUI.Label(new Rect(250f,150f,200f,100f),"Music Volume","MedFontStyle");
		// An empty group styled as SliderBackAsButtonStyle draws a backing 20 px below the slider.
		// The slider returns a value in 0..1 on every pass, and that value is assigned back each
		// time.
		GUI.BeginGroup(new Rect(505,170,275,56),string.Empty,"SliderBackAsButtonStyle");
		GUI.EndGroup();
		GameOptionsSingleton.Instance.MusicVolume = GUI.HorizontalSlider(new Rect(505,150,275,56),GameOptionsSingleton.Instance.MusicVolume, 0.0f, 1.0f, "SliderBackStyle","SliderThumbStyle");
		
		GUI.Label(new Rect(250f,240f,207f,100f),"SFX Volume ","MedFontStyle");
		GUI.BeginGroup(new Rect(505,260,275,56),string.Empty,"SliderBackAsButtonStyle");
		GUI.EndGroup();
		GameOptionsSingleton.Instance.SoundVolume = GUI.HorizontalSlider(new Rect(505,240,275,56),GameOptionsSingleton.Instance.SoundVolume, 0.0f, 1.0f, "SliderBackStyle","SliderThumbStyle");
		
		GUI.EndGroup();
	}
	
	internal void ShowSpecificScreen ()
	{
		ShowTutorialsScreen();
		ShowSoundScreen();
	}
}
