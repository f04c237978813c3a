/*
 * Plays a rocket or grenade explosion sound on start and damages an enemy its trigger touches. Its
 * collider is switched off after 0.2 s or right after the first hit. The damage doubles while the
 * damage boost is on.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerWeaponExplosion : MonoBehaviour
{
	public int damage;
	public bool rocketExplosion;
	public bool grenadeExplosion;
	public 	IEnumerator Start ()
	{
		if(rocketExplosion)
			AudioController.Play("RocketExplosion", gameObject.transform);
		else if(grenadeExplosion)
			AudioController.Play("GrenadeExplosion", gameObject.transform);
		
		yield return new WaitForSeconds (0.2f);
		collider.enabled = false;
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag ("Enemy"))
		{	
			if(PlayerStats.damagePowerup)
				damage = (int)Mathf.Floor(damage * PlayerStats.damageModifier);
			other.collider.transform.root.SendMessage ("TakeDamage", damage);
			collider.enabled = false;
		}
	}
}
