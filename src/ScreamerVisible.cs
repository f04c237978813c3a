/*
 * Turns the root Screamer's attack on when this renderer becomes visible. When it goes off screen,
 * it destroys a one-way Screamer that has already attacked, or turns attack off while the player
 * is outside the limits.
 */
using UnityEngine;

public class ScreamerVisible : MonoBehaviour {
	
	private Screamer screamer;
	
	// Use this for initialization
	void Start () {
		screamer = (Screamer)transform.root.GetComponent(typeof(Screamer));
	}
	
	void OnBecameVisible()
	{
		screamer.canAttack = true;
	}
	
	void OnBecameInvisible()
	{
		// Destroys the whole root object, not just this renderer.
		if (screamer.oneWay && screamer.attacked)
			Destroy(transform.root.gameObject);
		else if (screamer.target.transform.position.x < screamer.leftLimit ||	screamer.target.transform.position.x > screamer.rightLimit)
		{
			screamer.canAttack = false;
		}
	}
}
