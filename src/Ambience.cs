/*
 * A trigger volume starts or stops the cave ambience when the player's vehicle enters it. The
 * playing flag lives on the player's CarController, so all entrance and exit triggers share one
 * state and a repeat entrance starts no second copy.
 */
using UnityEngine;
using System;

		[Serializable]
		public class Ambience : MonoBehaviour {

			public bool entrance;
			public bool exit;
			
			private CarController carController;
			
			public virtual void Start () {
				carController = (CarController)GameObject.FindWithTag("Player").GetComponent (typeof(CarController));
			}
			
			public virtual void OnTriggerEnter ( Collider other ) {
				if (other.collider.transform.root.tag == "Player") {
					if (!carController.caveAmbiencePlaying && entrance) {
						carController.caveAmbiencePlaying = true;
						AudioObject tempObject = AudioController.Play("CaveAmbience");
						tempObject.FadeIn (1);
					}
					else if (carController.caveAmbiencePlaying && exit) {
						carController.caveAmbiencePlaying = false;
						AudioController.Stop("CaveAmbience", 1);
					}
				}
			}
			
		}
