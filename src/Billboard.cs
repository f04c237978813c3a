/*
 * Turns this object every frame so its forward axis points at the object named Main Camera.
 */
using UnityEngine;
using System;

		[Serializable]
		public class Billboard : MonoBehaviour {	
				private GameObject target;
				
				public virtual void Start () {
					target = GameObject.Find ("Main Camera");
				}
				
				public virtual void Update () {
					transform.LookAt (target.transform);
				}
		}
