/*
 * Builds the sound and music controls of the options screen from GUISpriteUI sprites: two toggle
 * buttons and two volume bars. They are shown only while the main menu controller's state is
 * OptionsiPad. Update looks for a touch that lands near a visible volume bar and starts
 * SliderTouchCoroutine for it. The coroutine follows that finger each frame and writes the volume
 * to GameOptionsSingleton. The shared fingerNumber and currentlyTouching fields allow only one
 * slider drag at a time.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGuiSpriteUIComponent : MonoBehaviour {

	private MainMenu.IMainMenuController mainMenuController;

	/// <summary>
	/// The number of pixels added on each side of a toggle button's touch area.
	/// </summary>
	private static int TouchBufferPixelsButtons = 10;
	
	private GUISpriteToggleButton soundEnabledButton;
	private GUIProgressBar soundVolumeProgressBar;
	private GUISprite soundVolumeBar;

	private static Rect soundVolumeRectangle = new Rect(330, 115, 120, 40);
	private static Rect musicVolumeRectangle = new Rect(330, 185, 120, 40);
	/// <summary>
	/// Static fields are initialised in the order they appear, so this field and the two rectangles
	/// above have to stay before the inverted rectangles that use them.
	/// </summary>
	private static float TouchBufferPixels = 20f;
	
	/// <summary>
	/// Touch positions put y = 0 at the bottom, unlike GUI space, so the slider rect is flipped
	/// against a 768-pixel screen height and padded by 20 on each side. For sound: y = 768 - (115 +
	/// 40) - 20 = 593, giving (310, 593, 160, 80).
	/// </summary>
	private static Rect soundVolumeRectangleInv = new Rect(soundVolumeRectangle.x - TouchBufferPixels, 
	                                     768 - (soundVolumeRectangle.y+soundVolumeRectangle.height)-TouchBufferPixels,
	                                     soundVolumeRectangle.width + TouchBufferPixels*2, 
	                                     soundVolumeRectangle.height + TouchBufferPixels*2); 
	
	/// <summary>
	/// For music: y = 768 - (185 + 40) - 20 = 523, giving (310, 523, 160, 80).
	/// </summary>
	private static Rect musicVolumeRectangleInv = new Rect(musicVolumeRectangle.x - TouchBufferPixels, 
	                                     768 - (musicVolumeRectangle.y+musicVolumeRectangle.height)-TouchBufferPixels,
	                                     musicVolumeRectangle.width + TouchBufferPixels*2, 
	                                     musicVolumeRectangle.height + TouchBufferPixels*2);
	
	private GUISpriteToggleButton musicEnabledButton;
	private GUIProgressBar musicVolumeProgressBar;
	private GUISprite musicVolumeBar;


	
	/// <summary>
	/// The touch fingerId that Update records for the coroutine to follow.
	/// </summary>
	private int fingerNumber;
	/// <summary>
	/// Set while a slider drag is running, so Update does not start a second coroutine.
	/// </summary>
	private bool currentlyTouching;

	void Awake ()
	{
		// Found by type and held through the interface, which is how Start subscribes to menu
		// changes.
		mainMenuController = FindObjectOfType(typeof(MainMenuController)) as MainMenu.IMainMenuController;
	}

	void Start () {
		Vector2 textureSize = GUISpriteUI.instance.textureSize;
		
		// A selected toggle means the setting is off. Each button's initial state is therefore the
		// inverse of the saved flag, and the handlers below invert it again when they save.
		soundEnabledButton = new GUISpriteToggleButton(new Rect(250, 115, 40, 40), 3, new UVRect(40,200,40,40,textureSize), new UVRect(100,200,40,40,textureSize));
		soundEnabledButton.action = OnSoundEnabledButtonPressed;
		soundEnabledButton.highlightedTouchOffsets = new GUIEdgeOffsets(TouchBufferPixelsButtons,TouchBufferPixelsButtons,TouchBufferPixelsButtons,TouchBufferPixelsButtons);
		GUISpriteUI.instance.addTouchableSprite(soundEnabledButton);
		soundEnabledButton.selected = !GameOptionsSingleton.Instance.SoundEnabled;
		
		musicEnabledButton = new GUISpriteToggleButton(new Rect(250, 185, 40, 40), 3, new UVRect(40,260,40,40,textureSize), new UVRect(100,260,40,40,textureSize));
		musicEnabledButton.action = OnMusicEnabledButtonPressed;
		musicEnabledButton.highlightedTouchOffsets = new GUIEdgeOffsets(TouchBufferPixelsButtons,TouchBufferPixelsButtons,TouchBufferPixelsButtons,TouchBufferPixelsButtons);
		GUISpriteUI.instance.addTouchableSprite(musicEnabledButton);
		musicEnabledButton.selected = !GameOptionsSingleton.Instance.MusicEnabled;

		// The bar sprite starts hidden and is passed to the progress bar, which is drawn over it
		// with a second UV region and is resized as its value changes.
		soundVolumeBar = GUISpriteUI.instance.addSprite(soundVolumeRectangle, new UVRect(40,40,160,40,textureSize), 1);
		soundVolumeBar.hidden = true;
		soundVolumeProgressBar = new GUIProgressBar(soundVolumeRectangle, 3, new UVRect(240,40,160,40,textureSize), soundVolumeBar);
		soundVolumeProgressBar.value = GameOptionsSingleton.Instance.SoundVolume;
		soundVolumeProgressBar.resizeTextureOnChange = true;
		GUISpriteUI.instance.addSprite(soundVolumeProgressBar);

		
		musicVolumeBar = GUISpriteUI.instance.addSprite(musicVolumeRectangle, new UVRect(40,40,160,40,textureSize), 1);
		musicVolumeBar.hidden = true;
		musicVolumeProgressBar = new GUIProgressBar(musicVolumeRectangle, 3, new UVRect(240,40,160,40,textureSize), musicVolumeBar);
		musicVolumeProgressBar.value = GameOptionsSingleton.Instance.MusicVolume;
		musicVolumeProgressBar.resizeTextureOnChange = true;
		GUISpriteUI.instance.addSprite(musicVolumeProgressBar);

		// Subscribes to the controller's menu changes, which show or hide every control in this
		// component.
		mainMenuController.MenuOptionChanged += OnMenuOptionChanged;

		// only shown if we're showing the options screen
		ChangeHiddenStatus(false);
		ChangeHiddenStatus(true);
	}
	
	private void OnSoundEnabledButtonPressed(GUISpriteToggleButton button, bool pressed){
		GameOptionsSingleton.Instance.SoundEnabled = !pressed;
	}
	
	private void OnMusicEnabledButtonPressed(GUISpriteToggleButton button, bool pressed){
		GameOptionsSingleton.Instance.MusicEnabled = !pressed;
	}
	void OnMenuOptionChanged(MainMenu.MenuOption menuOption)
	{
		if (menuOption == MainMenu.MenuOption.OptionsiPad) {
			ChangeHiddenStatus(false);
		}
		else {
			ChangeHiddenStatus(true);
		}
	}
	/// <summary>
	/// Sets the same flag on all six sprites. Update relies on this when it checks only the sound
	/// bar's flag before testing both sliders.
	/// </summary>
	void ChangeHiddenStatus(bool hidden)
	{
		soundEnabledButton.hidden = hidden;
		musicEnabledButton.hidden = hidden;
		soundVolumeProgressBar.hidden = hidden;
		soundVolumeBar.hidden = hidden;
		musicVolumeProgressBar.hidden = hidden;
		musicVolumeBar.hidden = hidden;			
	}

	void Update () 
	{
		// Touches are considered only while the controls are visible and no drag is running. The
		// first touch inside either padded rectangle takes the slider.
		if (!soundVolumeProgressBar.hidden && !currentlyTouching) {
			foreach (Touch t in Input.touches) {
				if (soundVolumeRectangleInv.Contains(t.position)) {
					fingerNumber = t.fingerId;
					StartCoroutine(SliderTouchCoroutine(soundVolumeRectangleInv, soundVolumeRectangle, soundVolumeProgressBar));
					break;
				}

				if (musicVolumeRectangleInv.Contains(t.position)) {
					fingerNumber = t.fingerId;

					StartCoroutine(SliderTouchCoroutine(musicVolumeRectangleInv, musicVolumeRectangle, musicVolumeProgressBar));
					break;
				}
			}
		}
	}

	/// <summary>
	/// The value comes from the touch x against the unpadded bar. For example, x = 390 on the sound
	/// bar gives (390 - 330) / 120 = 0.5. The progress bar is compared by reference to decide
	/// whether the value is stored as the sound or the music volume.
	/// </summary>
	IEnumerator SliderTouchCoroutine(Rect touchRect, Rect realRect, GUIProgressBar progressBar) {
		currentlyTouching = true;

		// The stored fingerId is looked up in the current touch list on each sample.
		Touch t;
		// If the finger has already lifted by the time the coroutine starts, the busy flag is
		// cleared and nothing changes.
		if (!TryGetTouch(fingerNumber, out t)) {
			currentlyTouching = false;
			yield break;
		}

		while (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) {
			float xvalue = t.position.x;
			
			float width = realRect.width;
			float startPos = realRect.x;
			
			float value = (xvalue - startPos) / width;

			progressBar.value = value;

			if (progressBar == soundVolumeProgressBar) {
				GameOptionsSingleton.Instance.SoundVolume = value;
			}
			else {
				GameOptionsSingleton.Instance.MusicVolume = value;
			}
			
			// Resamples the touch once per frame until the touch ends or is cancelled.
			yield return null;
			
			// The loop also stops if the finger is no longer in Input.touches. In both cases the
			// code after the loop clears currentlyTouching.
			if (!TryGetTouch(fingerNumber, out t)) {
				break;
			}
		}

		currentlyTouching = false;
	}

	/// <summary>
	/// Returns the first current touch with the given fingerId. When there is none, it returns
	/// false with a default Touch.
	/// </summary>
	private static bool TryGetTouch(int fingerId, out Touch touch) {
		foreach (Touch candidate in Input.touches) {
			if (candidate.fingerId == fingerId) {
				touch = candidate;
				return true;
			}
		}
		touch = default(Touch);
		return false;
	}
}
