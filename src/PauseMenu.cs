/*
 * Handles pausing during play. The Pause button or Escape toggles the pause panel, sets
 * Time.timeScale to 0, mutes global audio and sets the static paused flag that the launchers check
 * before firing. Toggling is ignored while tipsHUD is showing. Unpausing by key works only while
 * the pause panel's main page is active. Awake repeats MainMenu's cursor, controller and volume
 * setup but always hides the cursor. The submenu handlers mirror MainMenu and save to the same
 * PlayerPrefs keys.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// Static, so the launchers can read it without a reference. Static values outlive scene loads,
	/// which is why QuitToMainMenu clears it.
	/// </summary>
	[System.NonSerialized]
	static public bool paused;
	public GameObject pauseMenu;
	public GameObject mainMenu;
	public GameObject logbook;
	public GameObject optionsMenu;
	public GameObject audioMenu;
	public GameObject videoMenu;
	public GameObject tipsHUD;
	public Texture2D cursorTexture;
	public CursorMode cursorMode;
	public Vector2 hotSpot;
	public AudioOptions audioOptions;
	public VideoOptions videoOptions;
	private UICamera uiCamera;
	public virtual void Awake()
	{
		cursorMode = CursorMode.Auto;
		hotSpot = new Vector2(2, 1);
		Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
		if (Input.GetJoystickNames().Length != 0)
		{
			uiCamera = (UICamera)this.transform.Find("Camera").GetComponent(typeof(UICamera));
			uiCamera.useController = true;
			uiCamera.useMouse = false;
		}
		// Gameplay starts with the pointer hidden. It is shown only on pause, and only when no
		// joystick is connected.
		Screen.showCursor = false;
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
	}
	public virtual void Update()
	{
		if ((Input.GetButtonDown("Pause") || Input.GetKeyDown("escape")))
		{
			if (!(tipsHUD.activeSelf))
			{
				if (!(paused))
				{
					if (Input.GetJoystickNames().Length != 0)
					{
						Screen.showCursor = false;
					}
					else
					{
						Screen.showCursor = true;
					}
					// With timeScale at 0, scaled deltaTime is 0 and FixedUpdate stops, which
					// freezes fuses and physics. Update still runs, so the key can unpause.
					AudioController.SetGlobalVolume(0);
					Time.timeScale = 0;
					paused = true;
					pauseMenu.SetActive(true);
				}
				else if ((paused && mainMenu.activeSelf))
				{
					Screen.showCursor = false;
					Time.timeScale = 1f;
					paused = false;
					pauseMenu.SetActive(false);
					AudioController.SetGlobalVolume(1);
				}
			}
		}
	}
	/// <summary>
	/// Undoes the pause exactly as the key path does, but without the main-page check.
	/// </summary>
	public virtual void ResumeGame()
	{
		Screen.showCursor = false;
		Time.timeScale = 1f;
		paused = false;
		pauseMenu.SetActive(false);
		AudioController.SetGlobalVolume(1);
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
	public virtual void QuitToMainMenu()
	{
		// Time scale and the static flag carry over into the next scene. They are reset here so
		// the main menu's coroutine waits do not stall.
		Time.timeScale = 1f;
		paused = false;
		Application.LoadLevel("Main Menu");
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
		// These are the same keys and formats that MainMenu uses, so either menu can overwrite the
		// other's saved values.
		PlayerPrefs.SetInt("ScreenWidth", videoOptions.currentResolutionWidth);
		PlayerPrefs.SetInt("ScreenHeight", videoOptions.currentResolutionHeight);
		PlayerPrefs.SetInt("Antialiasing", QualitySettings.antiAliasing);
		PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);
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
		PlayerPrefs.SetFloat("SfxVolume", audioOptions.sfxVolume);
		PlayerPrefs.SetFloat("MusicVolume", audioOptions.musicVolume);
		PlayerPrefs.SetFloat("AmbienceVolume", audioOptions.ambienceVolume);
		audioMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
}
