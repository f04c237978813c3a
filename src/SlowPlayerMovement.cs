using UnityEngine;

/// <summary>
/// Sets a flag the first time a collider whose root is tagged Player enters the trigger.
/// </summary>
public class SlowPlayerMovement : MonoBehaviour {
	public float modifier = 0.5f;
	public float slowTime = 1;
	private bool slowed;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider player)
	{
		// Later entries leave slowed unchanged once it is true.
		if (player.collider.transform.root.tag == "Player" && !slowed)
			slowed = true;
	}
}
