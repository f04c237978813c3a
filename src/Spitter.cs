/*
 * Drives a shooting enemy. While canFire is set and the enemy is alive, Update starts one Attack
 * coroutine at a time. Attack plays the Shoot clip, calls Fire on the SpitterShot under the
 * enemyBulletSpawn child partway through, and holds attackFlag until the clip and attackDelay have
 * passed. Death is started from outside this file; it sets dead, which stops new attacks, the
 * pending shot and hit flashes, then fades the Mesh child's material to a fixed colour.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Spitter : MonoBehaviour
{
	public float fireDelay = 0.0f;
	public float attackDelay = 0.0f;
	public bool canFire = false;
	public float deathColorFadeTime = 1;
	public bool attackFlag = false;
	public Color damageColor = new Color();
	
	private SpitterShot bulletSpawn;
	
	private bool dead = false;
	private GameObject mesh;
	private Color originalColor;
	
	public virtual void  Start (){
		animation["Shoot"].speed = 1.5f;
		bulletSpawn = (SpitterShot) transform.Find("enemyBulletSpawn").GetComponent(typeof(SpitterShot));
		mesh = transform.Find("Mesh").gameObject;
		originalColor = mesh.renderer.material.color;
	}
	
	public virtual void  Update (){
		if(canFire && !attackFlag && !dead)
		
			StartCoroutine(Attack());
	}
	
	public virtual IEnumerator  Attack (){
		attackFlag = true;
		animation.Play("Shoot");
		
		
		
		yield return new WaitForSeconds(fireDelay);
		if(canFire && !dead) {
			bulletSpawn.Fire();
			AudioController.Play("SpitterShoot", gameObject.transform);
		}
		// Waits out the rest of the Shoot clip, which Start set to play at speed 1.5. A 3 s clip
		// with fireDelay 0.5 gives 3 / 1.5 - 0.5 = 1.5 s.
		yield return new WaitForSeconds(animation["Shoot"].length / 1.5f - fireDelay);
		yield return new WaitForSeconds(attackDelay);
		attackFlag = false;
	}
	
	public virtual IEnumerator  Death (){
		dead = true;
		AudioController.Play("SpitterDeath", gameObject.transform);
		animation.CrossFade("Death", 0.5f);
		gameObject.collider.enabled = false;
		float t = 0;
		float rate = 1.0f/deathColorFadeTime;
		Color colorStart = mesh.renderer.material.color;
		while (t < 1.0f)
		{
			t += Time.deltaTime*rate;
			mesh.renderer.material.color = Color.Lerp(colorStart, new Color(0.54509807f, 0.41568628f, 0.3529412f), t);
			yield return null;
		}
	}
	
	public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(!dead)
			if(other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("PlayerExplosion")){
				mesh.renderer.material.color = damageColor; 
				yield return new WaitForSeconds(0.1f);
				mesh.renderer.material.color = originalColor;
			}
	}
	
}
