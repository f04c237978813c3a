/*
 * After each scene load, reactivates the assigned player unless PlayerStats.dontDestroy is set.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class _Startup : MonoBehaviour {
	
	public UnityEngine.GameObject player;
	
	public virtual void OnLevelWasLoaded(int thisLevel) {
		if(!PlayerStats.dontDestroy) {
			player.SetActive(true);
		}
	}
}
