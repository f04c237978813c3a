/*
 * Turns bullet hits on this trigger into damage on the root object's EnemyStats, then destroys the
 * bullet.
 */
using System;
using UnityEngine;

[Serializable]
public class _EnemyHitbox : MonoBehaviour {
	
	public virtual void Start() {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Bullet")) {
			int damage = ((Bullet)other.gameObject.GetComponent(typeof(Bullet))).damage;
			// TakeDamage is a coroutine, so it must run through StartCoroutine.
			StartCoroutine(((EnemyStats)transform.root.gameObject.GetComponent(typeof(EnemyStats))).TakeDamage(damage));
			UnityEngine.Object.Destroy(other.gameObject);
		}
	}
}
