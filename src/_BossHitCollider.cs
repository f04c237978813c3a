/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class _BossHitCollider : MonoBehaviour {
	
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
}
