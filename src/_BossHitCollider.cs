/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class _BossHitCollider : MonoBehaviour {
	
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
}
