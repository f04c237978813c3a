/*
 * Sets up the end-of-demo screen. Awake applies any saved category volumes, fades in the end
 * music, installs a custom cursor, switches the UI camera to controller input when a joystick is
 * present, and shows the panel. The two public methods open a web page or load the main menu
 * scene.
 */
using System;
using UnityEngine;


[Serializable]
public class EndDemo : MonoBehaviour
{

	public GameObject panel;
	private bool fading;
	private UICamera uiCamera;
	public Texture2D cursorTexture;
	public CursorMode cursorMode;
	public Vector2 hotSpot;
	
	 void Awake (){
			if (PlayerPrefs.HasKey("SfxVolume")){
		AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat("SfxVolume" ) );
			}
			if (PlayerPrefs.HasKey("MusicVolume")){
		AudioController.SetCategoryVolume("Music", PlayerPrefs.GetFloat("MusicVolume" ) );
			}
			if (PlayerPrefs.HasKey("AmbienceVolume")){
		AudioController.SetCategoryVolume("Ambience", PlayerPrefs.GetFloat("AmbienceVolume" ) );
			}
		AudioObject audioObject = AudioController.PlayMusic("EndDemo");
		audioObject.FadeIn(1.0f);
	    // These assignments overwrite whatever cursorMode and hotSpot were set in the inspector.
	    cursorMode = CursorMode.Auto;
	    	hotSpot = new Vector2(2, 1);
	    Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
		// A non-empty joystick name list is taken to mean a controller is connected, so the mouse
		// is disabled and the cursor hidden.
		if (Input.GetJoystickNames().Length != 0){
			uiCamera = (UICamera)transform.Find("Camera").GetComponent(typeof(UICamera));
			uiCamera.useController = true;
			uiCamera.useMouse = false;
			Screen.showCursor = false;
		} else {
			Screen.showCursor = true;
		}
		panel.SetActive(true);
		
		
	}
	
	void Start (){
		
		
	}

	
	
	
   public void GoToWebsite()
    {
        Application.OpenURL("http://www.game-homepage.example");
        
    }
    public void QuitToMainMenu()
    {
        Application.LoadLevel("Main Menu");
    }
}
