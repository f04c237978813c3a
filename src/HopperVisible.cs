/*
 * Sets the root Hopper's canAttack with this renderer's visibility, and destroys the root on
 * leaving view once EnemyStats marks it dead.
 */
using UnityEngine;

public class HopperVisible : MonoBehaviour {
	
	public void  Start (){
	}
	
	public void  OnBecameVisible (){
		((Hopper)transform.root.GetComponent(typeof(Hopper))).canAttack = true;
	}
	
	public void  OnBecameInvisible (){
		((Hopper)transform.root.GetComponent(typeof(Hopper))).canAttack = false;
		if (((EnemyStats)transform.root.GetComponent(typeof(EnemyStats))).dead){
			Destroy(transform.root.gameObject);
		}
	}
}
