/*
 * Runs a jumping enemy through a repeating cycle: face the player, leap, drop, spawn a smash
 * effect, wait, repeat. Update starts Attack whenever attacking is false; Attack sets attacking,
 * jumps, and later re-arms the land trigger. OnTriggerEnter on layer 8 stops the jump, spawns the
 * smash and, after attackDelay, clears attacking so Update starts the next cycle. canAttack is
 * driven from outside, and attacking, landed, canMove and stopEnemy carry state between these
 * methods.
 */
using UnityEngine;
using System.Collections;

public class Hopper : MonoBehaviour {
	public bool attacking;
	public bool canAttack;
	public float attackDelay = 2.0F;
	public float forwardJumpVelocity = 5.0F;
	public float deathColorFadeTime = 1;
	public GameObject smashEffect;
	public Color damageColor;
	private Transform landTrigger;
	private bool landed;
	private GameObject mesh;
	private bool dead;
	private GameObject target;
	private bool rotatedLeft = true;
	private bool rotatedRight;
	/// <summary>
	/// Signed horizontal jump speed: negative when facing left (yaw 270), positive when facing
	/// right (yaw 90).
	/// </summary>
	private float forwardJumpVelocity2;
	private bool canMove;
	private float smashEffectOffset = 2.5F;
	/// <summary>
	/// Signed offset subtracted from the smash x position: +2.5 when facing left puts the smash 2.5
	/// units to the left, -2.5 when facing right puts it to the right.
	/// </summary>
	private float smashEffectOffset2;
	private Color originalColor;
	private bool stopEnemy;

	public void  Start (){
		target = GameObject.FindWithTag("Player");
		landTrigger = transform.Find("LandTrigger");
		mesh = transform.Find("Mesh").gameObject;
		animation["AttackLand"].speed = 1.5F;
		// The enemy starts with rotatedLeft = true, so the signed values start on the left-facing
		// side.
		forwardJumpVelocity2 = -forwardJumpVelocity;
		smashEffectOffset2 = smashEffectOffset;
		animation["DeathPose"].speed = 0.7F;
		animation["DeathFall"].speed = 0.7F;
		originalColor = mesh.renderer.material.color;
	}
	
