/*
 * Lets the root Thrasher attack only while this renderer is in camera view; on leaving view it
 * also destroys the whole enemy if EnemyStats reports dead.
 */
using UnityEngine;

[System.Serializable]
public class ThrasherVisible : MonoBehaviour
{
	
	public virtual void  Start (){
	}
	
	public virtual void  OnBecameVisible (){
		( (Thrasher)transform.root.GetComponent(typeof(Thrasher)) ).canFire = true;
	}
	
	public virtual void  OnBecameInvisible (){
		( (Thrasher)transform.root.GetComponent(typeof(Thrasher)) ).canFire = false;
		if( ((EnemyStats)transform.root.GetComponent(typeof(EnemyStats)) ).dead == true)
		{ 
			Destroy(transform.root.gameObject);
		}
	}
}
