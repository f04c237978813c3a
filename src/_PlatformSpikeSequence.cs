/*
 * Runs one timed cycle per spike platform. Each platform gets its own Move coroutine, which shakes
 * it, moves it 1.5 units up or down with iTween, waits, shakes it again and moves it back. spikes,
 * firstDelay, secondDelay and startBottom share the platform index and must be at least as long as
 * spikes.
 */
using System;
using UnityEngine;

[Serializable]
public class _PlatformSpikeSequence : MonoBehaviour {
	
	public GameObject[] spikes;
	public float[] firstDelay;
	public float[] secondDelay;
	public bool[] startBottom;
	public float moveTime = 0.1f;
	public float animationDelay = 1.0f;
	public bool canMove = true;
	private float firstMove = -1.5f;
	private float secondMove = 1.5f;
	
	public virtual void Start() {
		StartSequence();
	}
	
	public virtual void StartSequence() {
		if(canMove) {
			for(int i = 0; i < spikes.Length; i++) {
				StartCoroutine(Move(i));
			}
		}
	}
	
	public virtual System.Collections.IEnumerator Move(int platform) {
		if(startBottom[platform]) {
			firstMove = 1.5f;
			secondMove = -1.5f;
		}
		else {
			firstMove = -1.5f;
			secondMove = 1.5f;
		}
		// firstMove and secondMove are shared by all coroutines, so each coroutine copies them to
		// locals before its first yield.
		float platformFirstMove = firstMove;
		float platformSecondMove = secondMove;
		Debug.Log(firstMove);
		// Waiting firstDelay minus animationDelay makes the shake end exactly at firstDelay: with
		// 3 and 1, the shake starts at 2 s and the move at 3 s.
		yield return new WaitForSeconds(firstDelay[platform] - animationDelay);
		spikes[platform].animation.Play("platformSpikesShake");
		yield return new WaitForSeconds(animationDelay);
		Boo.Lang.Hash firstArgs = new Boo.Lang.Hash();
		firstArgs.Add("y", platformFirstMove);
		firstArgs.Add("time", moveTime);
		firstArgs.Add("easetype", "linear");
		iTween.MoveBy(spikes[platform], firstArgs);
		spikes[platform].animation.Stop();
		yield return new WaitForSeconds(moveTime + secondDelay[platform] - animationDelay);
		spikes[platform].animation.Play("platformSpikesShake");
		yield return new WaitForSeconds(animationDelay);
		Boo.Lang.Hash secondArgs = new Boo.Lang.Hash();
		secondArgs.Add("y", platformSecondMove);
		secondArgs.Add("time", moveTime);
		secondArgs.Add("easetype", "linear");
		iTween.MoveBy(spikes[platform], secondArgs);
		spikes[platform].animation.Stop();
		yield return new WaitForSeconds(moveTime);
	}
}
