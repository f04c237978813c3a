/*
 * After each scene load, reactivates the assigned player unless PlayerStats.dontDestroy is set.
 */
using System;
using UnityEngine;

[Serializable]
public class _Startup : MonoBehaviour {
	
	public GameObject player;
	
	public virtual void OnLevelWasLoaded(int thisLevel) {
		if(!PlayerStats.dontDestroy) {
			player.SetActive(true);
		}
	}
}
