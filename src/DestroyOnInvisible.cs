/*
 * Non-bullets are destroyed five seconds after Start, or sooner if they go off screen. Bullets are
 * instead despawned to the Projectiles pool, using the transform three levels up as the pooled
 * instance.
 */
using UnityEngine;

public class DestroyOnInvisible : MonoBehaviour {
	
	public bool bullet = false;
	
	// Use this for initialization
	public virtual void Start () {
		if (bullet == false)
			Object.Destroy(gameObject, 5);
	}
	
	public virtual void OnBecameInvisible () {
		if (bullet == true && gameObject.activeInHierarchy == true)
			PoolManager.Pools["Projectiles"].Despawn(transform.parent.parent.parent);
		else if (bullet == false && gameObject.activeInHierarchy == true)
			Object.Destroy(transform.root.gameObject);
	}
}
