/*
 * Each call to CallStartKillstreak refills the timer to killstreakDuration, so a kill at 8 s left
 * sets it back to 10. The countdown coroutine starts only if no streak is active, counts down once
 * per frame and clears the flag when it reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Score : MonoBehaviour
{
	public float killstreakDuration = 10;
	float duration;
	
	public int score;
	
	public bool killstreakActive;
	
	public void CallStartKillstreak()
	{
		duration = killstreakDuration;
		
		if(!killstreakActive)
		{
			killstreakActive = true;
			Debug.Log ("Killstreak Active: "+killstreakActive);
			StartCoroutine(StartKillstreak());
		}
	}
	
	public IEnumerator StartKillstreak()
	{	
		while(duration > 0)
		{
			duration -= Time.deltaTime;
			
			yield return null;
		}
		
		if(duration <= 0)
		{
			killstreakActive = false;
			Debug.Log ("Killstreak Active: "+killstreakActive);
		}
	}
}
