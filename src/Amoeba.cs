/*
 * Plays the creature's idle sound at its transform and pulses its scale to 1.2 and back, two
 * seconds each way.
 */
using UnityEngine;
using System;

		[Serializable]
		public class Amoeba : MonoBehaviour {

				public virtual void Start () {
					AudioController.Play("AmoebaIdle", this.gameObject.transform);
					iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "z", 1.2f, "time", 2, "looptype", "pingPong", "easetype", "linear"));
				}
				
		}
