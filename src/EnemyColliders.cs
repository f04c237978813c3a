/*
 * Flags the Pincher on this object's root while the player is inside this collider: entering sets
 * clawTrigger and leaving clears it.
 */
using System;
using UnityEngine;


[Serializable]
public class EnemyColliders : MonoBehaviour
{
	


    // Use this for initialization
    public virtual void Start()
    {
        
    }
    
    public virtual void OnTriggerEnter( Collider other ){
    	if (other.collider.transform.root.tag == "Player"){
    		((Pincher)transform.root.GetComponent(typeof(Pincher))).clawTrigger = true;
    	}
    	
    }
    public virtual void OnTriggerExit( Collider other ){
    	if (other.collider.transform.root.tag == "Player"){
    		((Pincher)transform.root.GetComponent(typeof(Pincher))).clawTrigger = false;
    	}

    }
	
}
