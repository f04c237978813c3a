/*
 * Switches the weapon HUD by hiding five panels and then showing the one matching the given weapon
 * name; an unrecognised name leaves all of them hidden.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
	public GameObject regularGunHUD;
	public GameObject strongGunHUD;
	public GameObject laserGunHUD;
	public GameObject chainGunHUD;
	public GameObject spreaderGunHUD;
	public GameObject highExplosiveGunHUD;
	
	public void  Start (){
	}
	
	public void  Update (){
	}
	
	public void  SwitchWeaponHUD ( string  name  ){
		regularGunHUD.SetActive(false);
		chainGunHUD.SetActive(false);
		laserGunHUD.SetActive(false);
		spreaderGunHUD.SetActive(false);
		highExplosiveGunHUD.SetActive(false);
		if (name == "Regular Gun"){
			regularGunHUD.SetActive(true);
		}else{
			// "Strong Gun" matches but shows nothing, and strongGunHUD is not touched anywhere in
			// this method.
			if (name == "Strong Gun"){
			}else{
				if (name == "Chain Gun"){
					chainGunHUD.SetActive(true);
				}else if (name == "Laser Gun"){
					laserGunHUD.SetActive(true);
				}else if (name == "Spreader"){
					spreaderGunHUD.SetActive(true);
				}else if (name == "High Explosives Gun"){
					highExplosiveGunHUD.SetActive(true);
				}
			}
		}
	}
}
