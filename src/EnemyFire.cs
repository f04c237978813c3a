/*
 * Aims enemy projectiles at the player on a ballistic arc. Update refreshes lastFired at most
 * every 1.5 seconds while canFire is set. Fire spawns a projectile and gives it the velocity from
 * BallisticVel unless the enemy is upside down.
 */
using System;
using UnityEngine;



[Serializable]
public class EnemyFire : MonoBehaviour
{
    public float projectileSpeed = 500;
    public GameObject projectile;
    public object delayedTime;
    private GameObject target;
    public bool canFire = true;
    public bool upsideDown;
    public float lastFired;

    // Use this for initialization
    public virtual void Start()
    {
        target = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (Time.time > lastFired + 1.5f)
        {
            if (canFire)
            {
                lastFired = Time.time;
            }
        }
    }

    public virtual void Fire()
    {
        GameObject m_projectile = (GameObject)Instantiate(projectile, transform.position, Quaternion.identity);
        if (!upsideDown){
        m_projectile.rigidbody.velocity = BallisticVel(target.transform);
        }
    }
    public virtual Vector3 BallisticVel(Transform target)
    {
        // Example: a target 10 units away horizontally and level gives dir (10,10) after the y
        // swap, so a 45 degree launch, and vel = sqrt(10 * 9.81), about 9.9.
        var dir = target.position - transform.position; // get target direction
        var h = dir.y; // get height difference
        dir.y = 0; // retain only the horizontal direction
        float dist = dir.magnitude; // horizontal distance to the target
            // Copying the horizontal distance into y fixes the launch angle at 45 degrees.
            dir.y = dist;
            // The height difference is added to the effective range; a negative result is made
            // positive below so the square root stays defined.
            dist += h;
            if (!(dist >= 0)) dist = Mathf.Abs(dist);

        
        float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude);
        return vel * dir.normalized; // Launch
    }

}
