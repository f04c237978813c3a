/*
 * Shows and animates the target crosshair while any collider whose root is tagged Player is inside
 * this trigger, and resets and hides it once all of them have left.
 */
using UnityEngine;

[System.Serializable]
public class TargetCrosshairTrigger : MonoBehaviour
{

    public GameObject targetCrosshair;
	
    private TargetCrosshair crosshair;
    /// <summary>
    /// Counts Player colliders inside, so a player with two colliders keeps the crosshair when only
    /// one leaves: two enters give 2, one exit gives 1, and nothing hides until the count is 0.
    /// </summary>
    private int colliderCount = 0;
    private bool entered = false;

    public virtual void Start()
    {
        crosshair = (TargetCrosshair)targetCrosshair.GetComponent(typeof(TargetCrosshair));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.collider.transform.root.tag == "Player")
        {
            colliderCount++;
            if (!entered)
            {
                entered = true;
                targetCrosshair.SetActive(true);
                crosshair.StartCrosshair();
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.collider.transform.root.tag == "Player")
        {
            colliderCount--;
            if (colliderCount == 0)
            {
                crosshair.ResetCrosshair();
                targetCrosshair.SetActive(false);
                entered = false;
            }
        }
    }

}
