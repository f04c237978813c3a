/*
 * Hurts the player while any player collider overlaps this trigger: one hit on first entry, then
 * one hit per second through InvokeRepeating until every counted collider has left. The
 * ignoreShield setting chooses between the TakeDamage and TakeShieldDamage messages. StopDamage
 * resets the count and cancels the repeating hit.
 */
using UnityEngine;

public class Damage : MonoBehaviour {

	public int damage = 10;
	public bool ignoreShield = true;
	public int colliderCount;
	
	private bool didDamage = false;
	
	private bool activeShield = false;
	
	private GameObject player;
	
	// Use this for initialization
	public virtual void Start () {
		player = GameObject.FindWithTag("Player");
	}
	
	public virtual void OnTriggerEnter ( Collider other   ){
		if (other.collider.transform.root.tag == "Player")
		{
				// The collider tagged PlayerShield is left out of the count, so only body
				// colliders decide when contact has ended.
				if (!other.gameObject.CompareTag("PlayerShield"))
					colliderCount++;
				
				if (didDamage == false)
				{
						if (ignoreShield == true)
							other.collider.transform.root.gameObject.SendMessage("TakeDamage", damage);
						else
							other.collider.transform.root.gameObject.SendMessage("TakeShieldDamage", damage);
						InvokeRepeating("SendDamage", 1, 1);
						didDamage = true;
				}
				
				Debug.Log("Enter: " + colliderCount);
		}
		
	}
	
	public virtual void OnTriggerExit ( Collider other   ){
		if (other.collider.transform.root.tag == "Player")
		{
				// After StopDamage the count is already 0, so an exit leaves it there.
				if (!other.gameObject.CompareTag("PlayerShield") && colliderCount > 0)
					colliderCount--;
				
				// For example, two colliders enter and the count is 2. After one exits it is 1 and
				// damage continues, and the second exit reaches 0 and stops it.
				if (colliderCount == 0)
				{
						didDamage = false;
						CancelInvoke("SendDamage");
				}
				
				Debug.Log("Exit: " + colliderCount);
		}
		
	}
	
	public virtual void StopDamage (){
		colliderCount = 0;
		didDamage = false;
		CancelInvoke("SendDamage");
	}
	
	public virtual void SendDamage (){
		if (ignoreShield == true)
			player.gameObject.SendMessage("TakeDamage", damage);
		else
			player.gameObject.SendMessage("TakeShieldDamage", damage);
	}
}
