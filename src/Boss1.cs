using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Boss1 : MonoBehaviour
{
	public int phase1FrontBladeDamage = 20; // this calculates how much damage the player will take if they are hit by Boss 1
	public float phase1ChargeSpeed = 15.0f;
	public float walkSpeed = 8.0f;
	public float recoverTime = 3.0f; // this determines how long it takes Boss1 to recover after getting off a wall
	
	public int phase2FrontBladeDamage = 30; // this calculates how much damage the player will take if they are hit by Boss 1
	public float phase2ChargeSpeed = 17.0f;
	
	public int phase = 1; // what phase is the boss?
	
	public Transform platform; // the platform prefab
	public Color enrageColor; // when Boss1 is enraged we change his mesh's color to this
	public GameObject damageCollider; // when Boss1 is dazed we enable the player inflict damage and make him take more damage. this is a child of Boss1 that has the "Damage" script attached to it
	public Transform[] platforms; // this holds all the platforms Boss1 must jump off to recover
	public GameObject platformEffect; // the effect of the platform blowing up
	
	public bool canMove; // used to make the boss move
	public bool bossResetting; // used when the player dies to stop platforms from spawning
	
	public GameObject leftSteam;
	public GameObject rightSteam;
	public GameObject leftPawDust;
	public GameObject rightPawDust;
	
	public GameObject dazedEffect; // the effect that surrounds Boss1 while he is dazed
	
	private Vector3[] platformPos; // this is the spawn positions of all the platforms. we use the x value only
	
	private bool dead; // check if Boss1 is dead
	private bool didDamage = false; // making sure the boss only does damage once
	private float direction = -1; // the direction Boss1 charges in
	private float recoverTimeCount; // a time instance, which is how long the boss is dazed for
	private bool phaseTransition; // check if the boss is transitioning into phase two
	public EnemyStats health; // reference to the enemy stat script to get his health
	private bool charging; // Boss1 is charging
	private bool recover; // Boss1 is recovering
	private bool platformSpawned = false; // we are making sure the platforms that need to spawn for the boss to recover only spawn in once and not over and over - so we check if its been spawned before
	private bool firstChargeSet = true; // means, has boss1 already done a round trip charge
	private bool firstTransitionCharge = true; // means, has boss1 already done a round trip charge since hes been in phase 2
	private bool introduction = true; // it is true, if the boss hasnt destroyed any platforms yet (when the boss reaches one side of the arena for the first time at the start of the fight - we dont want extra platforms blowing up)
	private bool pawing = false; // a flag to say, charge into this side please
	private Transform boss1; // the boss object
	private GameObject mesh; // the boss mesh
	private bool chargeAnimationFlag = false; // its in a charge or not flag
	private bool walkAnimationFlag = false; // its in a walk or not flag
	private Transform tempPlatform; // our platform prefab
	private BossArena bossArena; // reference to the boss arena
	private EnemyStats enemyStats; // reference to the enemystats
	private Vector3 originalPosition; // we keep track of used for resetting
	private Quaternion originalRotation; // we keep track of used for resetting
	private Color originalColor; // we keep track of used for resetting
	private GameObject leftCollider; // this is the trigger collider on the left of the arena
	private GameObject rightCollider; // this is the trigger collider on the right of the arena
	private float chargeSpeed; // this holds the charge speed, used for when boss1 is in phase1 or phase2
	private int frontBladeDamage; // this holds the front blade damage, used for when boss1 is in phase1 or phase2
	private LootTable loot; // boss1 loot table
	private bool dropLoot1 = false; // only drop loot once
	private bool dropLoot2 = false; // only drop loot once
	private bool dropLoot3 = false; // only drop loot once
	private bool dropLoot4 = false; // only drop loot once
	
	public virtual void Start()
	{
		// get references
		this.bossArena = ((BossArena)GameObject.Find("BossArenaController").GetComponent(typeof(BossArena)));//gets script component from the BossArenaController
		this.loot = ((LootTable)this.GetComponent(typeof(LootTable)));
		// for resetting purposes
		this.originalPosition = this.transform.position;
		this.originalRotation = this.transform.rotation;
		// for recovering
		this.recoverTimeCount = this.recoverTime;
		// getting components and gameobject
		this.health = ((EnemyStats)this.GetComponent(typeof(EnemyStats)));
		this.mesh = this.transform.Find("Boss1Model/Cube_010").gameObject;
		this.originalColor = this.mesh.renderer.material.color; // keep track for resetting
		this.enemyStats = ((EnemyStats)this.GetComponent(typeof(EnemyStats)));
		this.boss1 = this.transform.Find("Boss1Model");
		// controlling animations
		this.boss1.animation["Charge"].speed = 1.5f;
		this.boss1.animation["Walk"].speed = 1.2f;
		this.boss1.animation["DazedFall"].speed = 2;
		// A high layer with additive blending lets DazedFall play over Charge, Walk or Death
		// without replacing them. A negative speed with time set to the clip length plays it
		// backwards, as the upright pose.
		this.boss1.animation["DazedFall"].layer = 10;
		this.boss1.animation["DazedFall"].blendMode = AnimationBlendMode.Additive;
		this.leftCollider = this.bossArena.gameObject.transform.parent.transform.Find("LeftCollider").gameObject;
		this.rightCollider = this.bossArena.gameObject.transform.parent.transform.Find("RightCollider").gameObject;
		// steam/dust effects
		this.leftSteam.particleEmitter.emit = false;
		this.rightSteam.particleEmitter.emit = false;
		// setting charge/enrage values
		this.chargeSpeed = this.phase1ChargeSpeed;
		this.frontBladeDamage = this.phase1FrontBladeDamage;
		// getting stored platform positions for resetting purposes
		platformPos = new Vector3[6];
		// platformPos is fixed at six slots and SpawnPlatforms reads indices 0 to 5, so the
		// platforms array needs six entries; more than six throws here.
		for (var i = 0; i < platforms.Length; i++)
		{
			platformPos[i] = platforms[i].position;
		}
	}
	
	public virtual void Update()
	{
		// he is active in the scene and we can move him?
		if (this.canMove == true && this.dead == false)
		{
			// boss1 has passed first phase mark and is in the transition
			if (this.phaseTransition == false && this.health.curEnemyHealth <= this.health.maxEnemyHealth * 0.5f)
			{
				// Clearing charging and recover freezes the Update state machine. The transition
				// coroutine restarts movement through Recover when the enrage animation ends.
				this.charging = false;
				this.recover = false;
				// starts transition
				this.StartCoroutine(this.PhaseTransition());
				this.phase = 2; // set him to second phase
				this.chargeSpeed = this.phase2ChargeSpeed; // phase 2 charge speed
				this.frontBladeDamage = this.phase2FrontBladeDamage; // phase 2 front blade damage
			}
			// boss1s health is below 0 - he is dead
			if (this.dead == false && this.health.curEnemyHealth <= 0)
			{
				this.dead = true; // yes, he is dead
				this.dazedEffect.SetActive(false); // turn off the dazed effect
				// play the dazed fall animation in reverse
				this.boss1.animation["DazedFall"].speed = -2;
				this.boss1.animation["DazedFall"].time = this.boss1.animation["DazedFall"].length;
				this.boss1.animation.Play("DazedFall");
				// play a roar
				AudioController.Play("BeastDeath");
				// play the death animation
				this.boss1.animation.CrossFade("Death");
				// remove abilty to hit char with wall
				this.leftCollider.SetActive(false);
				this.rightCollider.SetActive(false);
				// end the fight and open the next level - do result script
				this.bossArena.StartEndSequence();
			}
			// if boss1s health is below a given healthpoint - drop loot
			// make sure he is alive to be able to drop loot
			if (this.dead == false && this.dropLoot1 == false && this.health.curEnemyHealth <= this.health.maxEnemyHealth * 0.2f)
			{
				this.StartCoroutine(this.SendPowerup());
				this.dropLoot1 = true;
			}
			else
			{
				if (this.dead == false && this.dropLoot2 == false && this.health.curEnemyHealth <= this.health.maxEnemyHealth * 0.4f)
				{
					this.StartCoroutine(this.SendPowerup());
					this.dropLoot2 = true;
				}
				else
				{
					if (this.dead == false && this.dropLoot3 == false && this.health.curEnemyHealth <= this.health.maxEnemyHealth * 0.6f)
					{
						this.StartCoroutine(this.SendPowerup());
						this.dropLoot3 = true;
					}
					else
					{
						if (this.dead == false && this.dropLoot4 == false && this.health.curEnemyHealth <= this.health.maxEnemyHealth * 0.8f)
						{
							this.StartCoroutine(this.SendPowerup());
							this.dropLoot4 = true;
						}
					}
				}
			}
			// he is not dead and he is charging
			if (this.dead == false && this.charging == true)
			{
				// move in the correct direction
				this.rigidbody.velocity = new Vector3(this.direction * this.chargeSpeed, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
				// we are in a charge animation?
				if (this.chargeAnimationFlag == false)
				{
					// play a roar
					AudioController.Play("BeastShortRoar");
					// play charge animation
					this.boss1.animation.CrossFade("Charge");
					// play the footstep sound
					AudioController.Play("BeastWalk");
					// we are doing the animation
					this.chargeAnimationFlag = true;
				}
				// boss1 is moving right
				if (this.direction > 0)
				{
					// disable the collider beneath him if he is on it
					this.leftCollider.SetActive(false);
					// check the boss has more available movement
					if (this.didDamage == true)
					{
						if (this.transform.position.x >= 1236)
						{
							// stop him moving
							this.charging = false;
							// we need to start the platform spawning again
							this.platformSpawned = false;
							// stop the velocity
							this.rigidbody.velocity = new Vector3(0, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
							// he should be recovering
							this.recover = true;
							// stop the footstep sound
							AudioController.Stop("BeastWalk");
							// stop charging animation flag
							this.chargeAnimationFlag = false;
						}
					}
				}
				else
				{
					// disable the collider beneath him if he is on it
					this.rightCollider.SetActive(false);
					// check the boss has more available movement
					if (this.didDamage == true)
					{
						if (this.transform.position.x <= 1201.9f)
						{
							// stop him moving
							this.charging = false;
							// we need to start the platform spawning again
							this.platformSpawned = false;
							// stop the velocity
							this.rigidbody.velocity = new Vector3(0, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
							// he should be recovering
							this.recover = true;
							// stop the footstep sound
							AudioController.Stop("BeastWalk");
							// stop charging animation flag
							this.chargeAnimationFlag = false;
						}
					}
				}
			//he is not dead and he is recovering
			}
			else
			{
				// Recovery has two branches. With didDamage set, after hitting the player, he
				// walks back against the charge direction without being dazed. Otherwise he is
				// dazed by the wall and counts down recoverTimeCount.
				if (this.dead == false && this.recover == true)
				{
					if (this.didDamage == true)
					{
						// move him in the correct direction
						this.rigidbody.velocity = new Vector3(this.direction * - this.walkSpeed, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
						// we are in a walk animation?
						if (this.walkAnimationFlag == false)
						{
							// play walk animation
							this.boss1.animation.CrossFade("Walk");
							// we are doing the animation
							this.walkAnimationFlag = true;
						}
						// platform not spawned?
						if (this.introduction == false && this.platformSpawned == false)
						{
							this.StartCoroutine(this.SpawnPlatforms(2));
						}
						// he is charging right
						if (this.direction > 0)
						{
							// stop him moving at a set wall
							if (this.transform.position.x <= 1212)
							{
								// stop doing damage
								this.didDamage = false;
								// Boss1 is sliding to the left
								this.StartCoroutine(this.QuickRecover());
								// we are not recovering
								this.walkAnimationFlag = false;
							}
						}
						else
						{
							// stop him moving at a set wall
							if (this.transform.position.x >= 1225)
							{
								// stop doing damage
								this.didDamage = false;
								// Boss1 is sliding to the left
								this.StartCoroutine(this.QuickRecover());
								// we are not recovering
								this.walkAnimationFlag = false;
							}
						}
					}
					else
					{
						// bring back the wall he charged away from
						if (direction < 0 && this.rightCollider.activeSelf == false)
						{
							this.rightCollider.SetActive(true);
						}
						else
						{
							if (direction > 0 && this.leftCollider.activeSelf == false)
							{
								this.leftCollider.SetActive(true);
							}
						}
						// take away from recover time
						this.recoverTimeCount -= Time.deltaTime;
						// the objects time is over, we can unfreeze the boss here and make him do his attacks again
						if (this.dead == false && this.recoverTimeCount <= 0)
						{
							this.boss1.animation["DazedFall"].speed = -2;
							this.boss1.animation["DazedFall"].time = this.boss1.animation["DazedFall"].length;
							this.boss1.animation.Play("DazedFall");
							// Boss1 is sliding to the left
							this.StartCoroutine(this.Recover());
						}
					}
					// This is the first recovery after phase 2 begins. Clearing
					// firstTransitionCharge lets later SpawnPlatforms calls add a third platform.
					if (this.phase == 2 && this.firstTransitionCharge == true)
					{
						this.firstTransitionCharge = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each call turns the beam on for 3 seconds around one loot roll. Overlapping calls share the
	/// beam object.
	/// </summary>
	public virtual IEnumerator SendPowerup()
	{
		// activate the beam
		this.bossArena.spaceshipBeam.SetActive(true);
		// drop the powerup
		this.loot.CalculateLoot();
		// wait
		yield return new WaitForSeconds(3);
		// deactive beam
		this.bossArena.spaceshipBeam.SetActive(false);
		yield break;
	}

	/// <summary>
	/// This restores the boss to its start-of-fight state. StopAllCoroutines runs first, so no
	/// pending paw, recover or spawn coroutine can change state again after the reset.
	/// </summary>
	public virtual void ResetBoss()
	{
		// stop all coroutines
		this.StopAllCoroutines();
		// stop all music fast
		AudioController.StopMusic(1.0f);
		// stop the boss from attacking when he is reset
		this.canMove = false;
		// reset back to original position
		this.transform.position = this.originalPosition;
		this.transform.rotation = this.originalRotation;
		// Stop any animations if any
		this.boss1.animation.Stop();
		// STOP any momentum
		this.rigidbody.velocity = new Vector3(0,0,0);
		// Reset attributes
		// healths
		this.health.curEnemyHealth = this.health.maxEnemyHealth;
		this.dead = false;
		this.didDamage = false;
		this.direction = -1;
		this.recoverTimeCount = recoverTime;
		this.charging = false;
		this.recover = false;
		this.chargeSpeed = this.phase1ChargeSpeed; // phase 1 charge speed
		this.frontBladeDamage = this.phase1FrontBladeDamage; // phase 1 front blade damage
		this.platformSpawned = false;
		this.firstChargeSet = true;
		this.firstTransitionCharge = true;
		this.introduction = true;
		this.pawing = false;
		this.chargeAnimationFlag = false;
		this.walkAnimationFlag = false;
		this.phase = 1;
		this.leftCollider.SetActive(true);
		this.rightCollider.SetActive(true);
		// steam/dust effects
		this.leftSteam.particleEmitter.emit = false;
		this.rightSteam.particleEmitter.emit = false;
		this.leftPawDust.particleEmitter.emit = false;
		this.rightPawDust.particleEmitter.emit = false;
		this.dropLoot1 = false;
		this.dropLoot2 = false;
		this.dropLoot3 = false;
		this.dropLoot4 = false;
		// reset anim speeds
		this.boss1.animation["PawGroundLeft"].speed = 1;
		this.boss1.animation["PawGroundRight"].speed = 1;
		// resetting in phase two, need to reset back to normal
		if (this.phaseTransition == true)
		{
			// Tween scale back to normal
			iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0));
			// reset colour
			this.mesh.renderer.material.color = this.originalColor;
			this.enemyStats.ChangeColor(this.originalColor);
			// transition is over
			this.phaseTransition = false;
		}
		// despawn remaining platforms
		for (var i = 0; i < platforms.Length; i++)
		{
			if (platforms[i].gameObject.activeSelf)
			{
				// despawn left if its active
				PoolManager.Pools["Platforms"].Despawn(platforms[i]);
			}
		}
		// spawn the initial platforms, these wont be removed when hit
		for (var j = 0; j < platforms.Length; j++)
		{
			// spawn platform in left slot
			PoolManager.Pools["Platforms"].Spawn(this.platform, platformPos[j], Quaternion.identity);
		}
	}

	/// <summary>
	/// The boss faces his current direction again, then enlarges to 1.2 over 2 seconds and takes
	/// the enrage colour. Recover restarts the charge cycle once the Transition clip has played.
	/// </summary>
	public virtual IEnumerator PhaseTransition()
	{
		// we are in the transition
		this.phaseTransition = true;
		// dazedfall the boss over now - reverse it
		this.boss1.animation["DazedFall"].speed = -2;
		this.boss1.animation["DazedFall"].time = this.boss1.animation["DazedFall"].length;
		this.boss1.animation.Play("DazedFall");
		// turn off the dazed effect
		this.dazedEffect.SetActive(false);
		this.boss1.animation["PawGroundLeft"].speed = 1.2f;
		this.boss1.animation["PawGroundRight"].speed = 1.2f;
		// charge the front forwards always
		if (this.direction > 0)
		{
			// orientate the boss back to the way he was before
			iTween.RotateTo(this.gameObject, iTween.Hash("y", 0, "time", 1f));
		}
		else
		{
			// orientate the boss back to the way he was before
			iTween.RotateTo(this.gameObject, iTween.Hash("y", 180, "time", 1f));
		}
		// waint for orientation to be done
		yield return new WaitForSeconds(1);
		// tween scale
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "z", 1.2f, "time", 2.0f));
		// change colour
		this.mesh.renderer.material.color = this.enrageColor;
		this.enemyStats.ChangeColor(this.enrageColor);
		// play a roar
		AudioController.Play("BeastEnrage");
		// play the start animation
		this.boss1.animation.CrossFade("Transition");
		// wait for the animation to finish
		yield return new WaitForSeconds(this.boss1.animation["Transition"].length);
		// made him start walking about again
		this.StartCoroutine(this.Recover());
		yield break;
	}

	/// <summary>
	/// At the start of the fight he enters recover with didDamage set, so his first move is the
	/// walk-back branch rather than a dazed recovery.
	/// </summary>
	public virtual IEnumerator Introduction()
	{
		// play a roar
		AudioController.Play("BeastRoar");
		// play the start animation
		this.boss1.animation.CrossFade("Transition");
		// wait for the animation to finish
		yield return new WaitForSeconds(this.boss1.animation["Transition"].length);
		// start him moving
		this.recover = true;
		// allow him to do damage
		this.didDamage = true;
		// let him move now that the boss has appeared
		this.canMove = true;
		yield break;
	}
	
	/// <summary>
	/// Gravity is switched off so the upward tween is not fought by the rigidbody. The object is
	/// destroyed after 4 seconds, while the 6-second move is still running.
	/// </summary>
	public virtual IEnumerator BeamUp()
	{
		// for tweening purposes
		this.rigidbody.useGravity = false;
		// make him move up
		iTween.MoveTo(this.gameObject, iTween.Hash("y", 132, "time", 6.0f, "easetype", "linear"));
		// fade his mesh
		iTween.FadeTo(this.mesh, iTween.Hash("alpha", 0, "time", 1));
		// wait a bit
		yield return new WaitForSeconds(4);
		// turn off beam
		this.bossArena.spaceshipBeam.SetActive(false);
		// stop emitting
		this.bossArena.teleportBeam.particleEmitter.emit = false;
		// destroy boss object
		UnityEngine.Object.Destroy(this.gameObject);
		yield break;
	}

	/// <summary>
	/// QuickRecover is used after a walk-back. It paws in place and charges again without turning
	/// around, because direction is unchanged. Phase 1 takes 3 seconds and phase 2 takes 2.4.
	/// </summary>
	public virtual IEnumerator QuickRecover()
	{
		// stop doing damage
		this.didDamage = false;
		// stop the collision
		this.recover = false;
		// set introduction off, its not necessary anymore
		this.introduction = false;
		// we are pawing
		this.pawing = true;
		// charge the front forwards always
		if (this.direction > 0)
		{
			this.boss1.animation.CrossFade("PawGroundRight");
		}
		else
		{
			this.boss1.animation.CrossFade("PawGroundLeft");
		}
		// first phase plays out this sequence
		if (this.phase == 1)
		{
			// wait before showing
			yield return new WaitForSeconds (0.7f);
			// show the steam
			this.StartCoroutine(this.BlowSteam());
			this.StartCoroutine(this.PawDust());
			// wait before showing
			yield return new WaitForSeconds (1.3f);
			// show the steam
			this.StartCoroutine(this.BlowSteam());
			this.StartCoroutine(this.PawDust());
			// wait for the dust time to finish just after it
			yield return new WaitForSeconds (1);
		}
		else
		{
			if (this.phase == 2)
			{
				// wait before showing
				yield return new WaitForSeconds (0.7f);
				// show the steam
				this.StartCoroutine(this.BlowSteam());
				this.StartCoroutine(this.PawDust());
				// wait before showing
				yield return new WaitForSeconds (1);
				// show the steam
				this.StartCoroutine(this.BlowSteam());
				this.StartCoroutine(this.PawDust());
				// wait for the dust time to finish just after it
				yield return new WaitForSeconds (0.7f);
			}
		}
		// start charging
		this.charging = true;
		// stop doing damage
		this.didDamage = false;
		// stop the pawing
		this.pawing = false;
	}
	
	/// <summary>
	/// Recover is used after a daze or the enrage. It turns him, flips direction and charges the
	/// other way. Phase 1 paws four times over 5.6 seconds and phase 2 over 4.4.
	/// </summary>
	public virtual IEnumerator Recover()
	{
		// turn off the dazed effect
		this.dazedEffect.SetActive(false);
		// turn disable the damage collider
		this.damageCollider.SetActive(false);
		// we are pawing
		this.pawing = true;
		// charge the front forwards always
		if (this.direction > 0)
		{
			this.recoverTimeCount = recoverTime;
			// orientate the boss back to the way he was before
			iTween.RotateTo(this.gameObject, iTween.Hash("y", 0, "time", 1.0f));
			// first charge means we dont need to do this
			this.firstChargeSet = false;
			// spawn platforms
			this.StartCoroutine(this.SpawnPlatforms(0));
			// choose the other side to charge from (left)
			this.direction = -1;
			// do damage set to false
			this.didDamage = false;
			// he is no longer recovering
			this.recover = false;
			// play animation
			this.boss1.animation.CrossFade("PawGroundLeft");
		}
		else
		{
			this.recoverTimeCount = recoverTime;
			// orientate the boss back to the way he was before
			iTween.RotateTo(this.gameObject, iTween.Hash("y", 180, "time", 1.0f));
			// spawn platforms
			this.StartCoroutine(this.SpawnPlatforms(0));
			// choose the other side to charge from (right)
			this.direction = 1;
			// do damage set to false
			this.didDamage = false;
			// he is no longer recovering
			this.recover = false;
			// play animation
			this.boss1.animation.CrossFade("PawGroundRight");
		}
		// first phase plays out this sequence
		if (this.phase == 1)
		{
			// wait before showing
			yield return new WaitForSeconds (0.7f);
			// show the steam
			this.StartCoroutine(this.BlowSteam());
			this.StartCoroutine(this.PawDust());
			// wait before showing
			yield return new WaitForSeconds (1.3f);
			// show the steam
			this.StartCoroutine(this.BlowSteam());
			this.StartCoroutine(this.PawDust());
			// wait before showing
			yield return new WaitForSeconds (1.3f);
			// show the steam
			this.StartCoroutine(this.BlowSteam());
			this.StartCoroutine(this.PawDust());
			// wait before showing
			yield return new WaitForSeconds (1.3f);
			// show the steam
			this.StartCoroutine(this.BlowSteam());
			this.StartCoroutine(this.PawDust());
			// wait for the dust time to finish just after it
			yield return new WaitForSeconds (1);
		}
		else
		{
			if (this.phase == 2)
			{
				// wait before showing
				yield return new WaitForSeconds (0.7f);
				// show the steam
				this.StartCoroutine(this.BlowSteam());
				this.StartCoroutine(this.PawDust());
				// wait before showing
				yield return new WaitForSeconds (1);
				// show the steam
				this.StartCoroutine(this.BlowSteam());
				this.StartCoroutine(this.PawDust());
				// wait before showing
				yield return new WaitForSeconds (1);
				// show the steam
				this.StartCoroutine(this.BlowSteam());
				this.StartCoroutine(this.PawDust());
				// wait before showing
				yield return new WaitForSeconds (1);
				// show the steam
				this.StartCoroutine(this.BlowSteam());
				this.StartCoroutine(this.PawDust());
				// wait for the dust time to finish just after it
				yield return new WaitForSeconds (0.7f);
			}
		}
		// start charging
		this.charging = true;
		// stop doing damage
		this.didDamage = false;
		// stop the pawing
		this.pawing = false;
	}
	
	public virtual IEnumerator BlowSteam()
	{
		// steam is coming
		AudioController.Play("BeastBlowSteam");
		// change sides of the arena for the steam
		if (this.direction > 0)
		{
			this.rightSteam.transform.parent.gameObject.SetActive(true);
			this.rightSteam.particleEmitter.emit = true; // show the steam
			yield return new WaitForSeconds (0.3f);
			this.rightSteam.particleEmitter.emit = false; // hide the steam
		}
		else
		{
			this.leftSteam.transform.parent.gameObject.SetActive(true);
			this.leftSteam.particleEmitter.emit = true; // show the steam
			yield return new WaitForSeconds (0.3f);
			this.leftSteam.particleEmitter.emit = false; // hide the steam
		}
		yield break;
	}
	
	public virtual IEnumerator PawDust()
	{
		// change sides of the arena for the dust
		if (this.direction > 0)
		{
			this.rightPawDust.transform.parent.gameObject.SetActive(true);
			this.rightPawDust.particleEmitter.emit = true; // show the dust
			yield return new WaitForSeconds (0.3f);
			this.rightPawDust.particleEmitter.emit = false; // hide the dust
		}
		else
		{
			this.leftPawDust.transform.parent.gameObject.SetActive(true);
			this.leftPawDust.particleEmitter.emit = true; // show the dust
			yield return new WaitForSeconds (0.3f);
			this.leftPawDust.particleEmitter.emit = false; // hide the dust
		}
		yield break;
	}
	
	/// <summary>
	/// The shake lasts 0.5 seconds at full strength for the first 75 percent of that time. The
	/// damper then falls linearly to zero, so at 87.5 percent it is 0.5. Each offset is added to
	/// originalCamPos, so the last step, with the damper at zero, puts the camera back.
	/// </summary>
	public virtual IEnumerator CameraShake()
	{
		var duration = 0.5f;
	    var magnitude = 0.5f;
	    float elapsed = 0.0f;
	
	    Vector3 originalCamPos = Camera.main.transform.position;
	
	    while (elapsed < duration) 
		{
	        elapsed += Time.deltaTime;          
	
	        float percentComplete = elapsed / duration;         
	        float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
	
	        // map value to [-1, 1]
	        float x = UnityEngine.Random.value * 2.0f - 1.0f;
	        float y = UnityEngine.Random.value * 2.0f - 1.0f;
	        x *= magnitude * damper;
	        y *= magnitude * damper;
			x += originalCamPos.x;
			y += originalCamPos.y;
	
	       Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
	
	        yield return null;
	    }
	}
	
	/// <summary>
	/// This is a coroutine, so Unity can resume it after the knockback wait. Each contact keeps its
	/// own one-second lock on the car.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter( Collider other)
	{
		// the boss1 blade hit a platform
		if ((other.gameObject.CompareTag("Platform") && other.gameObject.activeInHierarchy))
		{
			// the crash sound
			AudioController.Play("BossHitPlatform", this.gameObject.transform);
			// play the effect
			UnityEngine.Object.Instantiate(this.platformEffect, other.gameObject.transform.position, Quaternion.identity);
			// remove the platform
			PoolManager.Pools["Platforms"].Despawn(other.transform.parent.gameObject.transform);
		}
		// hits the trigger thats at the side of the arena
		if ((other.gameObject.CompareTag("StopEnemyTrigger")))
		{
			// stop the footstep sound
			AudioController.Stop("BeastWalk");
			// camera shake effect
			this.StartCoroutine(this.CameraShake());
			// play the wall crash sound
			AudioController.Play("BossHitWall", this.gameObject.transform);
			// he is charging and didnt hit the player yet
			if (this.charging == true && this.didDamage == false)
			{
				// stop him moving
				this.charging = false;
				// we need to start the platform spawning again
				this.platformSpawned = false;
				// stop his velocity
				this.rigidbody.velocity = new Vector3(0, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
				// launch him backwards against the charge direction
				if (this.direction > 0)
				{
					// He bounces back at 5 units against the charge and 3 up.
					this.rigidbody.velocity = new Vector3(-5, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
					this.rigidbody.velocity = new Vector3(this.rigidbody.velocity.x, 3, this.rigidbody.velocity.z);
				}
				else
				{
					this.rigidbody.velocity = new Vector3(5, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
					this.rigidbody.velocity = new Vector3(this.rigidbody.velocity.x, 3, this.rigidbody.velocity.z);
				}
				// he should be recovering
				this.recover = true;
				// stop charging animation flag
				this.chargeAnimationFlag = false;
				// play dazed fall animation
				// this is when the user can hit boss1 only
				this.boss1.animation["DazedFall"].speed = 2;
				this.boss1.animation["DazedFall"].time = 0;
				this.boss1.animation.CrossFade("Dazed");
				this.boss1.animation.CrossFade("DazedFall");
				// turn on the players ability to give damage ot the boss while hes dazed
				this.damageCollider.SetActive(true);
				// turn on dazed effect
				this.dazedEffect.SetActive(true);
			}
		}
		// take damage function
		if ((other.collider.transform.root.tag == "Player" && this.dead == false))
		{
			// or he hit the player - im doing this uncessary check to make sure they dont get hit out of the blue
			if (this.charging == true || this.pawing == true)
			{
				// not in the pawing slide
				if (this.didDamage == false)
				{
					// the damage is done now
					this.didDamage = true;
					// calculates the shield damage
					((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage(this.frontBladeDamage);
					// the first charge has been done
					if (this.charging == true && this.firstChargeSet == true && this.direction > 0)
					{
						this.firstChargeSet = false;
					}
				}
				// throw the player back
				CarController.canMove = false;
				// check the charge direction
				if (this.direction > 0)
				{
					// The player is thrown at 50 units in the charge direction and 10 up, with
					// control locked for one second.
					other.collider.transform.root.gameObject.rigidbody.velocity = new Vector3(50, other.collider.transform.root.gameObject.rigidbody.velocity.y, other.collider.transform.root.gameObject.rigidbody.velocity.z);
				}
				else
				{
					other.collider.transform.root.gameObject.rigidbody.velocity = new Vector3(-50, other.collider.transform.root.gameObject.rigidbody.velocity.y, other.collider.transform.root.gameObject.rigidbody.velocity.z);
				}
				// deal some upwards velocity
				other.collider.transform.root.gameObject.rigidbody.velocity = new Vector3(other.collider.transform.root.gameObject.rigidbody.velocity.x, 10, other.collider.transform.root.gameObject.rigidbody.velocity.z);
				// wait for a second
				yield return new WaitForSeconds (1);
				// car can move back
				CarController.canMove = true;
			}
		}
		yield break;
	}
	
	public virtual void OnCollisionEnter( Collision other)
	{
	}
	
	/// <summary>
	/// platformSpawned is set before the wait, so Update cannot start a second spawn during the
	/// delay. bossResetting is checked after the wait, so a reset during the delay cancels the
	/// spawn.
	/// </summary>
	public virtual IEnumerator SpawnPlatforms( int delay)
	{
		// set to yes we spawned the platforms already
		this.platformSpawned = true;
		// wait before resetting and spawning platforms - this is so boss1 has time to smash into the wall first
		yield return new WaitForSeconds (delay);
		// no need to spawn them in if the boss has been reset
		if (this.bossResetting == false)
		{
			// charge the front forwards always
			// this is aligned right, so spawn the left platforms
			if (this.direction > 0)
			{
				// spawn an inital 2 (the ones that dont get removed when hit)
				if (this.firstChargeSet == false)
				{
					// spawn platform in slot 5
					this.tempPlatform = PoolManager.Pools["Platforms"].Spawn(this.platform, this.platformPos[4], Quaternion.identity);
					// spawn platform in left slot 6
					this.tempPlatform = PoolManager.Pools["Platforms"].Spawn(this.platform, this.platformPos[5], Quaternion.identity);
				}
				// spawn an extra one if in phase 2 and the first transition charge is done
				if (this.phase == 2 && this.firstTransitionCharge == false)
				{
					// spawn platform in slot right
					this.tempPlatform = PoolManager.Pools["Platforms"].Spawn(this.platform, this.platformPos[3], Quaternion.identity);
				}
			}
			else
			{
				// spawn an inital 2 (the ones that dont get removed when hit)
				// spawn platform in slot 1
				this.tempPlatform = PoolManager.Pools["Platforms"].Spawn(this.platform, this.platformPos[0], Quaternion.identity);
				// spawn platform in left slot 2
				this.tempPlatform = PoolManager.Pools["Platforms"].Spawn(this.platform, this.platformPos[1], Quaternion.identity);
				// spawn an extra one if in phase 2 and the first transition charge is done
				if (this.phase == 2 && this.firstTransitionCharge == false)
				{
					// spawn platform in slot left
					this.tempPlatform = PoolManager.Pools["Platforms"].Spawn(this.platform, this.platformPos[2], Quaternion.identity);
				}
			}
		}
		yield break;
	}
}
