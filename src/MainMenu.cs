/*
 * Runs the title screen. Awake sets the custom cursor, switches the UI camera to controller input
 * when a joystick is present, and applies any saved volume levels. Start plays the menu music. The
 * button handlers swap which panel is active. Leaving the audio or video panel writes its settings
 * to PlayerPrefs, and Awake reads the volume values back on the next load. NewGame is a coroutine
 * that plays the exit animations, fades in a curtain and then loads the "Loading" scene.
 */
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public GameObject panel;
	public GameObject mainMenu;
	public GameObject logbook;
	public GameObject optionsMenu;
	public GameObject audioMenu;
	public GameObject videoMenu;
	public GameObject topAnchorGroup;
	public GameObject centerAnchorGroup;
	public GameObject bottomAnchorGroup;
	public GameObject bottomLeftAnchorGroup;
	public GameObject spaceship;
	public GameObject mainCamera;
	public GameObject curtain;
	public Texture2D cursorTexture;
	public CursorMode cursorMode;
	public Vector2 hotSpot;
	public AudioOptions audioOptions;
	public VideoOptions videoOptions;
	private UICamera uiCamera;
	public virtual void Awake()
	{
		// These assignments overwrite whatever the Inspector set for the mode and hotspot. The
		// hotspot is the pixel offset inside cursorTexture that acts as the click point.
		cursorMode = CursorMode.Auto;
		hotSpot = new Vector2(2, 1);
		Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
		if (Input.GetJoystickNames().Length != 0)
		{
			// This needs a child transform named "Camera" that carries a UICamera. Controller
			// navigation replaces mouse input, so the pointer is hidden.
			uiCamera = (UICamera)this.transform.Find("Camera").GetComponent(typeof(UICamera));
			uiCamera.useController = true;
			uiCamera.useMouse = false;
			Screen.showCursor = false;
		}
		else
		{
			Screen.showCursor = true;
		}
		panel.SetActive(true);
		// Each volume is applied only when its key exists, so a first run keeps AudioController's
		// defaults. BackFromAudioOptions writes these keys.
		if (PlayerPrefs.HasKey("SfxVolume"))
		{
			AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat("SfxVolume"));
		}
		if (PlayerPrefs.HasKey("MusicVolume"))
		{
			AudioController.SetCategoryVolume("Music", PlayerPrefs.GetFloat("MusicVolume"));
		}
		if (PlayerPrefs.HasKey("AmbienceVolume"))
		{
			AudioController.SetCategoryVolume("Ambience", PlayerPrefs.GetFloat("AmbienceVolume"));
		}
	}
	public virtual void Start()
	{
		AudioController.PlayMusic("MainMenuMusic");
	}
	/// <summary>
	/// Timeline: the four anchor animations start at 0 s. At 1 s the curtain is enabled and tweened
	/// to full alpha over one second. At 2.5 s the cursor is hidden and the loading scene starts.
	/// WaitForSeconds uses scaled time, so this stalls if Time.timeScale is 0.
	/// </summary>
	public virtual System.Collections.IEnumerator NewGame()
	{
		topAnchorGroup.animation.Play("_MainMenuTop");
		centerAnchorGroup.animation.Play("_MainMenuCenter");
		bottomAnchorGroup.animation.Play("_MainMenuBottom");
		bottomLeftAnchorGroup.animation.Play("_MainMenuBottomLeft");
		yield return new WaitForSeconds(1);
		curtain.SetActive(true);
		TweenAlpha.Begin(curtain, 1, 1);
		yield return new WaitForSeconds(1.5f);
		Screen.showCursor = false;
		Application.LoadLevel("Loading");
	}
	public virtual void Logbook()
	{
		mainMenu.SetActive(false);
		logbook.SetActive(true);
	}
	public virtual void GameOptions()
	{
		mainMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
	public virtual void ExitGame()
	{
		Application.Quit();
	}
	public virtual void VideoOptions()
	{
		optionsMenu.SetActive(false);
		videoMenu.SetActive(true);
	}
	public virtual void AudioOptions()
	{
		optionsMenu.SetActive(false);
		audioMenu.SetActive(true);
	}
	public virtual void BackFromOptions()
	{
		optionsMenu.SetActive(false);
		mainMenu.SetActive(true);
	}
	public virtual void BackFromLogbook()
	{
		logbook.SetActive(false);
		mainMenu.SetActive(true);
	}
	public virtual void BackFromVideoOptions()
	{
		// The resolution stored is the one held by the videoOptions component, not the current
		// Screen size. Antialiasing and vsync are read from the live QualitySettings.
		PlayerPrefs.SetInt("ScreenWidth", videoOptions.currentResolutionWidth);
		PlayerPrefs.SetInt("ScreenHeight", videoOptions.currentResolutionHeight);
		PlayerPrefs.SetInt("Antialiasing", QualitySettings.antiAliasing);
		PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);
		// PlayerPrefs has no boolean type, so fullscreen is stored as 1 or 0.
		if (Screen.fullScreen)
		{
			PlayerPrefs.SetInt("Fullscreen", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Fullscreen", 0);
		}
		videoMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
	public virtual void BackFromAudioOptions()
	{
		// These are the keys that Awake here and in PauseMenu read back.
		PlayerPrefs.SetFloat("SfxVolume", audioOptions.sfxVolume);
		PlayerPrefs.SetFloat("MusicVolume", audioOptions.musicVolume);
		PlayerPrefs.SetFloat("AmbienceVolume", audioOptions.ambienceVolume);
		audioMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
}
