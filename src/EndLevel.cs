/*
 * Fades a curtain in over one second when the player reaches this trigger, then loads the EndDemo
 * scene.
 */
using System;
using UnityEngine;
using System.Collections;


[Serializable]
public class EndLevel : MonoBehaviour
{
	public GameObject curtain;
	private bool fading;

	
	public IEnumerator OnTriggerEnter ( Collider other  ){
		// The fading flag makes later trigger entries do nothing.
		if (!fading && other.collider.transform.root.tag == "Player") {
			fading = true;
			curtain.SetActive(true);
			TweenAlpha.Begin(curtain, 1.0f, 1.0f);
			// Waiting 1.5 seconds lets the one-second fade finish before the scene changes.
			yield return new WaitForSeconds (1.5f);
			Application.LoadLevel("EndDemo");

		}
	}
}
