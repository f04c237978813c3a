/*
 * Drives a spinning enemy. While canFire is set and the enemy is alive, Update starts one Attack
 * cycle at a time. Each cycle turns off the Hitbox child's collider and turns on this object's own
 * collider for the spin, and deflects bullets while attacking. It then reverses the Spin clip's
 * direction for next time and waits delayTime, 0.2 + 2 + 1 + 2 = 5.2 s per cycle by default. Death
 * turns off the colliders and trails and fades the mesh to a fixed colour.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Thrasher : MonoBehaviour
{
	public float delayTime = 2.0f;
	public bool canFire = false;
	public float deathColorFadeTime = 1;
	public bool dead = false;
	
	private bool attacking = false;
	private bool attackFlag = false;
	private Transform hitbox;
	private GameObject mesh;
	private Damage damageScript;
	
	
	public virtual void  Start (){
		animation["Spin"].speed = 1;
		animation["Spin"].time = 0.0f;
		hitbox = transform.Find("Hitbox");
		mesh = transform.Find("NurbsPath_002").gameObject;
		damageScript = (Damage)GetComponent(typeof(Damage));
	}
	
	public virtual void  Update (){
		if(canFire && !attackFlag && !dead)
		
			StartCoroutine(Attack());
	}
	
	public virtual IEnumerator  Attack (){
		hitbox.gameObject.collider.enabled = false;
		attacking = true;
		attackFlag = true;	
		animation.CrossFade("Spin");
		yield return new WaitForSeconds(0.2f);
		AudioController.Play("Spin", gameObject.transform);
		collider.enabled = true;
		yield return new WaitForSeconds(2);
		AudioController.Stop("Spin", 1);
		yield return new WaitForSeconds(1);
		collider.enabled = false;
		// Turning a collider off raises no trigger exit, so if Damage still counts colliders
		// inside, it is told to stop directly.
		if(damageScript.colliderCount > 0)
			damageScript.StopDamage();
		hitbox.gameObject.collider.enabled = true;
		attacking = false;
		animation.CrossFade("Idle");
		// Alternates direction: after a forward spin the clip is set to play backwards from its
		// end, and after a backward spin forwards from 0.
		if(animation["Spin"].speed == 1) {
			animation["Spin"].speed = -1;
			animation["Spin"].time = animation["Spin"].length;
		}
		else if(animation["Spin"].speed == -1) {
			animation["Spin"].speed = 1;
			animation["Spin"].time = 0.0f;
		}
		yield return new WaitForSeconds(delayTime);
		attackFlag = false;
	}
	
	public virtual IEnumerator  Death (){
		dead = true;
		AudioController.Play("ThrasherDeath", gameObject.transform);
		animation.CrossFade("Death");
		gameObject.collider.enabled = false;
		hitbox.gameObject.collider.enabled = false;
		transform.Find("ThrasherSpin").gameObject.collider.enabled = false;
		transform.Find("Armature/Bone/Bone_001/Bone_002/Bone_005/Bone_013/Bone_012/Bone_006/Trail").gameObject.SetActive(false);
		transform.Find("Armature/Bone/Bone_001/Bone_002/Bone_007/Bone_011/Bone_010/Bone_008/Trail").gameObject.SetActive(false);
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
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("BulletSpecial"))
			if(attacking) {
				AudioController.Play("Ricochet", gameObject.transform);
				int rotation = Random.Range(0, 360);
				Quaternion quat = other.gameObject.transform.rotation;
				Vector3 quatAsVector = quat.eulerAngles;
				quatAsVector.x = rotation;
				quat.eulerAngles = quatAsVector;
				other.gameObject.transform.rotation = quat;
				other.rigidbody.velocity = other.transform.forward * -1 * other.rigidbody.velocity.magnitude;
				other.collider.enabled = false;
			}
		
	}
	
}
