/*
 * Drops a mine on each Fire2 press while the player is alive and the game is not paused, at most
 * once per fireRate seconds. The mine is pushed up when CarController.magRims is set and down
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
public class MineLauncher : MonoBehaviour
{
	public Transform projectile;
	public float fireRate = 0.3f;
	public float projectileSpeed = 3000;
	public AudioClip dropMine;
	private float nextFire2;
	public virtual void Update()
	{
		if (!(CarController.playerDead))
		{
			if ((Input.GetButtonDown("Fire2") && !(Time.time <= nextFire2) && !(PauseMenu.paused)))
			{
				Fire();
			}
		}
	}
	public virtual void Fire()
	{
		nextFire2 = Time.time + fireRate;
		var clone = (Transform)Object.Instantiate(projectile, this.transform.position, Quaternion.identity);
		if (CarController.magRims == true)
		{
			clone.rigidbody.AddForce(Vector3.up * projectileSpeed);
		}
		else
		{
			clone.rigidbody.AddForce(Vector3.down * projectileSpeed);
		}
	}
}
