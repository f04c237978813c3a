/*
 * When the player's car hits the pad, the pad sets the car's upward speed to velocity. It can also
 * set the horizontal speed to horizontalVelocity and turn off CarController.canMove for one
 * second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BouncePad : MonoBehaviour  {
	public float velocity = 40;
	public float horizontalVelocity = 10;
	public bool propelHorizontal = false;
	
	public virtual void OnCollisionEnter ( Collision other ) {
		if (other.collider.transform.root.CompareTag("Player")) {
			AudioController.Play("BouncePad");
			CarController.canJump = false;
			transform.root.animation.CrossFade("Bounce");
			// Drag is set to zero so the launch speed is not slowed by the rigidbody's damping.
			other.rigidbody.drag = 0f;
			Vector3 tempVector = other.rigidbody.velocity;
			tempVector.y = velocity;
			other.rigidbody.velocity = tempVector;
			if (propelHorizontal == true) {
				// Movement is turned off in the same frame that the x speed is set.
				StartCoroutine(SetMovement());
				tempVector = other.rigidbody.velocity;
				tempVector.x = horizontalVelocity;
				other.rigidbody.velocity = tempVector;
			}
		}
	}
	public virtual IEnumerator SetMovement () {
		CarController.canMove = false;
		yield return new WaitForSeconds(1);
		CarController.canMove = true;
	}
}
