/*
 * Releases a group of rocks when the player enters this trigger. Each child of rocks gets gravity
 * and non-kinematic physics and is armed to deal damage.
 */
using System;
using UnityEngine;
using System.Collections;


[Serializable]
public class FallingRocksTrigger : MonoBehaviour
{

    public GameObject rocks;


    public virtual void OnTriggerEnter(Collider player)
    {
        if (player.collider.transform.root.tag == "Player")
        {
            // Iterating a Transform visits only its direct children, so nested rocks are not
            // released.
            IEnumerator iterator = rocks.transform.GetEnumerator(); while (iterator.MoveNext()) { Transform rock = (Transform)iterator.Current;
                rock.rigidbody.useGravity = true;
                rock.rigidbody.isKinematic = false;
                ((FallingRock)rock.GetComponent(typeof(FallingRock))).canDamage = true;
            }
            // Destroying the trigger makes the release happen only once.
            Destroy(gameObject);
        }
    }
}
