/*
 * Shows one of four fixed hint texts while the player stays inside this trigger. hintTrigger, set
 * per instance, picks which flag enter sets and exit clears; values other than 1 to 4 do nothing.
 * Only colliders whose root object is tagged Player count.
 */
using System;
using UnityEngine;

[Serializable]
public class _Hints : MonoBehaviour {
	
	private string displayText1 = "Health pickups will heal you.";
	private string displayText2 = "Driving over spikes will hurt you.";
	private string displayText3 = "Weapon powerups will make your weapons stronger.";
	private string displayText4 = "The Amplify Damage powerup will double your weapon damage for 30 seconds.";
	public int hintTrigger;
	private bool displayTextFlag1;
	private bool displayTextFlag2;
	private bool displayTextFlag3;
	private bool displayTextFlag4;
	
	public virtual void OnTriggerEnter(Collider player) {
		// Checks the root's tag so a hit on any child collider of the player counts.
		if(player.collider.transform.root.tag == "Player") {
			{
				int trigger = hintTrigger;
				switch (trigger) {
					case 1: {
						displayTextFlag1 = true;
						break;
					}
					case 2: {
						displayTextFlag2 = true;
						break;
					}
					case 3: {
						displayTextFlag3 = true;
						break;
					}
					case 4: {
						displayTextFlag4 = true;
						break;
					}
					default: {
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the same flag enter set, so the hint disappears as soon as the player leaves.
	/// </summary>
	public virtual void OnTriggerExit(Collider player) {
		if(player.collider.transform.root.tag == "Player") {
			{
				int trigger = hintTrigger;
				switch (trigger) {
					case 1: {
						displayTextFlag1 = false;
						break;
					}
					case 2: {
						displayTextFlag2 = false;
						break;
					}
					case 3: {
						displayTextFlag3 = false;
						break;
					}
					case 4: {
						displayTextFlag4 = false;
						break;
					}
					default: {
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// If several flags are set at once, only the lowest-numbered hint is drawn; all use the same
	/// centred 200x120 box.
	/// </summary>
	public virtual void OnGUI() {
		if(displayTextFlag1) {
			// The box starts 100 px left of and 200 px above the screen centre; the label sits 10
			// px and 20 px inside it.
			GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Hint!");
			GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), displayText1);
		}
		else {
			if(displayTextFlag2) {
				GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Hint!");
				GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), displayText2);
			}
			else {
				if(displayTextFlag3) {
					GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Hint!");
					GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), displayText3);
				}
				else {
					if(displayTextFlag4) {
						GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 200, 200, 120), "Hint!");
						GUI.Label(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 180, 180, 120), displayText4);
					}
				}
			}
		}
	}
}
