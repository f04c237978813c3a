/*
 * While Fire1 is held during play, starts an iTween spin of one full turn about y over 0.25 s,
 * again every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateGunBarrel : MonoBehaviour
{
	public void Update()
	{
		if(!PauseMenu.paused && !CarController.playerDead && Input.GetButton("Fire1"))
		{
			iTween.RotateBy(gameObject, iTween.Hash("y", 1, "time", 0.25f, "easetype", "linear"));
		}
	}
}
