/*
 * Relays renderer visibility to the Pincher on the root: visible enables attacking, invisible
 * disables it, and a root whose EnemyStats reports dead is destroyed once off screen.
 */
using UnityEngine;

[System.Serializable]

public class PincherVisible : MonoBehaviour
{

    // Use this for initialization
    public virtual void Start()
    {

    }

    public virtual void OnBecameVisible()
    {
        ((Pincher)transform.root.GetComponent(typeof(Pincher))).canAttack = true;
    }

    public virtual void OnBecameInvisible()
    {
        ((Pincher)transform.root.GetComponent(typeof(Pincher))).canAttack = false;
        if (((EnemyStats)transform.root.GetComponent(typeof(EnemyStats))).dead)
        {
            Destroy(transform.root.gameObject);
        }
    }

}
