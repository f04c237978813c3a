/*
 * A single spike platform that hurts the player and, once Move is started, cycles for as long as
 * canMove holds: shake, move by firstMove, wait, shake, move back by secondMove. Damage is dealt
 * once per visit. colliderCount tracks how many player colliders overlap, and didDamage is
 * re-armed when all have left or whenever the platform starts a move. activated tells trigger
 * zones that the loop has already been started.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
 
public class PlatformSpikes : MonoBehaviour
{

    // how much damage is done when triggered
    public int damage = 10;
    // spikes
    public float moveTime = 1.0f;
    // how long until they move after they have been triggered?
    public float firstDelay = 1.0f;
    public float secondDelay = 1.0f;
    // how long for the animation shake to happen
    public float animationDelay = 1.0f;
    // for fixing the spike positions if about to use on bottom
    public bool startBottom;
    // is this part of a sequence
    public bool sequence;
    // how many colliders are on the player?
    int colliderCount;
    // do the spikes move?
    public bool canMove = true;
    // vars for the spikes movement
    float firstMove = -1.5f;
    /// <summary>
    /// By default the first move goes down 1.5 and the second back up; Start swaps them when
    /// startBottom is set, but only if sequence is false.
    /// </summary>
    float secondMove = 1.5f;
    // has it already done dmg?
    bool didDamage;
    // sounds
    AudioObject shakeSound;
    AudioObject bladeSound;
	// ror remote porpouses
	public bool activated;

    public virtual void Start()
    {
        // for fixing the spikes movement if bottom
        if (!sequence)
        {
            if (startBottom)
            {
                firstMove = 1.5f;
                secondMove = -1.5f;
            }
        }
    }

    /// <summary>
    /// TakeShieldDamage is called once per visit, even if several of the player's colliders enter.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        // if the player enters
        if (other.collider.transform.root.tag == "Player")
        {
            // add to collider count
            colliderCount++;
            // if we didnt damage them
            if (!didDamage)
            {
                // do damage
                ((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage(damage);
                // say we damaged them
                didDamage = true;
            }
        }
    }

    /// <summary>
    /// didDamage is re-armed only when the count returns to zero, so losing one of two overlapping
    /// colliders does not allow a second hit.
    /// </summary>
    public virtual void OnTriggerExit(Collider player)
    {
        // if the player exits
        if (player.collider.transform.root.tag == "Player")
        {
            // remove from the collider count
            colliderCount--;
            // there are no more triggers on the player
            if (colliderCount == 0)
            {
                // say we have not took damage
                didDamage = false;
            }
        }
    }

    /// <summary>
    /// With the defaults, firstDelay 1 minus animationDelay 1 leaves no wait. It then shakes 1 s,
    /// moves 1 s, waits (1 + 1) - 1 = 1 s during that move, shakes 1 s, moves back and waits 1 s,
    /// so each loop takes 4 s.
    /// </summary>
    public virtual IEnumerator Move()
    {
        // activated is set here and never cleared in this class, so PlatformSpikesTrigger will not
        // start a second loop for this platform, even after an exit trigger has stopped it.
        activated = true;
        // keep loop going
        while (canMove)
        {
            // yield for first delay - animationDelay
            yield return new WaitForSeconds((firstDelay - animationDelay));
            // start shake sound
            shakeSound = AudioController.Play("SpikesShake",gameObject.transform);
            // play shake animation
            animation.Play("platformSpikesShake");
            // yield for animation shake
            yield return new WaitForSeconds(animationDelay);
            // we have not taken damage
            didDamage = false;
            // move the spike
            iTween.MoveBy(gameObject, iTween.Hash("y", firstMove, "time", moveTime, "easetype", "linear"));
            // stop the animation
            animation.Stop();
            // start move sound
            bladeSound = AudioController.Play("SpikesMove",gameObject.transform);
            // end shake sound
            shakeSound.Stop(0);
            // yield for moveTime and second delay - animation time
            yield return new WaitForSeconds((moveTime + secondDelay) - animationDelay);
            // start shake sound
            shakeSound = AudioController.Play("SpikesShake",gameObject.transform);
            // play shake animation
            animation.Play("platformSpikesShake");
            // yield for animation shake
            yield return new WaitForSeconds(animationDelay);
            // we have not taken damage
            didDamage = false;
            // move the spike
            iTween.MoveBy(gameObject, iTween.Hash("y", secondMove, "time", moveTime, "easetype", "linear"));
            // stop the animation
            animation.Stop();
            // start move sound
            bladeSound = AudioController.Play("SpikesMove",gameObject.transform);
            // end shake sound
            shakeSound.Stop(0);
            // yield for moveTime
            yield return new WaitForSeconds(moveTime);
        }
    }

}
