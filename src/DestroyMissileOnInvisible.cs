/*
 * Destroys the missile's root once it leaves every camera view. It first sends DetachParticles if
 * its HomingMissile still holds detachable particles, no level is loading and this object is
 * active.
 */
using UnityEngine;

public class DestroyMissileOnInvisible : MonoBehaviour {
	public virtual void OnBecameInvisible () {
		if (((HomingMissile)transform.root.GetComponent(typeof(HomingMissile))).detatched == false && PlayerStats.levelLoading != true &&  ((HomingMissile)transform.root.GetComponent(typeof(HomingMissile))).canDetatchParticles == true && gameObject.activeInHierarchy == true)
			transform.root.gameObject.SendMessage("DetachParticles");
		Object.Destroy(transform.root.gameObject);
	}
}
