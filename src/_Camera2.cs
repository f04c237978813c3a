/*
 * Each frame puts the camera at a fixed height, offset along x and distance behind target on z.
 */
using System;
using UnityEngine;

[Serializable]
public class _Camera2 : MonoBehaviour {
	
	public Transform target;
	public float distance;
	public float height;
	public float offset;
	
	public virtual void Update() {
		transform.position = new Vector3(target.position.x + offset, height, target.position.z - distance);
	}
}
