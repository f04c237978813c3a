/*
 * Drives a flying enemy that patrols horizontally, swoops at the player and climbs back. Update
 * moves it along x and either starts Dive when the player is within 10 units horizontally, or,
 * with noDive set, starts a single ForwardCharge once the player is vertically close. Dive, Attack
 * and Rotation hand control to one another through the shared flags diving, attacking, canMove,
 * canRotate and diveRotation, in the order dive, strafe, climb, turn. OnTriggerEnter deals damage
 * at most once per dive and then ends the swoop early. It also flashes the mesh when bullets or
 * explosions hit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Screamer : MonoBehaviour 
{
	/// <summary>
	/// Shield damage applied to the player's PlayerStats on contact.
	/// </summary>
	public int damage = 10;
	public float flySpeed = 4;
	public float landOffset = 5;
	public float strafeDistance = 10;
	/// <summary>
	/// When set, the enemy never dives and instead hovers until the player is within
	/// noDiveAggroDistance vertically.
	/// </summary>
	public bool noDive;
	public bool noDiveReturn;
	public bool noDiveFaceRight;
	public float noDiveAggroDistance = 2;
	/// <summary>
	/// Selects the contact branch in OnTriggerEnter for a player collider whose grandparent is
	/// tagged Player, instead of the root.
	/// </summary>
	public bool onElevator;
	public float diveTime = 1;
	/// <summary>
	/// When set, the enemy ignores leftLimit and rightLimit and never edge-turns.
	/// </summary>
	public bool oneWay;
	public float leftLimit;
	public float rightLimit;
	
	public GameObject deathEffect;
	public GameObject target;
	public bool attacked;
	/// <summary>
	/// Set from outside, by ScreamerVisible, when the mesh becomes visible; Update does nothing
	/// until it is true.
	/// </summary>
	public bool canAttack;

	public Color damageColor;
	
	
	
	private LayerMask layerMaskLevel;
	private LayerMask layerMaskPlayer;
	
	private bool attacking;
	private bool diving;
	
	private AnimationState idleTail;
	private AnimationState idleFeet;
	
	private float originalAltitude;
	private bool dead;
	
	private float distanceToGround;
	
	private bool hitPlayer;
	
	private bool canRotate;
	private bool playedAnimation;
	private bool canMove = true;
	
	/// <summary>
	/// Signed working copies of the public tuning values: positive while facing y=270 (moving
	/// toward -x), negated while facing y=90.
	/// </summary>
	private float flySpeed2;
	private float landOffset2;
	private float strafeDistance2;
	
	private float postLead = 10;
	private float postLead2;
	
	private bool diveRotation;
	
	private bool didDamage;
	
	private bool hitLevel;
	
	private bool canEdgeRotate = true;
	private bool edgeRotation;
	
	private GameObject mesh;
	private Color originalColor;
	
	
	// Use this for initialization
	public virtual void Start () 
 	{
		// Requires an object tagged Player and a child named "Mesh".
		target = GameObject.FindWithTag("Player");
		
		originalAltitude = transform.position.y;
		
		mesh = transform.Find("Mesh").gameObject;
		originalColor =  mesh.renderer.material.color;
		
		animation["Flap"].speed = 1.5f;
		animation["Attack"].speed = 1.5f;
		animation["Attack2"].speed = 1.5f;
		
		idleTail = animation["Idle_Tail"];
		// Tail and feet clips blend on layers 1 and 2 over the flap, and Attack2 and Attack take
		// those same layers, so each attack clip replaces one idle clip.
		idleTail.layer = 1;
		idleTail.blendMode = AnimationBlendMode.Blend;
		
		idleFeet = animation["Idle_Feet"];
		idleFeet.layer = 2;
		idleFeet.blendMode = AnimationBlendMode.Blend;
		
		animation["Attack2"].layer = 1;
		animation["Attack"].layer = 2;
		
		// Bit masks for physics layer 8, which the raycasts treat as the level, and layer 10,
		// treated as the player.
		layerMaskLevel = 1 << 8;
		layerMaskPlayer = 1 << 10;
		
		flySpeed2 = flySpeed;
		landOffset2 = landOffset;
		strafeDistance2 = strafeDistance;
		postLead2 = postLead;
		
		// Starts the enemy moving toward +x. landOffset2 and postLead2 keep their positive values
		// until the first turn.
		if (noDiveFaceRight)
		{
			flySpeed2 = -flySpeed;
			strafeDistance2 = -strafeDistance;
		}
	}
	
	public virtual void  Update ()
	{
		if (!dead && canAttack && !CarController.playerDead)
		{
			if (!playedAnimation)
			{
				Idle();
				playedAnimation = true;
				AudioController.Play("ScreamerAggro", gameObject.transform);
			}
			
			if (canMove)
			{
				Vector3 position = transform.position;
				// With flySpeed2 = 4 the x position falls by 4 units per second; a negated value
				// moves it right.
				position.x -= flySpeed2 * Time.deltaTime;
				transform.position = position;
				
				if (!oneWay && canEdgeRotate)
				{
					// EdgeRotation clears canEdgeRotate at once, so crossing a limit starts one
					// turn, and turning is allowed again only after the enemy is back inside the
					// limits.
					if (transform.position.x <= leftLimit || transform.position.x >= rightLimit)
						StartCoroutine(EdgeRotation());
				}
			}
			
			if (!noDive)
			{
				// Dives happen only strictly between the limits, unless oneWay is set.
				if ((oneWay || ((transform.position.x <= leftLimit) == false && (transform.position.x >= rightLimit) == false)))
				{
					if (!oneWay)
					{
						canEdgeRotate = true;
						
						if (canRotate && !edgeRotation)
							StartCoroutine(Rotation());
					}
					
					if (!diving)
					{	
						if (!(Mathf.Abs((target.transform.position - transform.position).x) > 10))
						{
							RaycastHit hit = new RaycastHit();
							
							
							// Needs ground on layer 8 within 20 units below. With ground 6 units
							// down, distanceToGround becomes 5.5, so the dive ends half a unit
							// above it.
							if (Physics.Raycast (transform.position, -Vector3.up, out hit, 20, layerMaskLevel))
							{
							      distanceToGround = hit.distance - 0.5f;
							      
							      StartCoroutine(Dive());
							}
						}
					}
				}
				
				if (diving && !attacking)
				{
					Vector3 fwd = transform.TransformDirection (Vector3.forward);
					// The ray starts 2 units above the pivot and looks 20 units forward for layer
					// 10, so the strafe can start before the dive finishes.
					if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), fwd, 20, layerMaskPlayer))
						StartCoroutine(Attack());
				}
			}
			else
			{
				if (!attacked)
				{
					// Holds the enemy in place each frame until a charge begins; ForwardCharge
					// restores movement afterwards.
					canMove = false;
					
					// Fires once: ForwardCharge sets attacked before its first yield, which stops
					// any further start from Update.
					if (!( Mathf.Abs((target.transform.position - transform.position).y) > noDiveAggroDistance))
						StartCoroutine(ForwardCharge());
				}
			}
		}
	}
	
	/// <summary>
	/// Turns to face the target. A target level with the enemy counts as left. When not called from
	/// a dive, it clears diving and attacking after the one-second turn, which lets Update start a
	/// new dive.
	/// </summary>
	public virtual IEnumerator Rotation()
	{
		canRotate = false;
		
		if (!(target.transform.position.x - transform.position.x > 0))
		{
			iTween.RotateTo(gameObject, iTween.Hash("y",270, "time", 1));
			
			flySpeed2 = flySpeed;
			landOffset2 = landOffset;
			strafeDistance2 =strafeDistance;
			postLead2 = postLead;
			
			if (!diveRotation)
			{
				yield return new WaitForSeconds(1);
				diving = false;
				attacking = false;
			}
		}
		else
		{
			iTween.RotateTo(gameObject, iTween.Hash("y",90, "time",1));
			
			flySpeed2 = -flySpeed;
			landOffset2 = -landOffset;
			strafeDistance2 =-strafeDistance;
			postLead2 = -postLead;
			
			if (!diveRotation)
			{
				yield return new WaitForSeconds(1);
				diving = false;
				attacking = false;
			}
		}
	}
	
	/// <summary>
	/// Turns back at a limit and, after one second, clears the dive state even if no dive was
	/// running.
	/// </summary>
	public virtual IEnumerator EdgeRotation()
	{
		canEdgeRotate = false;
		edgeRotation = true;
		
		if (!(transform.position.x < rightLimit))
		{	
			iTween.RotateTo(gameObject, iTween.Hash("y",270, "time", 1));
			
			flySpeed2 = flySpeed;
			landOffset2 = landOffset;
			strafeDistance2 = strafeDistance;
			postLead2 = postLead;
		}
		else if (!(transform.position.x > leftLimit))
		{
			iTween.RotateTo(gameObject, iTween.Hash("y", 90, "time", 1));
			
			flySpeed2 = -flySpeed;
			landOffset2 = -landOffset;
			strafeDistance2 =-strafeDistance;
			postLead2 = -postLead;
		}
		
		yield return new WaitForSeconds(1);
		
		diving = false;
		attacking = false;
	}
		
	/// <summary>
	/// Descends over diveTime to distanceToGround below and landOffset2 past the target's x, then
	/// starts Attack unless the forward raycast or a level hit already did.
	/// </summary>
	public virtual IEnumerator Dive()
	{
		diving = true;
		didDamage = false;
		
		hitLevel = false;
		
		// Marks the Rotation started below as dive-driven, so it only sets direction and leaves
		// diving set.
		diveRotation = true;
		edgeRotation = false;
		StartCoroutine(Rotation());
		
		canMove = false;
		
		hitPlayer = false;
		
		animation.CrossFade("Attack");
		animation.CrossFade("Attack2");

		AudioController.Play("ScreamerAttack", gameObject.transform);
		
		iTween.MoveTo(gameObject, 
			iTween.Hash("y", transform.position.y - distanceToGround, "x", target.transform.position.x + landOffset2, "easetype", "linear", "time", diveTime));
		
		yield return new WaitForSeconds(diveTime);
		
		if (!attacking && !CarController.playerDead)
			StartCoroutine(Attack());
	}
	
	public virtual IEnumerator Attack()
	{
		attacking = true;
		attacked = true;
		
		// Strafes to strafeDistance2 short of the target's current x. With strafeDistance 10 while
		// facing y=270, it ends 10 units toward -x of the player.
		iTween.MoveTo(gameObject, 
			iTween.Hash("x", target.transform.position.x - strafeDistance2, "easetype", "linear", "time", 1));
		
		yield return new WaitForSeconds(1);
		
		// When the player was hit, OnTriggerEnter runs the climb instead. Otherwise this returns
		// to the start altitude, re-enables movement, and then allows the next turn toward the
		// player.
		if (!hitPlayer && !CarController.playerDead)
		{
			Idle();
			
			iTween.MoveTo(gameObject, 
				iTween.Hash("y", originalAltitude, "x", transform.position.x - landOffset2, "easetype", "linear", "time", diveTime));
			
			yield return new WaitForSeconds(diveTime);
			
			canMove = true;
			diveRotation = false;
			
			yield return new WaitForSeconds(1);
			
			canRotate = true;
		}
	}
	
	/// <summary>
	/// Same strafe as Attack, but at the current altitude and without a climb afterward.
	/// </summary>
	public virtual IEnumerator ForwardCharge()
	{
		attacked = true;
		animation.CrossFade("Attack");
		animation.CrossFade("Attack2");

		AudioController.Play("ScreamerAttack", gameObject.transform);
		
		iTween.MoveTo(gameObject, 
			iTween.Hash("x", target.transform.position.x - strafeDistance2, "easetype", "linear", "time", 1));
		
		yield return new WaitForSeconds(1);
		 
		if (!hitPlayer && !CarController.playerDead)
		{
			Idle();
			canMove = true;
		}
	}
	
	public virtual void Idle()
	{
		animation.CrossFade("Flap");
		animation.CrossFade("Idle_Tail");
		animation.CrossFade("Idle_Feet");
		
		if (noDive)
		{
			// Hovering noDive enemies bob 1 unit up and down in a continuous ping-pong loop.
			iTween.MoveBy(gameObject, iTween.Hash("y", 1, "easetype", "linear", "time", 1, "looptype", "pingpong"));
		}
	}

	
	/// <summary>
	/// Plays the death sound, spawns deathEffect at the current position and destroys the enemy.
	/// </summary>
	public virtual void Death()
	{
		AudioController.Play("ScreamerDeath");

		dead = true;
		
		Instantiate(deathEffect, transform.position, Quaternion.identity);
		
		Destroy(gameObject);
	}
	
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		// didDamage is cleared only in Dive, so a swoop damages at most once. A noDive enemy never
		// calls Dive, so it damages at most once in total.
		if (!onElevator && other.collider.transform.root.tag == "Player" && !didDamage)
		{
			((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage(damage);
			didDamage = true;
			hitPlayer = true;
			
			animation.CrossFade("Flap");
			animation.CrossFade("Idle_Tail");
			animation.CrossFade("Idle_Feet");
			
			yield return new WaitForSeconds(0.2f);
			
			if (!noDive)
			{
				// Climbs to the start altitude at postLead2 short of the player's x, then follows
				// the same recovery as Attack.
				iTween.MoveTo(gameObject, 
					iTween.Hash("y", originalAltitude, "x", target.transform.position.x - postLead2, "easetype", "linear", "time", diveTime));
				
				yield return new WaitForSeconds(diveTime);
			}
			
			canMove = true;
			diveRotation = false;
			
			yield return new WaitForSeconds(1);
			
			canRotate = true;
		}
		else if (onElevator && other.gameObject.layer == 10 && other.collider.transform.parent.parent.tag == "Player" && !didDamage)
		{
			((PlayerStats)other.collider.transform.parent.parent.GetComponent(typeof(PlayerStats))).TakeShieldDamage(damage);
			didDamage = true;
			hitPlayer = true;
			
			yield return new WaitForSeconds(0.1f);
			
			// Cancels the running dive tween, turns to y=270 and flies off at 1.5 times flySpeed.
			iTween.Stop(gameObject);
			
			iTween.RotateTo(gameObject, iTween.Hash("y", 270, "time", 0.5f));
			
			canMove = true;
			
			flySpeed2 = flySpeed * 1.5f;
			landOffset2 = landOffset;
			strafeDistance2 = strafeDistance;
			postLead2 = postLead;
		}
		
		else if (!noDive && other.gameObject.layer == 8 && !hitLevel)
		{
			hitLevel = true;
			
			if (!attacking)
				StartCoroutine(Attack());
		}
		
		
		// Runs after any branch above, so a bullet that also matches another branch still flashes
		// the mesh for 0.1 seconds.
		if (!dead && (other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("PlayerExplosion")))
		{
			mesh.renderer.material.color = damageColor;
			
			yield return new WaitForSeconds(0.1f);
			
			mesh.renderer.material.color = originalColor;
		}
	}
}
