/*
 * Flies a torpedo along its up axis until it drops below seaLevel. From then on DisableTorpedo
 * sinks, fades and destroys it while it tumbles at a random rate chosen in Start. Before that
 * point, touching an Enemy sends TakeDamage and explodes the torpedo, and touching layer 8
 * explodes it without damage.
 */
using UnityEngine;

[System.Serializable]
public class Torpedo : MonoBehaviour
{
	public float speed = 10;
	public int damage = 25;
	public GameObject explosion;
	public ParticleEmitter emit;
	public bool detatched = false;
	private bool reachedSeaLevel = false;
	public float seaLevel = 16;
	public float maxRotationSpeed = 60f;
	
	private Vector3 rotSpeed;

	
	public virtual void Start()
	{
		rotSpeed = Random.insideUnitSphere * maxRotationSpeed;
	}

	public virtual void  Update (){
		if(transform.position.y < seaLevel && !reachedSeaLevel)
		{
			reachedSeaLevel = true;
			DisableTorpedo();
		}
		if(!reachedSeaLevel)
			transform.position = transform.position + transform.up * speed * Time.deltaTime;
		if(reachedSeaLevel)
			transform.Rotate(rotSpeed * Time.deltaTime);
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.CompareTag("Enemy") && !reachedSeaLevel){
			if(PlayerStats.damagePowerup == true)
				damage = (int)Mathf.Floor(damage * PlayerStats.damageModifier);
			other.gameObject.SendMessage("TakeDamage", damage);
			if(!detatched) DetachParticles();
			Destroy(gameObject);
			// Destroy takes effect only at the end of the frame, so Explode still reads this
			// position.
			Explode();
		}
		else if(other.gameObject.layer == 8 && !reachedSeaLevel){
			if(!detatched) DetachParticles();
			Destroy(gameObject);
			Explode();
		}
	}
	
	public virtual void  Explode (){
		Instantiate(explosion, transform.position, Quaternion.identity);
	}
	
	public virtual void  DisableTorpedo (){
		DetachParticles();
		Vector3 velocity = rigidbody.velocity;
		// Keeps the horizontal velocity and sets a fixed downward speed of 1.
		velocity.y = -1;
		rigidbody.velocity = velocity;
		Invoke("FadeOut", 2);
		Destroy(gameObject, 3);
	}
	public virtual void FadeOut(){
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 1));
	}
	
	public virtual void  DetachParticles (){
		detatched = true;
		// Unparenting keeps the trail alive after the torpedo is destroyed; autodestruct removes
		// the emitter once its particles are gone.
		emit.transform.parent = null;
		emit.emit = false;
		( (ParticleAnimator)emit.GetComponent(typeof(ParticleAnimator)) ).autodestruct = true;
	}
}
