/*
 * Runs a dropped mine. Start orients the mine according to CarController.magRims, puts it on the z
 * = 0 plane and starts a tiny looping drift with iTween. In magRims mode gravity is turned off and
 * FixedUpdate pushes the mine upward instead. An explosive mine blows up when its fuse runs out or
 * when it touches an Enemy-tagged trigger. A non-explosive mine simply disappears on enemy
 * contact.
 */
using UnityEngine;

[System.Serializable]
public class Mine : MonoBehaviour
{
	public int damage = 25;
	public float maxRotationSpeed = 60f;
	public bool rotate;
	private Vector3 rotSpeed;
	private float powerupCountdown;
	public GameObject explosion;
	public bool explosives;
	public float fuseTime = 3f;
	private GameObject player;
	private bool magRimsOn;
	public bool depthCharge;
	public virtual void Start()
	{
		player = GameObject.FindWithTag("Player");
		// insideUnitSphere has a magnitude of at most 1, so the spin vector is at most
		// maxRotationSpeed degrees per second (60 by default). It is used only when rotate is set.
		rotSpeed = Random.insideUnitSphere * maxRotationSpeed;
		((PlayerWeaponExplosion)explosion.GetComponent(typeof(PlayerWeaponExplosion))).damage = damage;
		if (CarController.magRims == true)
		{
			this.rigidbody.useGravity = false;
			magRimsOn = true;
			// Depth charges keep their spawn rotation. Other mines are tilted to x = 90 in magRims
			// mode and to x = 270 otherwise.
			if (!depthCharge) 
			{
				var rotation = this.transform.rotation;
				var angles = rotation.eulerAngles;
				angles.x = 90;
				rotation.eulerAngles = angles;
				this.transform.rotation = rotation;
			}
		}
		else if (!depthCharge)
		{
			var rotation = this.transform.rotation;
			var angles = rotation.eulerAngles;
			angles.x = 270;
			rotation.eulerAngles = angles;
			this.transform.rotation = rotation;
		}
		var position = this.transform.position;
		position.z = 0;
		this.transform.position = position;
		// The mine shifts 0.001 units on x over 3 seconds and back again, endlessly.
		var moveArgs = new Boo.Lang.Hash();
		moveArgs.Add("x", 0.001f);
		moveArgs.Add("time", 3);
		moveArgs.Add("looptype", "pingPong");
		moveArgs.Add("easetype", "linear");
		iTween.MoveBy(this.gameObject, moveArgs);
	}
	public virtual void Update()
	{
		if (explosives)
		{
			// The countdown uses scaled deltaTime, so it freezes while paused. A fuseTime of 3
			// explodes about 3 seconds after spawn, once the value is no longer positive.
			fuseTime -= Time.deltaTime;
			if (!(fuseTime > 0))
			{
				Explode();
				Object.Destroy(this.gameObject);
			}
		}
		if (rotate)
		{
			this.transform.Rotate(rotSpeed * Time.deltaTime);
		}
	}
	public virtual void FixedUpdate()
	{
		if (magRimsOn)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. The mine therefore gains
			// 9 units/s² upward, which stands in for the gravity disabled in Start.
			var velocityY = this.rigidbody.velocity.y + 9 * Time.deltaTime;
			var velocity = this.rigidbody.velocity;
			velocity.y = velocityY;
			this.rigidbody.velocity = velocity;
		}
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Enemy"))
		{
			if (explosives)
			{
				Explode();
			}
			Object.Destroy(this.gameObject);
		}
	}
	/// <summary>
	/// Only the sound and the explosion prefab are spawned here. Callers destroy the mine
	/// themselves.
	/// </summary>
	public virtual void Explode()
	{
		AudioController.Play("MineExplosion", this.gameObject.transform.position, null);
		Object.Instantiate(explosion, this.transform.position, this.transform.rotation);
	}
}
