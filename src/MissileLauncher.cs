/*
 * Fires missiles on Fire1. A fresh press is limited by fireRate and holding the button repeats at
 * holdDownFireRate, and every shot restarts both timers. Each missile spawns on the z = 0 plane,
 * facing one way or the other depending on CarController.magRims.
 */
using UnityEngine;

[System.Serializable]
public class MissileLauncher : MonoBehaviour
{
	public Transform projectile;
	public float fireRate = 0.3f;
	public float holdDownFireRate = 0.4f;
	public AudioClip rocketThrust;
	private float nextFire;
	private float nextFire2;
	public virtual void Update()
	{
		if (!(CarController.playerDead))
		{
			// With the defaults, a new tap can fire 0.3 s after the last shot, but holding the
			// button fires only every 0.4 s.
			if ((Input.GetButtonDown("Fire1") && !(Time.time <= nextFire2) && !(PauseMenu.paused)))
			{
				Fire();
			}
			else if ((Input.GetButton("Fire1") && !(Time.time <= nextFire) && !(PauseMenu.paused)))
			{
				Fire();
			}
		}
	}
	public virtual void Fire()
	{
		nextFire = Time.time + holdDownFireRate;
		nextFire2 = Time.time + fireRate;
		var clone = (Transform)Object.Instantiate(projectile, this.transform.position, this.transform.rotation);
		var position = clone.transform.position;
		position.z = 0;
		clone.transform.position = position;
		if (CarController.magRims == true)
		{
			var angles = new Vector3(90, 90, 0);
			var rotation = clone.transform.rotation;
			rotation.eulerAngles = angles;
			clone.transform.rotation = rotation;
		}
		else
		{
			var angles = new Vector3(270, 90, 0);
			var rotation = clone.transform.rotation;
			rotation.eulerAngles = angles;
			clone.transform.rotation = rotation;
		}
	}
}
