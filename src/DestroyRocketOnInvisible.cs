/*
 * Destroys the rocket's root when it goes off screen. It first detaches the particles unless they
 * are already detached, a level is loading or this object is inactive.
 */
using UnityEngine;

public class DestroyRocketOnInvisible : MonoBehaviour {
	public virtual void OnBecameInvisible () {
		if (((Rocket)transform.root.GetComponent(typeof(Rocket))).detatched == false && PlayerStats.levelLoading != true && gameObject.activeInHierarchy == true)
			transform.root.gameObject.SendMessage("DetachParticles");
		Object.Destroy(transform.root.gameObject);
	}
}
