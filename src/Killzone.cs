using UnityEngine;

[System.Serializable]//Needed to work in inspector
public class Killzone: MonoBehaviour 
{
    private GameObject player;//level player

    public void Start()
    {
        player = GameObject.FindWithTag("Player");
    }
    public void OnTriggerEnter(Collider hit)
    {
        // Without this static guard, a second kill-zone contact would start Death again and skip
        // the next level.
        if(!CarController.playerDead)//prevents player from dying again when death is called twice causing the next level to be skipped
        {
            if (hit.collider.transform.root.tag == "Player")//checks to see if car is the only object that should cause this
            {
                // The coroutine runs on this kill zone, so destroying or disabling the zone would
                // stop Death partway.
                StartCoroutine(((CarController)player.GetComponent(typeof(CarController))).Death());//invoke death method in controller script
            }
        }        
    }
}
