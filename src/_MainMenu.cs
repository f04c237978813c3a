/*
 * Draws the main menu as a centred column of nine IMGUI buttons; button rectangles are relative to
 * the group.
 */
using System;
using UnityEngine;

[Serializable]
public class _MainMenu : MonoBehaviour {
	
	public virtual void Update() {
	}
	
	public virtual void OnGUI() {
		// Centres the 180x370 group by starting it half its width left and half its height above
		// screen centre.
		GUI.BeginGroup(new Rect(Screen.width / 2 - 90, Screen.height / 2 - 185, 180, 370));
		if(GUI.Button(new Rect(5, 5, 170, 30), "Continue")) {
			Application.LoadLevel("Level1");
		}
		if(GUI.Button(new Rect(5, 45, 170, 30), "New Game")) {
			Application.LoadLevel("Level1");
		}
		if(GUI.Button(new Rect(5, 85, 170, 30), "Level Select")) {
		}
		if(GUI.Button(new Rect(5, 125, 170, 30), "Options")) {
			Application.LoadLevel("Options Menu");
		}
		if(GUI.Button(new Rect(5, 165, 170, 30), "Trophy Room")) {
		}
		if(GUI.Button(new Rect(5, 205, 170, 30), "Achievements")) {
		}
		if(GUI.Button(new Rect(5, 245, 170, 30), "Leaderboards")) {
		}
		if(GUI.Button(new Rect(5, 285, 170, 30), "Credits")) {
		}
		// Application.Quit has no effect in the editor.
		if(GUI.Button(new Rect(5, 325, 170, 30), "Quit")) {
			Application.Quit();
		}
		GUI.EndGroup();
	}
}
