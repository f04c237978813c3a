/*
 * Applies saved settings once in Awake. It hides the cursor and flags joystick input, then
 * restores screen resolution, vsync, antialiasing and audio category volumes from PlayerPrefs,
 * writing defaults for anything not yet stored.
 */
using UnityEngine;

[System.Serializable]
public class StartupManager : MonoBehaviour
{

    public float defaultSfxVolume = 100f;
    public float defaultMusicVolume = 75f;
    public float defaultAmbienceVolume = 100f;
	/// <summary>
	/// Static, so other scripts can read it without a reference; Awake only sets it to true, when
	/// at least one joystick name is reported.
	/// </summary>
	[System.NonSerialized]
	public static bool joystickEnabled = false;

	public virtual void Awake()
	{
		Screen.showCursor = false;
		
		if(Input.GetJoystickNames().Length != 0)
			joystickEnabled = true;
		
		// Resolution code
		if(PlayerPrefs.GetInt("ScreenWidth") != 0 && PlayerPrefs.GetInt("ScreenHeight") != 0) {
			if(PlayerPrefs.GetInt("Fullscreen") == 1)
				Screen.SetResolution(PlayerPrefs.GetInt("ScreenWidth"), PlayerPrefs.GetInt("ScreenHeight"), true);
			else
				Screen.SetResolution(PlayerPrefs.GetInt("ScreenWidth"), PlayerPrefs.GetInt("ScreenHeight"), false);
		}
		else {
			// Reached on a first run, or when a saved width or height is 0, since GetInt returns 0
			// for a missing key; it stores the current desktop resolution as fullscreen and
			// applies it.
			PlayerPrefs.SetInt("ScreenWidth", Screen.currentResolution.width);
			PlayerPrefs.SetInt("ScreenHeight", Screen.currentResolution.height);
			PlayerPrefs.SetInt("Fullscreen", 1);
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}
		
		// VSync
		if(PlayerPrefs.HasKey("Vsync"))
			QualitySettings.vSyncCount = PlayerPrefs.GetInt("Vsync");
		
		// Antialiasing
		if(PlayerPrefs.GetInt("Antialiasing") != 0)
			QualitySettings.antiAliasing = PlayerPrefs.GetInt("Antialiasing");
		
		// Sound settings
		if(PlayerPrefs.HasKey("SfxVolume"))
			AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat("SfxVolume"));
		else
			PlayerPrefs.SetFloat("SfxVolume", defaultSfxVolume);
		
		// As with SFX above and Ambience below, an absent key only stores the default; the
		// category volume is left as it is for this run.
		if(PlayerPrefs.HasKey("MusicVolume"))
			AudioController.SetCategoryVolume("Music", PlayerPrefs.GetFloat("MusicVolume"));
		else
			PlayerPrefs.SetFloat("MusicVolume", defaultMusicVolume);
		
		if(PlayerPrefs.HasKey("AmbienceVolume"))
			AudioController.SetCategoryVolume("Ambience", PlayerPrefs.GetFloat("AmbienceVolume"));
		else
			PlayerPrefs.SetFloat("AmbienceVolume", defaultAmbienceVolume);
		
		// Sound output
		AudioSettings.speakerMode = AudioSettings.driverCaps;
	}

}
