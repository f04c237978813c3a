/*
 * Turns a checkpoint into the player's respawn point, either at Start when flameOn is set or the
 * first time a player-rooted collider enters its trigger. Both paths move the shared "Player
 * Spawn" object to two units above the checkpoint. They also light the Flame child and disable the
 * collider, so later contacts are ignored.
 */
using UnityEngine;
using System.Collections;

public class Checkpoint : MonoBehaviour {
	public bool flameOn = false;
	public bool faceLeft = false;
	
	private GameObject flame;
	private bool flameActive = false;
	
	private Transform spawnPoint;
	
	private CarController carController;
	
	// Use this for initialization
	public virtual void Start () {
		flame = transform.Find("Flame").gameObject;
		spawnPoint = GameObject.Find("Player Spawn").transform;
		carController  =  ((CarController)GameObject.FindWithTag("Player").GetComponent(typeof(CarController)));
		
		if (flameOn)
		{
				Vector3 spawnPosition = spawnPoint.position;
				spawnPosition.x = transform.position.x;
				spawnPosition.y = transform.position.y + 2;
				spawnPoint.position = spawnPosition;
				flame.SetActive(true);
				flameActive = true;
				collider.enabled = false;
		}
	}
	
	public virtual IEnumerator  OnTriggerEnter ( Collider other   ){
		if (flameActive == false && (other.collider.transform.root).tag == "Player")
		{
				// The facing chosen here is stored on the player's CarController so the next
				// respawn uses it.
				if (faceLeft == true)
					carController.spawnFacingLeft = true;
				else
					carController.spawnFacingLeft = false;
				
				Vector3 spawnPosition = spawnPoint.position;
				spawnPosition.x = transform.position.x;
				spawnPosition.y = transform.position.y + 2;
				spawnPoint.position = spawnPosition;
				AudioController.Play("FireIgnite");
				flame.SetActive(true);
				flameActive = true;
				collider.enabled = false;
				// This runs as a coroutine: the ignite sound plays at once, and the flame sound
				// starts a second later, fading in over one second.
				yield return new WaitForSeconds(1);
				AudioObject obj  =  AudioController.Play("Flames1");
                obj.FadeIn(1);
		}
		
	}
}
