/*
 * Destroys the torpedo's root when it goes off screen, first detaching its particles unless they
 * are already detached or a level is loading.
 */
using UnityEngine;

public class DestroyTorpedoOnInvisible : MonoBehaviour {
	public virtual void OnBecameInvisible () {
		if (((Torpedo)transform.root.GetComponent(typeof(Torpedo))).detatched == false && PlayerStats.levelLoading != true)
			transform.root.gameObject.SendMessage("DetachParticles");
		Object.Destroy(transform.root.gameObject);
	}
}
