/*
 * Makes a ceiling enemy that idles until the player is within a horizontal range and below it.
 * Update opens its eyes inside alertDistance and starts Attack inside aggroDistance. Because
 * attacking then stays true, it attacks only once. Attack shows the horns, waits, enables the ring
 * and trails, drops the body and spins it. Trigger contacts apply shield damage once, register a
 * hit on the level, and flash a colour when struck by the player's fire.
 */
using UnityEngine;
using System.Collections;

public class Driller : MonoBehaviour {
	
	/// <summary>
	/// DrillerVisible sets this to true once the driller is rendered, and until then Update does
	/// nothing.
	/// </summary>
	public bool canFire = false;
	public float alertDistance = 10.0f;
	public float aggroDistance = 6.0f;
	public float velocity = 12.0f;
	public int damage = 10;
	public bool hitLevel = false;
	public GameObject deathEffect;
	public GameObject hitGroundEffect;
	public Color damageColor;
	
	private GameObject target;
	
	private bool attacking = false;
	
	private Transform horns;
	
	private Transform eyelids;
	private Transform ring;
	
	private Transform trail;
	private Transform trail2;
	
	private bool alerted = false;
	private bool didDamage = false;
	
	private bool dead = false;
	
	private GameObject mesh;
	private Color originalColor;
	
	// Use this for initialization
	public virtual void Start () {
		target = GameObject.FindWithTag("Player");
		mesh = transform.Find("Body").gameObject;
		originalColor = mesh.renderer.material.color;
		horns = transform.Find("Horns");
		eyelids = transform.Find("Eyelids");
		ring = transform.Find("Ring");
		trail = transform.Find("Armature/Bone_002/Trail");
		trail2 = transform.Find("Armature/Bone_002/Trail2");
		
		animation["Attack"].speed = 2;
		animation["Idle"].speed = 2;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (dead == false)
		{
			if (canFire == true && attacking == false)
			{
				animation.Play("Idle");
				// Only horizontal distance counts, and the player must also be lower than the
				// driller. For example, with the driller at x 20 and the player at x 12 the
				// distance is 8, which alerts it at the default range of 10 but is outside the
				// aggro range of 6.
				if (alerted == false && Mathf.Abs((target.transform.position - transform.position).x) <= alertDistance && target.transform.position.y < transform.position.y)
				{
						alerted = true;
						eyelids.gameObject.SetActive(false);
				}
				else if (alerted == true && Mathf.Abs((target.transform.position - transform.position).x) > alertDistance)
				{
						alerted = false;
						eyelids.gameObject.SetActive(true);
				}
				
				if (Mathf.Abs((target.transform.position - transform.position).x) <= aggroDistance && target.transform.position.y < transform.position.y)
				{
						StartCoroutine(Attack());
				}
			}
		}
	}
	
	public virtual IEnumerator Attack (){
		attacking = true;
		AudioController.Play("DrillerAttack", gameObject.transform);
		animation.Play("Attack");
		horns.gameObject.SetActive(true);
		// The 0.4 second wait lets the attack animation play before the fall begins.
		yield return new WaitForSeconds(0.4f);
		if (ring)
			ring.gameObject.SetActive(true);
		if (trail && trail2)
		{
			trail.gameObject.SetActive(true);
			trail2.gameObject.SetActive(true);
		}
		// Only the y component is replaced, so any sideways velocity is kept. With the default
		// value the fall starts at 12 units per second downward.
		Vector3 fallVelocity = rigidbody.velocity;
		fallVelocity.y = -velocity;
		rigidbody.velocity = fallVelocity;
		iTween.RotateBy(gameObject, iTween.Hash("y",1, "time",0.25f, "easetype","linear", "looptype","loop"));
	}
	
	public virtual void Death (){
		AudioController.Stop("DrillerAttack");
		AudioController.Play("DrillerDeath");
		dead = true;
		Instantiate(deathEffect, transform.position, Quaternion.identity);
		Object.Destroy(gameObject);
	}
	
	public virtual IEnumerator OnTriggerEnter ( Collider other   ){
		if (other.collider.transform.root.tag == "Player" && didDamage == false)
		{
				((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage(damage);
				didDamage = true;
		}
		
		// Layer 8 is treated as level geometry. Setting hitLevel lets DrillerVisible destroy the
		// driller once it is off screen, and the ground effect is raised 0.2 units above the
		// driller's position.
		if (other.gameObject.layer == 8)
		{
				AudioController.Play("DrillerImpact");
				AudioController.Stop("DrillerAttack");
				hitLevel = true;
				GameObject groundEffect  =  (GameObject)Instantiate(hitGroundEffect, transform.position, Quaternion.identity);
				Vector3 groundPosition = groundEffect.transform.position;
				groundPosition.y = groundEffect.transform.position.y + 0.2f;
				groundEffect.transform.position = groundPosition;
		}
		
		// The colour is restored after 0.1 seconds, which gives a brief hit flash.
		if (dead == false && (other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("PlayerExplosion")))
		{
				mesh.renderer.material.color = damageColor;
				yield return new WaitForSeconds(0.1f);
				mesh.renderer.material.color = originalColor;
		}
	}
}
