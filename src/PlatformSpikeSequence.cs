/*
 * Runs a group of spike platforms on per-spike timings. StartSequence launches one Move coroutine
 * per spike at once, waits sequenceRestartDelay, then starts itself again through RestartSequence
 * for as long as canMove holds. Each Move raises its spike by firstMove after firstDelay and
 * lowers it by secondMove after secondDelay, each move preceded by an animationDelay shake with
 * sound. DisableSpikes ends the loop and deactivates every spike and this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class PlatformSpikeSequence : MonoBehaviour
{

    // spikes
    public GameObject[] spikes;
    // how fast the spikes move
    public float moveTime = 0.1f;
    // how long until they move after they have been triggered?
    public float[] firstDelay;
    /// <summary>
    /// firstDelay and secondDelay are read by spike index, so each needs at least as many entries
    /// as spikes.
    /// </summary>
    public float[] secondDelay;
    public bool[] startBottom;
    // how long for the animation shake to happen
    public float animationDelay = 1.0f;
    // do the spikes move?
    public bool canMove = true;
    // how long until the sequence starts back up?
    public float sequenceRestartDelay = 8.0f;
    // vars for the spikes movement
    float firstMove = 1.5f;
    float secondMove = -1.5f;
    // sounds
    AudioObject[] shakeSound;
    AudioObject[] bladeSound;
    // has the sequence started?
    public bool activated;

    public virtual void Start()
    {
        // create space for the sounds
        shakeSound = new AudioObject[spikes.Length];
        // There is one shake slot and one blade slot per spike, so Move stops the shake sound it
        // started for the same index.
        bladeSound = new AudioObject[spikes.Length];
    }

    public virtual void RestartSequence()
    {
        // call StartSequence again
        StartCoroutine(  StartSequence()  );
    }

    public virtual IEnumerator StartSequence()
    {
        activated = true;
        if (canMove)
        {
            for (int k = 0; k < spikes.Length; k++)
            {
                StartCoroutine(  Move(k)  );
            }
            // With the default 8 seconds, a spike with firstDelay 2, secondDelay 3 and moveTime
            // 0.1 finishes its up-and-down at 5.2 seconds and rests until the next launch.
            yield return new WaitForSeconds(sequenceRestartDelay);
            RestartSequence();
        }
    }

    /// <summary>
    /// The shake is taken out of each delay so motion starts exactly at the delay. With firstDelay
    /// 2 and animationDelay 1, it waits 1, shakes 1 and rises at 2. The second wait, moveTime +
    /// secondDelay - animationDelay, puts the lowering at firstDelay + moveTime + secondDelay.
    /// </summary>
    public virtual IEnumerator Move(int platform)
    {
        // yield for first delay - animationDelay
        yield return new WaitForSeconds((firstDelay[platform] - animationDelay));
        // start shake sound
        shakeSound[platform] = AudioController.Play("SpikesShake",spikes[platform].transform);
        // play shake animation
        spikes[platform].animation.Play("platformSpikesShake");
        // yield for animation shake
        yield return new WaitForSeconds(animationDelay);
        // move the spike
        iTween.MoveBy(spikes[platform], iTween.Hash("y", firstMove, "time", moveTime, "easetype", "linear"));
        // stop the animation
        spikes[platform].animation.Stop();
        // start move sound
        bladeSound[platform] = AudioController.Play("SpikesMove",spikes[platform].transform);
        // end shake sound
        shakeSound[platform].Stop();
        // yield for moveTime and second delay - animation time
        yield return new WaitForSeconds((moveTime + secondDelay[platform]) - animationDelay);
        // start shake sound
        shakeSound[platform] = AudioController.Play("SpikesShake",spikes[platform].transform);
        // play shake animation
        spikes[platform].animation.Play("platformSpikesShake");
        // yield for animation shake
        yield return new WaitForSeconds(animationDelay);
        // move the spike
        iTween.MoveBy(spikes[platform], iTween.Hash("y", secondMove, "time", moveTime, "easetype", "linear"));
        // stop the animation
        spikes[platform].animation.Stop();
        // start move sound
        bladeSound[platform] = AudioController.Play("SpikesMove",spikes[platform].transform);
        // end shake sound
        shakeSound[platform].Stop();
        // yield for moveTime
        yield return new WaitForSeconds(moveTime);
    }

    /// <summary>
    /// StopAllCoroutines ends the Move and StartSequence runs on this component; clearing canMove
    /// makes any later StartSequence call move nothing.
    /// </summary>
    public virtual void DisableSpikes()
    {
        // stop the loop
        StopAllCoroutines();
        // stop them from moving
        canMove = false;
        // desable all spike blocks
        for (int i = 0; i < spikes.Length; i++)
        {
            spikes[i].SetActive(false);
        }
        // desable this game object
        gameObject.SetActive(false);
    }

}
