/*
 * Shows a tip window that pauses the game. ShowTip stops music, sets time scale to 0 and
 * PauseMenu.paused, then opens one panel by number and sets its flag. CloseWindow hides every
 * panel and undoes the pause.
 */
using UnityEngine;

[System.Serializable]
public class Tips : MonoBehaviour
{
	public GameObject tipsHUD;
	public GameObject coinsHUD;
	public GameObject relicsHUD;
	public GameObject tabletsHUD;
	public bool commonFlag = false;
	public bool uncommonFlag = false;
	public bool rareFlag = false;

	public virtual void  Start (){
	}
	
	public virtual void  ShowTip ( int tip  ){
		AudioController.PauseMusic(0);
		Time.timeScale = 0;
		PauseMenu.paused = true;
		tipsHUD.SetActive(true);
		// Shows the cursor only when no joystick names are reported.
		if(Input.GetJoystickNames().Length != 0)
			Screen.showCursor = false;
		else
			Screen.showCursor = true;
		// Values other than 1, 2 or 3 open only the tips window; the flags are never cleared in
		// this class.
		if(tip == 1) {
			commonFlag = true;
			coinsHUD.SetActive(true);
		}
		else if(tip == 2) {
			uncommonFlag = true;
			relicsHUD.SetActive(true);
		}
		else if(tip == 3) {
			rareFlag = true;
			tabletsHUD.SetActive(true);
		}
	}
	
	public virtual void  CloseWindow (){
		AudioController.UnpauseMusic(0);
		Screen.showCursor = false;
		coinsHUD.SetActive(false);
		relicsHUD.SetActive(false);
		tabletsHUD.SetActive(false);
		tipsHUD.SetActive(false);
		Time.timeScale = 1.0f;
		PauseMenu.paused = false;
	}
}
