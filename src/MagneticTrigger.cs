/*
 * Turns the car's magnetic rims on while any part of the player is inside this trigger, and off
 * once every player collider has left it.
 */
using UnityEngine;

[System.Serializable]//Needed to work in inspector
public class MagneticTrigger : MonoBehaviour
    {
        private CarController carController;
        /// <summary>
        /// Counts the player colliders now inside; the car can have several, and each fires its own
        /// enter and exit.
        /// </summary>
        private int colliderCount = 0;

        // Use this for initialization
        public void Start()
        {
            carController = (CarController)GameObject.FindWithTag("Player").GetComponent(typeof(CarController));
        }
        public void OnTriggerEnter(Collider other)
        {
            if (other.collider.transform.root.tag == "Player")
            {
                colliderCount++;                                              
                carController.useMagRims = true;
            }
        }
        public void OnTriggerExit(Collider other)
        {
            if (other.collider.transform.root.tag == "Player")
            {
                #region controlling off when the last collider leaves
                colliderCount--;
                // Zero means the last player collider has left; ActivateMagRims then runs with
                // useMagRims already false.
                if (colliderCount == 0)
                {
                    carController.useMagRims = false;
                    if (CarController.magRims)
                    {
                        carController.ActivateMagRims();
                    }
                }
                #endregion
            }
        }
    }
