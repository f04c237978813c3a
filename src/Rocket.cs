/*
 * Flies a rocket along its up axis with a sine wobble along its forward axis and passes its damage
 * to the explosion prefab. It explodes on touching an enemy or layer 8 or 18. Either way it leaves
 * its trail behind, and it removes itself after 7 seconds if it hits nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Rocket : MonoBehaviour
{
	/// <summary>
	/// The rocket's path without the wobble; the visible position is this path plus the sine
	/// offset.
	/// </summary>
	Vector3 basePosition;
	public 	float speed;
	public 	float amplitude;
	public 	float omega;
	public 	int damage = 25;
	public 	GameObject explosion;
	public	ParticleEmitter emit;
	public	bool detatched = false;
	
	public 	void Start ()
	{
		basePosition = transform.position;
		
		(explosion.GetComponent(typeof(PlayerWeaponExplosion)) as PlayerWeaponExplosion).damage = damage;
		
		Destroy (gameObject, 7);
	}
	
	public 	void Update ()
	{
		basePosition += transform.up * speed * Time.deltaTime;
		// The offset swings between +amplitude and -amplitude; because it uses Time.time, the
		// phase at launch depends on when the rocket was fired.
		transform.position = basePosition + transform.forward * amplitude * Mathf.Sin (omega * Time.time);
	}
	
	public	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag ("Enemy"))
		{
			DetachParticles();
			Explode ();
			
			Destroy (gameObject);
		}
		else if(other.gameObject.layer == 8 || other.gameObject.layer == 18)
		{
			DetachParticles();
			Explode ();
			Destroy (gameObject);	
		}
	}
	
	public 	void Explode ()
	{
		Instantiate (explosion, transform.position, Quaternion.identity);
	}
	
	public 	void DetachParticles ()
	{
		detatched = true;
		// The trail is unparented and stops emitting so its particles fade out after the rocket is
		// destroyed, then autodestruct removes it.
		emit.transform.parent = null;
		emit.emit = false;
		(emit.GetComponent(typeof(ParticleAnimator)) as ParticleAnimator).autodestruct = true;
	}
}
