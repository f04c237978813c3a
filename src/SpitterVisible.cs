/*
 * Lets the root Spitter fire only while this renderer is in camera view; on leaving view it also
 * destroys the whole enemy if EnemyStats reports dead.
 */
using UnityEngine;

[System.Serializable]
public class SpitterVisible : MonoBehaviour
{
	public virtual void  Start (){
	}

	public virtual void  OnBecameVisible (){
		( (Spitter)transform.root.GetComponent(typeof(Spitter)) ).canFire = true;
	}
	
	public virtual void  OnBecameInvisible (){
		( (Spitter)transform.root.GetComponent(typeof(Spitter)) ).canFire = false;
		if (( (EnemyStats)transform.root.GetComponent(typeof(EnemyStats)) ).dead) {
			Destroy(transform.root.gameObject);
		}
	}

}
