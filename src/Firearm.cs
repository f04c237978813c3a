/*
 * Reads the fire button each frame and, when the cooldown and ammo allow, takes a projectile from
 * the "Projectiles" pool and pushes it along the player's facing. A fresh press may fire again
 * after fireRate; holding the button repeats only after holdDownFireRate. The ammo count lives on
 * an Ammo component of the PrimaryWeapon-tagged object, and every counted shot also rewrites the
 * HUD ammo label. Start must run first, since Update and Fire use the ammo and label references it
 * looks up.
 */
using UnityEngine;
using System.Collections;

public class Firearm : MonoBehaviour {
	public Transform projectile;
	public float fireRate = 0.3F;
	public float holdDownFireRate = 0.4F;
	public float projectileSpeed = 3000;
	public bool useAmmo = true;
	public Transform casing;
	public Transform casingSpawn;
	private Ammo ammo;
	private GameObject player;
	/// <summary>
	/// Gates repeat shots while the button is held; set on every shot to now + holdDownFireRate.
	/// </summary>
	private float nextFire;
	/// <summary>
	/// Gates fresh presses; set on every shot to now + fireRate.
	/// </summary>
	private float nextFire2;
	public Transform[] bulletSpawn;
	public bool chainGun;
	public bool highExplosiveGun;
	public bool regularGun;
	public bool spreader;
	public GameObject muzzleFlash;
	private UILabel ammoUI;

	public void  Start (){
		ammo = (Ammo)GameObject.FindWithTag("PrimaryWeapon").GetComponent(typeof(Ammo));
		player = GameObject.FindWithTag("Player");
		ammoUI = (UILabel)GameObject.Find("UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text").GetComponent(typeof(UILabel));
	}
	
	public void  Update (){
		if (!CarController.playerDead){
			// Example with the defaults: a shot at t = 1.0 sets nextFire2 = 1.3 and nextFire =
			// 1.4, so a new press can fire after 1.3 but holding must wait past 1.4.
			if (Input.GetButtonDown("Fire1") && Time.time > nextFire2 && !PauseMenu.paused){
				if (ammo.curAmmo > 0 || ammo.infiniteAmmo){
					nextFire = Time.time + holdDownFireRate;
					nextFire2 = Time.time + fireRate;
					Fire();
				}
			}else{
				if (Input.GetButton("Fire1") && Time.time > nextFire && !PauseMenu.paused){
					if (ammo.curAmmo > 0 || ammo.infiniteAmmo){
						nextFire = Time.time + holdDownFireRate;
						nextFire2 = Time.time + fireRate;
						Fire();
					}
				}
			}
		}
	}
	
	public void  Fire (){
		Transform clone = null;
		Transform cloneCasing = null;
		if (chainGun){
			// Random.Range with int bounds excludes the upper bound, so any barrel in bulletSpawn
			// can be picked; the other gun types spawn at this transform.
			clone = PoolManager.Pools["Projectiles"].Spawn(projectile, bulletSpawn[Random.Range(0, bulletSpawn.Length)].position, transform.rotation);
			AudioController.Play("MachineGunFire");
		}else{
			if (highExplosiveGun){
				AudioController.Play("GrenadeFire");
			}else{
				if (regularGun){
					AudioController.Play("PistolFire");
				}else if (spreader){
					AudioController.Play("RevolverFire");
				}
			}
			clone = PoolManager.Pools["Projectiles"].Spawn(projectile, transform.position, transform.rotation);
		}
		// z is forced to 0 and roll to 90 degrees on every shot, whatever the spawn point holds.
		clone.transform.position = new Vector3(clone.transform.position.x, clone.transform.position.y, 0);
		clone.transform.rotation = Quaternion.Euler(clone.transform.rotation.eulerAngles.x, clone.transform.rotation.eulerAngles.y, 90);
		if (muzzleFlash){
			StartCoroutine(MuzzleFlash());
		}
		// Yaw 270 or 90 follows CarController.rotatedLeft, so the clone's forward, and therefore
		// the force below, points the way the player faces.
		if (CarController.rotatedLeft){
			clone.transform.rotation = Quaternion.Euler(clone.transform.rotation.eulerAngles.x, 270, clone.transform.rotation.eulerAngles.z);
		}else{
			clone.transform.rotation = Quaternion.Euler(clone.transform.rotation.eulerAngles.x, 90, clone.transform.rotation.eulerAngles.z);
		}
		clone.collider.enabled = true;
		// Velocities are cleared before the impulse so a reused pooled projectile does not keep
		// motion from an earlier flight.
		clone.rigidbody.velocity = Vector3.zero;
		clone.rigidbody.angularVelocity = Vector3.zero;
		clone.rigidbody.AddForce(clone.transform.forward * projectileSpeed);
		if (!ammo.infiniteAmmo && useAmmo){
			ammo.curAmmo -= 1;
			// "D2" pads to two digits, e.g. 7 becomes "07".
			ammoUI.text = ammo.curAmmo.ToString("D2");
		}
		if (casing){
			cloneCasing = PoolManager.Pools["Projectiles"].Spawn(casing, casingSpawn.position, Quaternion.identity);
			cloneCasing.rigidbody.velocity = Vector3.zero;
			cloneCasing.rigidbody.angularVelocity = Vector3.zero;
			if (CarController.rotatedLeft){
				// The casing is kicked backward or forward along casingSpawn depending on facing,
				// 250 force units either way.
				cloneCasing.rigidbody.AddForce(casingSpawn.forward * -250);
			}else{
				cloneCasing.rigidbody.AddForce(casingSpawn.forward * 250);
			}
			// The first fade sets alpha to 1 at once, since a pooled casing may come back faded;
			// the second waits 1 s and fades out over 1 s, finishing as the 2 s despawn returns it
			// to the pool.
			iTween.FadeTo(cloneCasing.gameObject, new Hashtable { { "alpha", 1 }, { "time", 0 } });
			iTween.FadeTo(cloneCasing.gameObject, new Hashtable { { "alpha", 0 }, { "delay", 1 }, { "time", 1 } });
			PoolManager.Pools["Projectiles"].Despawn(cloneCasing, 2);
		}
	}
	
	/// <summary>
	/// Shows the muzzle flash object for 0.1 s per shot.
	/// </summary>
	public IEnumerator MuzzleFlash (){
		muzzleFlash.SetActive(true);
		yield return new WaitForSeconds(0.1F);
		muzzleFlash.SetActive(false);
	}
}
