/*
 * Moves a platform between its start position and a target position with iTween when the player
 * drives into its trigger. The upward trip spins two wheel animations forward and, through
 * iTween's oncomplete callback, ends in ToggleSprings, which sets finished and returns control to
 * CarController. A separate trigger later starts MoveDown, which plays the wheels in reverse and
 * tweens back to the stored start height. The descent ends in ResetElevator, which clears the
 * flags so the elevator can be ridden again.
 */
using System;
using UnityEngine;
using System.Collections;


[Serializable]
public class Elevator : MonoBehaviour
{

	/// <summary>
	/// Duration in seconds of the outward tween; the return trip in MoveDown is fixed at 3 seconds.
	/// </summary>
	public int time = 15;
	public float endPositionX;
	public float endPositionY;
	public bool vertical = true;
	public bool horizontal = false;
	public bool loop = false;
	public GameObject wheel1;
	public GameObject wheel2;
	/// <summary>
	/// Captured in Start, so the return target is wherever the object sat when the scene began.
	/// </summary>
	private float startPositionX;
	private float startPositionY;
	private string loopText;
	public bool finished = false;
	private bool moving;
	private CarController carController;
	private bool movingDown = false;
	
	void  Start (){
		startPositionX = transform.position.x;
		startPositionY = transform.position.y;
		if (loop) {
			// These strings are iTween loop type names; pingPong makes the tween bounce between
			// its two ends.
			loopText = "pingPong";
		} else {
			loopText = "none";
		}
		carController = (CarController)GameObject.FindWithTag("Player").GetComponent(typeof(CarController));
		
	}
	

	void  Update (){
	
	}
	public IEnumerator MoveDown (){
		// The movingDown guard keeps repeated trigger entries from restarting the descent until
		// OnTriggerEnter or ResetElevator clears it.
		if (!movingDown) {
			movingDown = true;
		yield return new WaitForSeconds (1);
		AudioController.Stop("ElevatorMove");
		AudioController.Play("ElevatorMove", gameObject.transform);
		wheel1.animation["elevatorWheel"].speed = -1;
		wheel2.animation["elevatorWheel"].speed = -1;
		// Setting time to the clip's length together with speed -1 plays the wheel animation
		// backwards from its last frame.
		wheel1.animation["elevatorWheel"].time = wheel1.animation["elevatorWheel"].length;
		wheel2.animation["elevatorWheel"].time = wheel2.animation["elevatorWheel"].length;
			wheel1.animation.Play("elevatorWheel");
			wheel2.animation.Play("elevatorWheel");
			if (vertical && !horizontal){
				iTween.Stop(gameObject);
				iTween.MoveTo(
					gameObject, new Hashtable{
						{"y", startPositionY},
						{"time", 3},
						{"looptype", loopText},
						{"easetype","linear"},
						{"oncomplete", "ResetElevator"}
    				});
		}else if (horizontal && !vertical){
			
		}else if (vertical && horizontal){
			
		}
		}
		
	}
	
	public void  OnTriggerEnter ( Collider other   ){
		if (!finished && other.collider.transform.root.tag == "Player") {
			
			AudioController.Stop("ElevatorMove");
			AudioController.Play("ElevatorMove", gameObject.transform);
			moving = true;
			// Stopping any running tween first, such as a descent, keeps two MoveTo calls from
			// driving the position at once.
			iTween.Stop(gameObject);
			movingDown = false;
			wheel1.animation["elevatorWheel"].speed = 1;
			wheel2.animation["elevatorWheel"].speed = 1;
			wheel1.animation["elevatorWheel"].time = 0;
			wheel2.animation["elevatorWheel"].time = 0;
			wheel1.animation.Play("elevatorWheel");
			wheel2.animation.Play("elevatorWheel");
			if (vertical && !horizontal){
				iTween.MoveTo(
					gameObject, new Hashtable{
						{"y", endPositionY},
						{"time", time},
						{"looptype", loopText},
						{"easetype","linear"},
						{"oncomplete", "ToggleSprings"}
    				});
				
			}else if (horizontal && !vertical){
				// This horizontal move has no oncomplete, so finished is not set by it.
				iTween.MoveTo(
					gameObject, new Hashtable{
						{"x", endPositionX},
						{"time", time},
						{"looptype", loopText},
						{"easetype","linear"}
    				});
					
			}else if (vertical && horizontal){
				
			}
		}
		
			
	}
	public void ToggleSprings(){
		AudioController.Stop("ElevatorMove");
		AudioController.Play("ElevatorStop", gameObject.transform);
		finished = true;
		carController.ToggleSprings(true);
		carController.onElevator = false;
		// Speed 0 freezes the wheels on their current frame rather than rewinding them.
		wheel1.animation["elevatorWheel"].speed = 0;
		wheel2.animation["elevatorWheel"].speed = 0;
	}
	
	public void ResetElevator (){
		AudioController.Stop("ElevatorMove");
		AudioController.Play("ElevatorStop", gameObject.transform);
		moving = false;
		movingDown = false;
		finished = false;
		wheel1.animation["elevatorWheel"].speed = 0;
		wheel2.animation["elevatorWheel"].speed = 0;
	}

}
