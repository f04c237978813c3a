/*
 * Shows an explanatory pop-up the first time a collectible of each rarity touches this object's
 * trigger. OnTriggerEnter only raises a per-rarity text flag. OnGUI draws at most one pop-up,
 * checking common, then uncommon, then rare, and counts down a single shared timer. When the timer
 * runs out, that rarity's text flag clears and its done flag is set so it never shows again, and
 * the timer resets for the next one.
 */
using System;
using UnityEngine;

[Serializable]
public class _FirstPickups : MonoBehaviour {
	
	private string commonText = "You have found a common collectible. Common collectibles are scattered throughout the levels.";
	private bool commonTextFlag;
	private bool commonFlag;
	private string uncommonText = "You have found an uncommon collectible. Uncommon collectibles are hidden in areas throughout the levels.";
	private bool uncommonTextFlag;
	private bool uncommonFlag;
	private string rareText = "You have found a rare collectible. A rare collectible is hidden in a secret area in every level.";
	private bool rareTextFlag;
	private bool rareFlag;
	/// <summary>
	/// Seconds each pop-up stays up; copied into countDown in Start.
	/// </summary>
	private float displayTime = 10;
	private float countDown;
	
	public virtual void Start() {
		countDown = displayTime;
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.tag == "Collectible Common") {
			commonTextFlag = true;
		}
		else {
			if(other.tag == "Collectible Uncommon") {
				uncommonTextFlag = true;
			}
			else {
				if(other.tag == "Collectible Rare") {
					rareTextFlag = true;
				}
			}
		}
	}
	
	public virtual void OnGUI() {
		if(commonTextFlag && !commonFlag) {
			GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Common Collectible Found!");
			GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), commonText);
			// OnGUI can run several times per frame, so the timer falls on the repaint pass alone.
			if(Event.current.type == EventType.Repaint) countDown -= 1 * Time.deltaTime;
			if(!(countDown > 0)) {
				commonTextFlag = false;
				commonFlag = true;
				countDown = displayTime;
			}
		}
		else {
			if(uncommonTextFlag && !uncommonFlag) {
				GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Uncommon Collectible Found!");
				GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), uncommonText);
				if(Event.current.type == EventType.Repaint) countDown -= 1 * Time.deltaTime;
				if(!(countDown > 0)) {
					uncommonTextFlag = false;
					uncommonFlag = true;
					countDown = displayTime;
				}
			}
			else {
				if(rareTextFlag && !rareFlag) {
					GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Rare Collectible Found!");
					GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), rareText);
					if(Event.current.type == EventType.Repaint) countDown -= 1 * Time.deltaTime;
					if(!(countDown > 0)) {
						rareTextFlag = false;
						rareFlag = true;
						countDown = displayTime;
					}
				}
			}
		}
	}
}
