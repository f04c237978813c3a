/// <summary>
/// Main menu controller: restores saved audio volumes on load, switches between menu panels, and
/// writes audio and video choices to PlayerPrefs when leaving those panels.
/// </summary>
[System.Serializable]
public class MainMenu : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject panel;
	public UnityEngine.GameObject mainMenu;
	public UnityEngine.GameObject logbook;
	public UnityEngine.GameObject optionsMenu;
	public UnityEngine.GameObject audioMenu;
	public UnityEngine.GameObject videoMenu;
	public UnityEngine.GameObject topAnchorGroup;
	public UnityEngine.GameObject centerAnchorGroup;
	public UnityEngine.GameObject bottomAnchorGroup;
	public UnityEngine.GameObject bottomLeftAnchorGroup;
	public UnityEngine.GameObject spaceship;
	public UnityEngine.GameObject mainCamera;
	public UnityEngine.GameObject curtain;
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
		// When any joystick is connected, NGUI input goes through the controller and the mouse
		// cursor stays hidden; otherwise the cursor is shown.
		if (UnityEngine.Input.GetJoystickNames().Length != 0)
		{
			// Expects a child named "Camera" carrying a UICamera; this lookup only runs when a
			// joystick is present.
			uiCamera = (UICamera)this.transform.Find("Camera").GetComponent(typeof(UICamera));
			uiCamera.useController = true;
			uiCamera.useMouse = false;
			UnityEngine.Screen.showCursor = false;
		}
		else
		{
			UnityEngine.Screen.showCursor = true;
		}
		panel.SetActive(true);
		// Each volume is applied only if it was saved earlier, so on a first run the Audio Toolkit
		// category defaults stay in effect.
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
		AudioController.PlayMusic("MainMenuMusic");
	}
	/// <summary>
	/// Coroutine: plays the slide-out animations, waits 1 s, fades the curtain in over 1 s, then
	/// waits 1.5 s so the fade finishes before the "Loading" scene replaces this one.
	/// </summary>
	public virtual System.Collections.IEnumerator NewGame()
	{
		topAnchorGroup.animation.Play("_MainMenuTop");
		centerAnchorGroup.animation.Play("_MainMenuCenter");
		bottomAnchorGroup.animation.Play("_MainMenuBottom");
		bottomLeftAnchorGroup.animation.Play("_MainMenuBottomLeft");
		yield return new UnityEngine.WaitForSeconds(1);
		// The curtain must be active before TweenAlpha starts, or the fade would not be visible.
		curtain.SetActive(true);
		TweenAlpha.Begin(curtain, 1, 1);
		yield return new UnityEngine.WaitForSeconds(1.5f);
		UnityEngine.Screen.showCursor = false;
		UnityEngine.Application.LoadLevel("Loading");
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
	/// Saves the video settings currently in effect when the panel closes, not a separate pending
	/// choice; fullscreen is stored as 1 or 0.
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
	/// Volumes are saved only here, so leaving the game without pressing Back discards slider
	/// changes made since the last save.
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
