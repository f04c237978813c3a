/*
 * Runs the first boss encounter from arena entry to the reopening of the exit. When the player
 * touches the trigger, OnTriggerEnter locks the car and camera, closes the front gate, starts the
 * music and the boss introduction, and after about 3.2 seconds shows the health bar and gives
 * control back. After the boss is defeated, StartEndSequence runs EndSequence and then
 * EndMessages, which place the beams on the boss, beam him up and open the back gate.
 * ResetBossArena puts back the gates, trigger, camera flag and boss so the fight can start again.
 * Start must run first, because every other method uses the references and gate positions it
 * caches.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossArena : MonoBehaviour  {
	public Transform platform;
	public GameObject frontGate;
	public GameObject backGate;
	public GameObject spaceshipBeam;
	public GameObject teleportBeam;
	public GameObject defeatedMessage;
	public GameObject paymentMessage; //Payment received! Continue.
	public UILabel upgradesMessage;
	public GameObject bossHealthBar;
	private bool musicPlaying;
	private MainCamera mainCamera;
	public bool enteredArena = false;
	private Boss1 boss1;
	private int cameraZ = -23;
	private CarController carController;
	private Vector3 frontGateOriginalPosition;
	private Vector3 backGateOriginalPosition;
	
	public virtual void Start () {
		// The gate positions are recorded here because the iTween moves change them later, and
		// ResetBossArena needs the originals to put them back.
		mainCamera = (MainCamera)GameObject.Find("Main Camera").GetComponent(typeof(MainCamera));
		carController = (CarController)GameObject.FindWithTag("Player").GetComponent(typeof(CarController));
		boss1 = (Boss1)GameObject.Find("Boss1").GetComponent(typeof(Boss1));
		frontGateOriginalPosition = frontGate.transform.position;
		backGateOriginalPosition = backGate.transform.position;
	}

	/// <summary>
	/// Reverses what OnTriggerEnter changed. Turning the collider back on lets the arena trigger
	/// fire again, and clearing musicPlaying lets the boss music restart on the next entry.
	/// </summary>
	public virtual void ResetBossArena () {
		enteredArena = false;
		boss1.bossResetting = true;
		mainCamera.bossArena = false;
		bossHealthBar.SetActive(false); //If the player just reset, we don't want the boss health bar to be visible in future levels.
		this.gameObject.collider.enabled = true;
		frontGate.transform.position = frontGateOriginalPosition;
		backGate.transform.position = backGateOriginalPosition;
		musicPlaying = false;
		boss1.ResetBoss(); //Player boss has been defeated; reset the boss fight.
	}

	/// <summary>
	/// Unity runs this trigger as a coroutine because it returns IEnumerator. The enteredArena
	/// check and the disabled collider keep the sequence to a single run per entry.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter ( Collider other ) {
		if ((enteredArena == false) && other.collider.transform.root.tag == "Player") {
			enteredArena = true;
			boss1.bossResetting = false;
			this.gameObject.collider.enabled = false;
			if (musicPlaying == false) {
				musicPlaying = true;
				AudioController.PlayMusic("Boss1Music");
			}
			// The front gate slides to y 107 in one second, and iTween then calls GateClosed on
			// this object.
			iTween.MoveTo(frontGate, iTween.Hash("y", 107, "time", 1, "easetype", "linear", "oncomplete", "GateClosed", "oncompletetarget", this.gameObject));
			AudioController.Play("GateMove");
			mainCamera.bossArena = true;
			mainCamera.canMove = false;
			CarController.canMove = false;
			CarController.canJump = false;
			// Clearing the root rigidbody's velocity stops the car where it entered.
			other.collider.transform.root.gameObject.rigidbody.velocity = Vector3.zero;
			// The camera moves to x 1206 and z cameraZ (-23) in the same second the gate takes to
			// close.
			iTween.MoveTo(mainCamera.gameObject, iTween.Hash("x", 1206, "z", cameraZ, "time", 1, "easetype", "linear"));
			// Waits for both one-second tweens to finish before the gate loop sound is stopped.
			yield return new WaitForSeconds(1f);
			AudioController.Stop("GateMove");
			StartCoroutine(boss1.Introduction()); //Boss Animation Activates
			// The introduction gets 2.2 seconds before the health bar appears full (1f) and
			// movement is allowed again.
			yield return new WaitForSeconds(2.2f);
			bossHealthBar.SetActive(true);
			boss1.health.healthBar.SendMessage("SetValueF", 1f);
			mainCamera.canMove = true;
			CarController.canMove = true;
			CarController.canJump = true;
		}
	}
	
	/// <summary>
	/// This is the iTween completion callback for the front gate.
	/// </summary>
	public virtual void GateClosed () {
		AudioController.Play("GateStop");
	}
	
	public virtual void StartEndSequence () {
		StartCoroutine(EndSequence());
	}
	
	//Boss has been defeated and is preparing to warp to his ship, followed by the player.
	public virtual IEnumerator EndSequence () {
		// The waits in this method add up to 3 + 2 + 1 + 0.5 + 0.5 + 2 + 2 = 11 seconds before
		// EndMessages starts.
		yield return new WaitForSeconds(3f);
		AudioController.StopMusic(2f);
		// Both beams are lined up with the boss's current x. The spaceship beam also gets a fixed
		// height of 127.4.
		spaceshipBeam.transform.position = new Vector3 (boss1.gameObject.transform.position.x, spaceshipBeam.transform.position.y, spaceshipBeam.transform.position.z);
		spaceshipBeam.transform.position = new Vector3 (spaceshipBeam.transform.position.x, 127.4f, spaceshipBeam.transform.position.z);
		teleportBeam.transform.position = new Vector3 (boss1.gameObject.transform.position.x, teleportBeam.transform.position.y, teleportBeam.transform.position.z);
		defeatedMessage.SetActive(true);
		yield return new WaitForSeconds(2f);
		spaceshipBeam.SetActive(true);
		yield return new WaitForSeconds(1f);
		teleportBeam.particleEmitter.emit = true;
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("WarpToShip", boss1.gameObject.transform);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(boss1.BeamUp());
		yield return new WaitForSeconds(2f);
		defeatedMessage.SetActive(false);
		yield return new WaitForSeconds(2f);
		bossHealthBar.SetActive(false);
		StartCoroutine(EndMessages());
	}
	
	public virtual IEnumerator EndMessages () {
		paymentMessage.SetActive(true);
		yield return new WaitForSeconds(4f);
		paymentMessage.SetActive(false);
		// The back gate rises to y 122.3 in 1.5 seconds, the same time the wait below allows
		// before the move sound stops.
		iTween.MoveTo(backGate, iTween.Hash("y", 122.3f, "time", 1.5f, "easetype", "linear"));
		// Copying cameraClampEnd into the arena clamp lets the camera follow the player past the
		// arena.
		mainCamera.clampBossArenaEnd = mainCamera.cameraClampEnd;
		AudioController.Play("GateMove");
		yield return new WaitForSeconds(1.5f);
		AudioController.Stop("GateMove");
	}
	
	public virtual void SpawnPlatforms () {
		return;
	}
}
