/*
 * Loads another scene when the player enters this trigger, keeping the player object alive across
 * the load.
 */
using System;
using UnityEngine;

[Serializable]
public class _LoadNextLevel : MonoBehaviour {
	
	public int level;
	private GameObject player;
	
	public virtual void Start() {
		player = GameObject.FindWithTag("Player");
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.collider.transform.root.tag == "Player") {
			UnityEngine.Object.DontDestroyOnLoad(player);
			// level is one-based: level 3 loads build index 2.
			Application.LoadLevel(level - 1);
		}
	}
}
