/// <summary>
/// In-game pause menu. It freezes time and mutes audio, and it uses the same panel switching and
/// settings saves as the main menu.
/// </summary>
[System.Serializable]
public class PauseMenu : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Static, so other scripts such as the weapons can check it. QuitToMainMenu resets it because
	/// it would otherwise carry over into the next scene.
	/// </summary>
	[System.NonSerialized]
	static public bool paused;
	public UnityEngine.GameObject pauseMenu;
	public UnityEngine.GameObject mainMenu;
	public UnityEngine.GameObject logbook;
	public UnityEngine.GameObject optionsMenu;
	public UnityEngine.GameObject audioMenu;
	public UnityEngine.GameObject videoMenu;
	public UnityEngine.GameObject tipsHUD;
	public UnityEngine.Texture2D cursorTexture;
	public UnityEngine.CursorMode cursorMode;
	public UnityEngine.Vector2 hotSpot;
	public AudioOptions audioOptions;
	public VideoOptions videoOptions;
	private UICamera uiCamera;
	public virtual void Awake()
	{
		cursorMode = UnityEngine.CursorMode.Auto;
		hotSpot = new UnityEngine.Vector2(2, 1);
		UnityEngine.Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
		if (UnityEngine.Input.GetJoystickNames().Length != 0)
		{
			uiCamera = (UICamera)this.transform.Find("Camera").GetComponent(typeof(UICamera));
			uiCamera.useController = true;
			uiCamera.useMouse = false;
		}
		// The cursor starts hidden during play and is shown only when the game is paused without a
		// joystick.
		UnityEngine.Screen.showCursor = false;
		if (UnityEngine.PlayerPrefs.HasKey("SfxVolume"))
		{
			AudioController.SetCategoryVolume("SFX", UnityEngine.PlayerPrefs.GetFloat("SfxVolume"));
		}
		if (UnityEngine.PlayerPrefs.HasKey("MusicVolume"))
		{
			AudioController.SetCategoryVolume("Music", UnityEngine.PlayerPrefs.GetFloat("MusicVolume"));
		}
		if (UnityEngine.PlayerPrefs.HasKey("AmbienceVolume"))
		{
			AudioController.SetCategoryVolume("Ambience", UnityEngine.PlayerPrefs.GetFloat("AmbienceVolume"));
		}
	}
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
		if ((UnityEngine.Input.GetButtonDown("Pause") || UnityEngine.Input.GetKeyDown("escape")))
		{
			// While the tips HUD is visible, the pause key does nothing.
			if (!(tipsHUD.activeSelf))
			{
				if (!(paused))
				{
					if (UnityEngine.Input.GetJoystickNames().Length != 0)
					{
						UnityEngine.Screen.showCursor = false;
					}
					else
					{
						UnityEngine.Screen.showCursor = true;
					}
					// Setting timeScale to 0 stops Update logic that uses deltaTime and stops
					// FixedUpdate, while this Update keeps running to read the unpause key.
					AudioController.SetGlobalVolume(0);
					UnityEngine.Time.timeScale = 0;
					paused = true;
					pauseMenu.SetActive(true);
				}
				else if ((paused && mainMenu.activeSelf))
				{
					UnityEngine.Screen.showCursor = false;
					UnityEngine.Time.timeScale = 1f;
					paused = false;
					pauseMenu.SetActive(false);
					AudioController.SetGlobalVolume(1);
				}
			}
		}
	}
	/// <summary>
	/// Button handler that does the same as unpausing with the key: hides the cursor, restores time
	/// and volume, and closes the menu.
	/// </summary>
	public virtual void ResumeGame()
	{
		UnityEngine.Screen.showCursor = false;
		UnityEngine.Time.timeScale = 1f;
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
	/// <summary>
	/// Time must be restored before the load, because timeScale persists across scenes. Global
	/// volume is not reset here.
	/// </summary>
	public virtual void QuitToMainMenu()
	{
		UnityEngine.Time.timeScale = 1f;
		paused = false;
		UnityEngine.Application.LoadLevel("Main Menu");
	}
	public virtual void ExitGame()
	{
		UnityEngine.Application.Quit();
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
	/// <summary>
	/// Saves the video settings currently in effect when the panel closes; fullscreen is stored as
	/// 1 or 0.
	/// </summary>
	public virtual void BackFromVideoOptions()
	{
		UnityEngine.PlayerPrefs.SetInt("ScreenWidth", videoOptions.currentResolutionWidth);
		UnityEngine.PlayerPrefs.SetInt("ScreenHeight", videoOptions.currentResolutionHeight);
		UnityEngine.PlayerPrefs.SetInt("Antialiasing", UnityEngine.QualitySettings.antiAliasing);
		UnityEngine.PlayerPrefs.SetInt("Vsync", UnityEngine.QualitySettings.vSyncCount);
		if (UnityEngine.Screen.fullScreen)
		{
			UnityEngine.PlayerPrefs.SetInt("Fullscreen", 1);
		}
		else
		{
			UnityEngine.PlayerPrefs.SetInt("Fullscreen", 0);
		}
		videoMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
	/// <summary>
	/// Volumes are saved only here; the next Awake in either menu applies them.
	/// </summary>
	public virtual void BackFromAudioOptions()
	{
		UnityEngine.PlayerPrefs.SetFloat("SfxVolume", audioOptions.sfxVolume);
		UnityEngine.PlayerPrefs.SetFloat("MusicVolume", audioOptions.musicVolume);
		UnityEngine.PlayerPrefs.SetFloat("AmbienceVolume", audioOptions.ambienceVolume);
		audioMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
}
