/*
 * Fires projectiles on Fire1 while the player is alive and the game is not paused. A fresh press
 * is allowed fireRate seconds after the last shot, and holding the button fires every
 * holdDownFireRate seconds. Each shot is aimed at y = 90°, placed on z = 0, and flipped when
 * magRims is set.
 */
using System;
using UnityEngine;

[Serializable]
public class RocketLauncher : MonoBehaviour
{
	public 	Transform projectile;
	
	public	float fireRate = 0.3f;
	public	float holdDownFireRate = 0.4f;
	
	public 	AudioClip rocketThrust;
	
	float nextFire;
	float nextFire2;
	
	public	void Update ()
	{
		if (!CarController.playerDead)
		{
			// With the defaults, tapping can fire every 0.3 s but holding only every 0.4 s,
			// because each Fire resets both timers.
			if (Input.GetButtonDown ("Fire1") && Time.time > nextFire2 && !PauseMenu.paused)
			{
				Fire ();
			}
			else if(Input.GetButton("Fire1") && Time.time > nextFire && !PauseMenu.paused) 
			{
				Fire ();
			}
		}
	}
	
	public 	void Fire ()
	{
		nextFire = Time.time + holdDownFireRate;
        nextFire2 = Time.time + fireRate;

		Transform fire = (Transform)Instantiate (projectile, transform.position, Quaternion.identity);
		Quaternion rotation = fire.transform.rotation;
		var rotationVector = rotation.eulerAngles;
		// A y rotation of 90° sets the shot's facing on the play plane.
		rotationVector.y = 90;
		rotation.eulerAngles = rotationVector;
		fire.transform.rotation = rotation;
		
		var positionVector = fire.transform.position;
		// Keeps the shot on the z = 0 plane.
		positionVector.z = 0;
		fire.transform.position = positionVector;
		if(CarController.magRims)
		{
			Quaternion rotation2 = fire.transform.rotation;
			var rotationVector2 = rotation2.eulerAngles;
			// A z rotation of 180° turns the shot's up axis downward, and Rocket moves along its
			// up axis.
			rotationVector2.z = 180;
			rotation2.eulerAngles = rotationVector2;
			fire.transform.rotation = rotation2;
		}
	}
}
