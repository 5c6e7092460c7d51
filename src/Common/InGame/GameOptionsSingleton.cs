/*
 * Keeps the player's audio and tutorial settings in one lazily created shared object and moves
 * them to and from Unity's PlayerPrefs. LoadValues reads each stored key once per instance and
 * assigns it through the public properties. As a result, listeners on the sound-enabled,
 * music-enabled and music-volume events hear about any loaded value that differs from the current
 * one. SaveValues writes five settings back under the same key strings, while SkillLevel is kept
 * only in memory.
 */
using UnityEngine;
using Common.InGame;

namespace Common.InGame
{
	/// <summary>
	/// Handlers receive the value after it has already been stored in the property.
	/// </summary>
	public delegate void SoundEnabledChangedEventHandler(bool newValue);
	public delegate void MusicEnabledChangedEventHandler(bool newValue);
	public delegate void MusicVolumeChangedEventHandler(float newValue);
}

public class GameOptionsSingleton 
{
	/// <summary>
	/// LoadValues and SaveValues share these key strings, so renaming one leaves values saved under
	/// the old name unread.
	/// </summary>
	private const string SoundEnabledString = "Sound Enabled";
	private const string SoundVolumeString = "Sound Volume";
	private const string MusicEnabledString = "Music Enabled";
	private const string MusicVolumeString = "Music Volume";
	private const string TutorialsEnabledString = "Tutorials Enabled";

	/// <summary>
	/// Per-instance guard: after the first LoadValues, later calls return without reading
	/// PlayerPrefs, so values written there afterwards are not picked up by this object.
	/// </summary>
	private bool IsLoaded = false;
	private static GameOptionsSingleton instance;

	#region Events
	public event SoundEnabledChangedEventHandler SoundEnabledChanged; 
	public event MusicEnabledChangedEventHandler MusicEnabledChanged; 
	public event MusicVolumeChangedEventHandler MusicVolumeChanged; 
	#endregion

	public GameOptionsSingleton()
	{
	}

	public void LoadValues()
	{
		if (!IsLoaded)
		{
			// A missing key leaves the field's default, so SoundEnabled stays true on a first run.
			// Booleans are stored as ints and decoded with IntToBool, where any nonzero value
			// means true.
			if (PlayerPrefs.HasKey(GameOptionsSingleton.SoundEnabledString)) 
			{
				SoundEnabled = HelperMethod.IntToBool(PlayerPrefs.GetInt(GameOptionsSingleton.SoundEnabledString));
			}
			if (PlayerPrefs.HasKey(GameOptionsSingleton.SoundVolumeString)) 
			{
				SoundVolume = PlayerPrefs.GetFloat(GameOptionsSingleton.SoundVolumeString);
			}
			if (PlayerPrefs.HasKey(GameOptionsSingleton.MusicEnabledString)) 
			{
				MusicEnabled = HelperMethod.IntToBool(PlayerPrefs.GetInt(GameOptionsSingleton.MusicEnabledString));
			}
			if (PlayerPrefs.HasKey(GameOptionsSingleton.MusicVolumeString)) 
			{
				MusicVolume = PlayerPrefs.GetFloat(GameOptionsSingleton.MusicVolumeString);
			}
			if (PlayerPrefs.HasKey(GameOptionsSingleton.TutorialsEnabledString)) 
			{
				TutorialsOn = HelperMethod.IntToBool(PlayerPrefs.GetInt(GameOptionsSingleton.TutorialsEnabledString));
			}
			IsLoaded = true;
		}
	}

	public void SaveValues()
	{
		// Each setting is written even if unchanged; booleans go out as 1 or 0 so LoadValues can
		// decode them back to the same value.
		PlayerPrefs.SetInt(GameOptionsSingleton.SoundEnabledString, HelperMethod.BoolToInt(SoundEnabled));
		PlayerPrefs.SetFloat(GameOptionsSingleton.SoundVolumeString, SoundVolume);
		PlayerPrefs.SetInt(GameOptionsSingleton.MusicEnabledString, HelperMethod.BoolToInt(MusicEnabled));
		PlayerPrefs.SetFloat(GameOptionsSingleton.MusicVolumeString, MusicVolume);
		PlayerPrefs.SetInt(GameOptionsSingleton.TutorialsEnabledString, HelperMethod.BoolToInt(TutorialsOn));
	}

	public static GameOptionsSingleton Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new GameOptionsSingleton();
			}
			return instance;
		}
	}

	#region Properties
	private float soundVolume = 1;
	public float SoundVolume {
		get {
			return soundVolume;
		}
		set {
			soundVolume = value;
		}
	}

	private bool soundEnabled = true;
	public bool SoundEnabled {
		get {
			return soundEnabled;
		}
		set {
			// The event fires only on an actual change, so assigning true while already true
			// notifies nobody.
			if (soundEnabled != value)
			{
				soundEnabled = value;
				if (SoundEnabledChanged != null)
				{
					SoundEnabledChanged(value);
				}
			}
		}
	}

	private float musicVolume = 1;
	public float MusicVolume {
		get {
			return musicVolume;
		}
		set {
			// This is an exact float comparison, so any difference, however small, raises
			// MusicVolumeChanged, and assigning the same value raises nothing.
			if (musicVolume != value)
			{
				musicVolume = value;
				if (MusicVolumeChanged != null)
				{
					MusicVolumeChanged(value);
				}
			}
		}
	}

	private bool musicEnabled = true;
	public bool MusicEnabled {
		get {
			return musicEnabled;
		}
		set {
			if (musicEnabled != value)
			{
				musicEnabled = value;
				if (MusicEnabledChanged != null)
				{
					MusicEnabledChanged(value);
				}
			}
		}
	}
	
	private SkillLevelEnum skillLevel = SkillLevelEnum.Athlete;
	public SkillLevelEnum SkillLevel {
		get {
			return skillLevel;
		}
		set {
			skillLevel = value;
		}
	}

	private bool tutorialsOn = true;
	public bool TutorialsOn {
		get {
			return tutorialsOn;
		}
		set {
			tutorialsOn = value;
		}
	}
	#endregion
}
