/*
 * Controls a falling rock that damages the player at most once and then fades and destroys itself.
 * The static rockDamageTaken is shared by every rock, so after any rock hits the player, no rock
 * can deal damage again.
 */
using System;
using UnityEngine;
using System.Collections;


[Serializable]
public class FallingRock : MonoBehaviour
{
    public int damage = 25;
    /// <summary>
    /// Static and shared; while it is true, every rock's Update schedules SwitchLayer again each
    /// frame.
    /// </summary>
    public static bool rockDamageTaken;
    /// <summary>
    /// Set by FallingRocksTrigger when the rocks are released.
    /// </summary>
    public bool canDamage;

    // Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if(rockDamageTaken) {
            Invoke("SwitchLayer", 1.0f);
        }
    }


    public virtual void OnCollisionEnter( Collision other ) {
        if (other.collider.transform.root.CompareTag("Player")){
            if (!rockDamageTaken && canDamage){
                other.collider.transform.root.gameObject.SendMessage("TakeDamage", damage);
                rockDamageTaken = true;
                Invoke("FadeOut", 10.0f);
                // Destroying at 11 seconds lets the one-second fade started at 10 seconds finish
                // first.
                Destroy(transform.root.gameObject, 11.0f);
            }
        }
        else if (other.gameObject.layer == 8 && !rockDamageTaken){
            // A rock that lands on layer 8 first stops dealing damage, so resting rocks cannot
            // hurt the player later.
            canDamage = false;
            Invoke("SwitchLayer", 1.0f);
            Invoke("FadeOut", 10.0f);
            Destroy(transform.root.gameObject, 11.0f);
        }
	}
    
    public virtual void SwitchLayer(){
        gameObject.layer = 9;

    }
    public virtual void FadeOut(){
        iTween.FadeTo(
    transform.root.gameObject, new Hashtable{
    {"alpha", 0},
    {"time", 1f}
    });
    }
}
