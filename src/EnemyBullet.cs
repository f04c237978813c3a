/*
 * Handles a pooled enemy projectile from the Projectiles pool. On touching the player it deals
 * shield damage once and despawns. On touching layer 8 it despawns, and a spitter projectile also
 * leaves a puddle and plays a sound. Leaving the camera view also despawns it.
 */
using System;
using UnityEngine;



[Serializable]
public class EnemyBullet : MonoBehaviour
{
    public int damage = 25;
    public GameObject puddle;
    public bool spitter;
    public bool upsideDown;
    /// <summary>
    /// Downward speed cap applied only to upside-down spitter shots; for example a y velocity of
    /// -20 is clamped to -13.
    /// </summary>
    public float maxVelocity = -13;
    /// <summary>
    /// Guards against damaging twice on one spawn; it is reset after despawning so the reused
    /// pooled instance can hit again.
    /// </summary>
    private bool didDamage = false;

    // Use this for initialization
    public virtual void Start()
    {
    	if (spitter){
	             ParticleEmitter mask = transform.Find("mask ball 13").gameObject.particleEmitter;
    	}
    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

    public virtual void FixedUpdate()
    {
    	if (spitter && upsideDown){
    		if(rigidbody.velocity.y < maxVelocity) {
				Vector3 velocity = rigidbody.velocity;
				velocity.y = maxVelocity;
				rigidbody.velocity = velocity;
			}
    	}
    }


    public virtual void OnTriggerEnter( Collider other )
    {
    	if (other.collider.transform.root.tag == "Player"){
            if (spitter) {
        	    AudioController.Play("AcidBurn", gameObject.transform.position);
        	}
            if(!didDamage) {
                ((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage (damage);
                didDamage = true;
            }
            // Checking activeSelf avoids despawning an instance that is already inactive.
            if(gameObject.activeSelf) {
    	       PoolManager.Pools["Projectiles"].Despawn(gameObject.transform);
                didDamage = false;
            }
        } else if (other.gameObject.layer == 8){
        	 if (spitter){
            	Puddle();
				AudioController.Play("AcidBurn", gameObject.transform.position);
			}
            if (gameObject.activeSelf) {
            	PoolManager.Pools["Projectiles"].Despawn(gameObject.transform);
            }    
        }
    }

    public virtual void Puddle(){
        GameObject m_puddle = (GameObject)Instantiate(puddle, transform.position, Quaternion.identity);
        Vector3 puddlePosition = m_puddle.transform.position;
        // Lifts the puddle 0.2 units above the impact point.
        puddlePosition.y = m_puddle.transform.position.y + .2f;
        m_puddle.transform.position = puddlePosition;
    }
    
    public virtual void OnBecameInvisible(){
	if (gameObject.activeSelf) {
        PoolManager.Pools["Projectiles"].Despawn(gameObject.transform);
    }    
	}
}
