/*
 * Lowers the linked elevator by starting its MoveDown coroutine when the player enters this
 * trigger after the elevator has finished rising.
 */
using System;
using UnityEngine;


[Serializable]
public class ElevatorResetTrigger : MonoBehaviour
{
	public Elevator elevator;

	
	public void  OnTriggerEnter ( Collider other  ){
		if (other.collider.transform.root.tag == "Player" && elevator.finished) {
			StartCoroutine(elevator.MoveDown());
		}
	
	}

}
