/*
 * Plays the "River" sound at this object on start, only when acidPit is set.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayLevelSound : MonoBehaviour
{
	public bool acidPit;
	
	public void Start ()
	{
		if(acidPit)
			AudioController.Play("River", gameObject.transform);
	}
}
