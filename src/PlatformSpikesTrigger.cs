/*
 * A player zone that starts or stops spike platforms. An entrance starts either a
 * PlatformSpikeSequence or the Move loops of its PlatformSpikes; an exit disables the sequence or
 * clears canMove on the spikes. entered and exited make each action happen once per trigger.
 */
using UnityEngine;

[System.Serializable]

public class PlatformSpikesTrigger : MonoBehaviour
{

    // is the trigger the entrance or exit?
    public bool entrance;
    public bool exit;
    // spikes
    public PlatformSpikes[] spikes;
    // is is sequence spikes?
    public bool sequence;
    // if so what sequence is it?
    public PlatformSpikeSequence spikeSequence;
    // needed so spikes dont start until the entrance is triggered... in case the player is there on level start
    public PlatformSpikesTrigger entranceTrigger;
    public PlatformSpikesTrigger exitTrigger;
    public bool entered;
    public bool exited;

    public virtual void OnTriggerEnter(Collider other)
    {
        // if the player enters
        if (other.collider.transform.root.tag == "Player")
        {
            // if it is sequence spikes
            if (sequence)
            {
                // if it is the entrance trigger
                if (!entered && entrance)
                {
                    // The sequence coroutine is started on this trigger's component, so its first
                    // run lives on this object; activated keeps a second entrance from launching a
                    // parallel loop.
                    entered = true;
                    // if the spikes havent already been activated
                    if (!spikeSequence.activated)
                    {
                        // start them
                        StartCoroutine(  spikeSequence.StartSequence()  );
                    }
                }
                // if it is the exit trigger
                else
                {
                    // The exit check is reached only through the else branch, so an already
                    // entered entrance trigger acts as an exit only if exit is also set.
                    if (!exited && exit)
                    {
                        exited = true;
                        // if the spike sequence is still active
                        if (spikeSequence.gameObject.activeSelf)
                        {
                            // stop them
                            spikeSequence.DisableSpikes();
                        }
                    }
                }
            }
            else
            {
                // if it is the entrance trigger
                if (!entered && entrance)
                {
                    entered = true;
                    // for each spike in the array
                    for (int i = 0; i < spikes.Length; i++)
                    {
						// activated skips platforms whose loop is already running. canMove is set
						// again before Move starts, because the loop checks it first.
						if(!spikes[i].activated)
						{
							// enable movement
                        	spikes[i].canMove = true;
                        	// start coroutine
                        	StartCoroutine(  spikes[i].Move()  );
						}
                    }
                }
                else
                {
                    if (!exited && exit)
                    {
                        // Clearing canMove lets each platform finish its current cycle and then
                        // stop; activated stays set, so a later entrance does not restart them.
                        exited = true;
                        // for each spike in the array
                        for (int i = 0; i < spikes.Length; i++)
                        {
                            // stop movement
                            spikes[i].canMove = false;
                        }
                    }
                }
            }
        }
    }

}
