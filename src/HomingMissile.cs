/*
 * Flies a missile forward at constant speed, steering toward the enemy nearest at launch if it lay
 * within range then, and spawns an explosion on touching an Enemy-tagged or layer 8 collider.
 * Start chooses the target once and schedules Burnout, which destroys the missile after 10 s if
 * nothing was hit.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {
	public float speed;
	public float turnSpeed;
	private GameObject closest;
	private bool tracking;
	public int damage = 25;
	public GameObject explosion;
	public ParticleEmitter emit;
	public bool detatched;
	public bool canDetatchParticles = true;
	
	public void  Start (){
		var enemies = GameObject.FindGameObjectsWithTag("Enemy");
		var distance = Mathf.Infinity;
		((PlayerWeaponExplosion)explosion.GetComponent(typeof(PlayerWeaponExplosion))).damage = damage;
		for (var i = 0; i < enemies.Length; i++){
			var diff = transform.position - enemies[i].transform.position;
			var curDistance = diff.sqrMagnitude;
			if (curDistance < distance){
				distance = curDistance;
				closest = enemies[i];
				// 375 is a squared distance, so tracking turns on when the nearest enemy is within
				// about 19.4 units; once set it stays true.
				if ((closest.transform.position - transform.position).sqrMagnitude < 375){
					tracking = true;
				}
			}
		}
		Invoke("Burnout", 10);
	}
	
	public void  Update (){
		if (closest && tracking){
			// Slerp by turnSpeed * deltaTime turns a fraction of the remaining angle each frame,
			// so the missile curves toward the target rather than snapping.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(closest.transform.position - transform.position), turnSpeed * Time.deltaTime);
		}
		transform.position = transform.position + transform.forward * speed * Time.deltaTime;
	}
	
	public void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.CompareTag("Enemy")){
			DetachParticles();
			// Destroy takes effect at the end of the frame, so Explode can still read this
			// position.
			Destroy(gameObject);
			Explode();
		}else{
			if (other.gameObject.layer == 8){
				DetachParticles();
				Destroy(gameObject);
				Explode();
			}
		}
	}
	
	public void  Explode (){
		Instantiate(explosion, transform.position, Quaternion.identity);
	}
	
	public void  DetachParticles (){
		detatched = true;
		emit.transform.parent = null;
		emit.emit = false;
		((ParticleAnimator)emit.GetComponent(typeof(ParticleAnimator))).autodestruct = true;
	}
	
	public void  Burnout (){
		canDetatchParticles = false;
		Destroy(gameObject);
	}
}
