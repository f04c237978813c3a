/*
 * Handles what a pooled projectile does on each trigger it hits: damage an enemy or explode,
 * ricochet off deflecting objects, or go back to the "Projectiles" pool.
 */
using UnityEngine;

[System.Serializable]
public class Bullet : MonoBehaviour  {
	public int damage = 25;
	public GameObject explosion;
	public bool explosives = false;
	private int baseDamage;
	
	public virtual void Start () {
		if (explosives == true)
			explosion.GetComponent<PlayerWeaponExplosion>().damage = damage;
		// Keeping the unmodified damage stops the powerup multiplier from compounding over hits.
		// For example, a base of 25 with a modifier of 1.5 gives Floor(37.5) = 37 on every hit.
		baseDamage = damage;
	}

	public virtual void OnTriggerEnter ( Collider other ) {
		if (other.gameObject.CompareTag("Enemy")) {
			if (explosives == false) {
				if (PlayerStats.damagePowerup == true) {
					damage = (int)Mathf.Floor(baseDamage * PlayerStats.damageModifier);
				} else
					damage = baseDamage;
				other.collider.transform.root.SendMessage("TakeDamage", damage);
			} else
				Explode();
			// The bullet is despawned only while it is still active in the hierarchy.
			if (this.gameObject.activeInHierarchy == true)
				PoolManager.Pools["Projectiles"].Despawn(this.transform);
		} else if (other.gameObject.CompareTag("DeflectBullets")) {
			AudioController.Play("Ricochet", this.gameObject.transform);
			// The bullet gets a random x rotation and is then sent backward along its new forward
			// axis at the same speed. Its collider is turned off so it registers no further hits.
			int xAngle = Random.Range(0, 360);
			Quaternion rotation = this.transform.rotation;
			Vector3 angles = rotation.eulerAngles;
			angles.x = xAngle;
			rotation.eulerAngles = angles;
			this.transform.rotation = rotation;
			this.rigidbody.velocity = this.transform.forward * -1 * this.rigidbody.velocity.magnitude;
			this.collider.enabled = false;
		} else if (other.gameObject.CompareTag("DespawnBullets")) {
			if (this.gameObject.activeInHierarchy == true)
				PoolManager.Pools["Projectiles"].Despawn(this.transform);
		} else if (other.gameObject.layer == 8) {
			if (explosives == true)
				Explode();
			if (this.gameObject.activeInHierarchy == true)
				PoolManager.Pools["Projectiles"].Despawn(this.transform);
		}
	}
	
	public virtual void Explode () {
		Instantiate(explosion, transform.position, Quaternion.identity);
	}
}
