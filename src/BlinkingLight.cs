/*
 * Toggles this object's light every timer seconds, one by default, in a coroutine that never ends.
 */
using UnityEngine;
using System;
using System.Collections;

		[Serializable]
		public class BlinkingLight : MonoBehaviour {

				public float timer = 1;
				
				public virtual IEnumerator Start () {
					while (true) {
						yield return new WaitForSeconds (timer);
						light.enabled = !light.enabled;
					}
				}
				
		}
