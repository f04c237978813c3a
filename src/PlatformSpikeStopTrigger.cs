/*
 * A one-time zone: on the first player contact it halts every listed standalone spike platform,
 * disables every listed sequence that is still active, and then deactivates itself.
 */
using UnityEngine;

[System.Serializable]

public class PlatformSpikeStopTrigger : MonoBehaviour
{

    // spikes
    public PlatformSpikes[] spikes;
    // sequence
    public PlatformSpikeSequence[] spikeSequence;
    // use to stall it from entering more than once
    bool entered;

    /// <summary>
    /// entered blocks repeat handling when several player colliders enter before the object is
    /// deactivated.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        // if the player enters the trigger
        if (other.collider.transform.root.tag == "Player" && !entered)
        {
            // dont allow it to enter again
            entered = true;
            // stop the spikes movement
            for (int i = 0; i < spikes.Length; i++)
            {
                // Clearing canMove ends the PlatformSpikes loop at its next check, so a cycle
                // already under way finishes its moves first.
                spikes[i].canMove = false;
            }
            // stop sequence spikes
            for (int i = 0; i < spikeSequence.Length; i++)
            {
                // if any sequences are still active
                if (spikeSequence[i].gameObject.activeSelf)
                {
                    // stop sequence spikes
                    spikeSequence[i].DisableSpikes();
                }
            }
            // disable our trigger
            gameObject.SetActive(false);
        }
    }

}
