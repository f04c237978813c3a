/*
 * Tracks ammo for the weapon object it sits on and falls back to the default weapon once the ammo
 * is gone. Start finds the HUD ammo label and HUD component by fixed scene paths, reports the
 * active weapon, and caches muzzle flashes from one or three bullet spawn children. Only Update
 * reads curAmmo here.
 */
using UnityEngine;
using System;

		[Serializable]
		public class Ammo : MonoBehaviour {
				public int maxAmmo = 30;
				public int curAmmo = 30;
				public bool infiniteAmmo;
				public GameObject defaultWeapon;
				public bool secondaryWeapon;
				public bool spreader;
				
				private GameObject currentWeapon;
				
				private GameObject muzzleFlash;
				private GameObject muzzleFlash2;
				private GameObject muzzleFlash3;
				
				private UILabel ammoUI;
				private HUD weaponUI;
				
				public virtual void Start () {
					currentWeapon = this.gameObject;
					ammoUI = (UILabel)GameObject.Find("UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text").GetComponent(typeof(UILabel));
					if (defaultWeapon && !defaultWeapon.activeSelf) {
						// D2 pads to two digits, so 7 shows as "07".
						ammoUI.text = curAmmo.ToString("D2");		
					}
					weaponUI = (HUD)GameObject.Find("UI Root (3D)").GetComponent(typeof(HUD));
					weaponUI.SwitchWeaponHUD(currentWeapon.name);
					
					// Secondary weapons cache no flash, so Update hides none for them.
					if ( !secondaryWeapon ) {
						if (spreader) {
							muzzleFlash = ((Firearm)transform.Find("bulletSpawn").GetComponent(typeof(Firearm))).muzzleFlash;
							muzzleFlash2 = ((Firearm)transform.Find("bulletSpawn2").GetComponent(typeof(Firearm))).muzzleFlash;
							muzzleFlash3 = ((Firearm)transform.Find("bulletSpawn3").GetComponent(typeof(Firearm))).muzzleFlash;
						} else {
							muzzleFlash = ((Firearm)transform.Find("bulletSpawn").GetComponent(typeof(Firearm))).muzzleFlash;
						}
					}
				}
				
				public virtual void Update () {
					// With infiniteAmmo set, this never triggers. Otherwise the flashes are hidden
					// first so none stay lit, and disabling this GameObject stops its Update from
					// running again.
					if (curAmmo <= 0 && !infiniteAmmo) {
						if (!spreader && muzzleFlash) {
							muzzleFlash.SetActive(false);
						} else if (spreader && muzzleFlash && muzzleFlash2 && muzzleFlash3) {
							muzzleFlash.SetActive(false);
							muzzleFlash2.SetActive(false);
							muzzleFlash3.SetActive(false);
						}
						currentWeapon.SetActive(false);
						defaultWeapon.SetActive(true);
						ammoUI.text = "><";
						weaponUI.SwitchWeaponHUD(defaultWeapon.name);
					}
				}
		}
