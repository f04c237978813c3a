/// <summary>
/// Fires missiles. A fresh press may fire once fireRate (0.3 s) has passed; holding the button
/// repeats every holdDownFireRate (0.4 s).
/// </summary>
[System.Serializable]
public class MissileLauncher : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform projectile;
	public float fireRate = 0.3f;
	public float holdDownFireRate = 0.4f;
	public UnityEngine.AudioClip rocketThrust;
	private float nextFire;
	private float nextFire2;
	public virtual void Update()
	{
		if (!(CarController.playerDead))
		{
			if ((UnityEngine.Input.GetButtonDown("Fire1") && !(UnityEngine.Time.time <= nextFire2) && !(PauseMenu.paused)))
			{
				Fire();
			}
			else if ((UnityEngine.Input.GetButton("Fire1") && !(UnityEngine.Time.time <= nextFire) && !(PauseMenu.paused)))
			{
				Fire();
			}
		}
	}
	public virtual void Fire()
	{
		// Both timers reset on every shot. For a shot at t = 10, a new press may fire from 10.3 s,
		// a held button from 10.4 s.
		nextFire = UnityEngine.Time.time + holdDownFireRate;
		nextFire2 = UnityEngine.Time.time + fireRate;
		var clone = (UnityEngine.Transform)UnityEngine.Object.Instantiate(projectile, this.transform.position, this.transform.rotation);
		var position = clone.transform.position;
		position.z = 0;
		clone.transform.position = position;
		// The x angle is flipped (90 versus 270) so the missile faces the opposite vertical
		// direction when gravity is inverted.
		if (CarController.magRims == true)
		{
			var angles = new UnityEngine.Vector3(90, 90, 0);
			var rotation = clone.transform.rotation;
			rotation.eulerAngles = angles;
			clone.transform.rotation = rotation;
		}
		else
		{
			var angles = new UnityEngine.Vector3(270, 90, 0);
			var rotation = clone.transform.rotation;
			rotation.eulerAngles = angles;
			clone.transform.rotation = rotation;
		}
	}
}
