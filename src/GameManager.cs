/*
 * Sets the static joystickEnabled flag when Unity reports any joystick at startup.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour {
	[NonSerialized]
	public static bool joystickEnabled;
	
	public void  Start (){
		if (Input.GetJoystickNames().Length > 0){
			joystickEnabled = true;
		}
	}
}
