/*
 * Flashes the sibling NurbsPath_002 mesh to damageColor for 0.1 s when a Bullet or PlayerExplosion
 * enters this trigger, unless the root Thrasher is dead, then restores the colour read in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ThrasherHitbox : MonoBehaviour
{
	public Color damageColor = new Color();
	private Thrasher thrasher;
	private GameObject mesh;
	private Color originalColor;



	public virtual void  Start (){
		thrasher = (Thrasher)transform.root.GetComponent(typeof(Thrasher));
		mesh = transform.parent.Find("NurbsPath_002").gameObject;
		originalColor = mesh.renderer.material.color;
	}
	
	public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(!thrasher.dead)
			if(other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("PlayerExplosion")){
				mesh.renderer.material.color = damageColor; 
				yield return new WaitForSeconds(0.1f);
				mesh.renderer.material.color = originalColor;
			}
		
	}

}