	public void  Update (){
		if (!dead && canAttack){
			if (!attacking){
				Rotation();
				// Attack sets attacking = true before its first yield, so the next Update does not
				// start a second Attack.
				StartCoroutine(Attack());
			}else{
				if (!landed){
					// Once falling, horizontal speed is zeroed and the fall forced to -20;
					// clearing canMove keeps the branch below from restoring horizontal speed.
					if (GetComponent<Rigidbody>().velocity.y < 0){
						GetComponent<Rigidbody>().velocity = new Vector3(0, GetComponent<Rigidbody>().velocity.y, GetComponent<Rigidbody>().velocity.z);
						canMove = false;
						GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, -20, GetComponent<Rigidbody>().velocity.z);
					}
				}
				if (canMove){
					GetComponent<Rigidbody>().velocity = new Vector3(forwardJumpVelocity2, GetComponent<Rigidbody>().velocity.y, GetComponent<Rigidbody>().velocity.z);
				}
			}
		}
	}

	public IEnumerator  Attack (){
		attacking = true;
		animation.CrossFade("AttackJump");
		// 0.65 s wind-up before the jump impulse of 8 upward.
		yield return new WaitForSeconds(0.65F);
		if (!dead) AudioController.Play("HopperAttack", gameObject.transform);
		if (!dead){
			GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 8, GetComponent<Rigidbody>().velocity.z);
		}
		canMove = true;
		yield return new WaitForSeconds(0.65F);
		// Landing detection is re-armed only 0.65 s after takeoff, so touching the ground at
		// takeoff is not taken as a landing.
		landed = false;
		landTrigger.gameObject.collider.enabled = true;
	}

	public void  Rotation (){
		// A stop trigger flips facing once regardless of where the player is, then is cleared.
		if (stopEnemy){
			if (rotatedRight){
				iTween.RotateTo(gameObject, iTween.Hash("y", 270, "time", 1));
				rotatedLeft = true;
				rotatedRight = false;
				smashEffectOffset2 = smashEffectOffset;
				forwardJumpVelocity2 = -forwardJumpVelocity;
			}else{
				if (rotatedLeft){
					iTween.RotateTo(gameObject, iTween.Hash("y", 90, "time", 1));
					rotatedLeft = false;
					rotatedRight = true;
					smashEffectOffset2 = -smashEffectOffset;
					forwardJumpVelocity2 = forwardJumpVelocity;
				}
			}
			stopEnemy = false;
		}else{
			// Example: player at x = 3 and this enemy at x = 5 gives -2, so it faces left with
			// forwardJumpVelocity2 = -5.
			if ((target.transform.position.x - transform.position.x) <= 0){
				if (!rotatedLeft){
					iTween.RotateTo(gameObject, iTween.Hash("y", 270, "time", 1));
					rotatedLeft = true;
					rotatedRight = false;
					smashEffectOffset2 = smashEffectOffset;
					forwardJumpVelocity2 = -forwardJumpVelocity;
				}
			}else{
				if (!rotatedRight){
					iTween.RotateTo(gameObject, iTween.Hash("y", 90, "time", 1));
					rotatedLeft = false;
					rotatedRight = true;
					smashEffectOffset2 = -smashEffectOffset;
					forwardJumpVelocity2 = forwardJumpVelocity;
				}
			}
		}
	}

	public IEnumerator  Death (){
		dead = true;
		GetComponent<Collider>().enabled = false;
		transform.Find("EdgeCollider").gameObject.collider.enabled = false;
		AudioController.Play("HopperDeath", gameObject.transform);
		animation.CrossFade("DeathPose");
		var t = 0.0F;
		// Example: deathColorFadeTime = 2 gives rate 0.5, so t reaches 1 and the color reaches the
		// target after about 2 s, then the fall animation plays.
		var rate = 1.0F / deathColorFadeTime;
		var colorStart = mesh.renderer.material.color;
		while(t < 1.0F) {
		    t += Time.deltaTime * rate;
		    mesh.renderer.material.color = Color.Lerp(colorStart, new Color(0.54509807F, 0.41568628F, 0.3529412F), t);
		    yield return null;
		}
		animation.CrossFade("DeathFall");
	}

	/// <summary>
	/// Unity runs this as a coroutine, so its waits delay only this call and other hits run
	/// independently.
	/// </summary>
	public IEnumerator  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.layer == 8){
			if (!landed && !dead){
				GetComponent<Rigidbody>().velocity = new Vector3(0, GetComponent<Rigidbody>().velocity.y, GetComponent<Rigidbody>().velocity.z);
				landed = true;
				canMove = false;
				// The land trigger is disabled until Attack re-arms it, so one jump gives one
				// landing.
				landTrigger.gameObject.collider.enabled = false;
				animation.CrossFade("AttackLand");
				yield return new WaitForSeconds(0.33F);
				var smash = Instantiate(smashEffect, transform.position, Quaternion.identity) as GameObject;
				smash.transform.position = new Vector3(smash.transform.position.x - smashEffectOffset2, smash.transform.position.y, smash.transform.position.z);
				smash.transform.position = new Vector3(smash.transform.position.x, smash.transform.position.y + 0.1F, smash.transform.position.z);
				// After the smash, attackDelay is the pause before Update may begin the next jump.
				yield return new WaitForSeconds(attackDelay);
				attacking = false;
			}
		}
		if (other.gameObject.CompareTag("StopEnemyTrigger")){
			if (!dead){
				stopEnemy = true;
			}
		}
		// Bullet or player-explosion hits flash damageColor for 0.1 s, then restore the color
		// saved in Start.
		if (!dead) if (other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("PlayerExplosion")){
			mesh.renderer.material.color = damageColor;
			yield return new WaitForSeconds(0.1F);
			mesh.renderer.material.color = originalColor;
		}
	}
}
