using System;
using UnityEngine;


[Serializable]
public class Explosion : MonoBehaviour
{

    public GameObject explosion;
    public float explosionLife = 5.0f;
    public float detailLevel = 1.0f;
    public float countdown = 5.0f;
    private Vector3 explosionLocation;
    private Quaternion explosionDirection;

    public virtual void OnCollisionEnter(Collision collision)
    {

        Debug.Log("explosion");
        rigidbody.isKinematic = true;
        // Sometimes when you put a rigidbody on a collider during run time,
        // it immediately gravitates towards the nearest thing.  To stop this
        // we turn the rigidbody to kinematic and remove the collider.
        Destroy(collider);

        // Places the explosion out from the surface by a third of the Detonator size along the
        // first contact normal.
        ContactPoint contact = collision.contacts[0];
        // Rotates the effect's up axis to the surface normal so it blasts away from the hit
        // surface.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        explosionDirection = rotation;
        float offset = ((Detonator)explosion.GetComponent("Detonator")).size / 3;
        explosionLocation = contact.point + Vector3.Scale(contact.normal, new Vector3(offset, offset, offset));

        // The object that was hit is removed after one second.
        Destroy(collision.gameObject, 1.0f);	// Destroys the projectile deleting the object it collided with

        // Explode must run after location and direction are set here, and before this object is
        // destroyed.
        Explode();
        Destroy(gameObject);
    }



    public virtual void Explode()
    {

        // The explosion prefab must carry a Detonator; each instance is destroyed after
        // explosionLife seconds.
        GameObject explosionInstance = (GameObject)Instantiate(explosion, explosionLocation, explosionDirection);
        ((Detonator)explosionInstance.GetComponent("Detonator")).detail = detailLevel;
        Destroy(explosionInstance, explosionLife);
    }

}
