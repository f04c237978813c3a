/*
 * Enables the root Driller once it is rendered, and destroys the root when it leaves view after it
 * has hit the level.
 */
using UnityEngine;

public class DrillerVisible : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	public virtual void OnBecameVisible () {
		((Driller)transform.root.GetComponent(typeof(Driller))).canFire  =  true;
	}
	
	public virtual void OnBecameInvisible () {
		if (((Driller)transform.root.GetComponent(typeof(Driller))).hitLevel == true)
			Object.Destroy(transform.root.gameObject);
	}
}
