/*
 * Creates a brief smash hit area that plays an impact sound, switches off its collider after 0.1 s
 * and deals shield damage at most once.
 */
using UnityEngine;
using System.Collections;

public class HopperSmash : MonoBehaviour {
	public int damage = 10;
	private bool didDamage;

	public IEnumerator  Start (){
		AudioController.Play("HopperImpact", gameObject.transform);
		yield return new WaitForSeconds(0.1F);
		GetComponent<Collider>().enabled = false;
	}
	
	public void  Update (){
	}
	
	public void  OnTriggerEnter ( Collider other  ){
		if (other.collider.transform.root.tag == "Player"){
			if (!didDamage){
				didDamage = true;
				((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage(damage);
			}
		}
	}
}
