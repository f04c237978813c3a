/// <summary>
/// Fires missiles. A fresh press may fire once fireRate (0.3 s) has passed; holding the button
/// repeats every holdDownFireRate (0.4 s).
/// </summary>
[System.Serializable]
public class MissileLauncher : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform projectile;
	public float fireRate;
	public float holdDownFireRate;
	public UnityEngine.AudioClip rocketThrust;
	private float nextFire;
	private float nextFire2;
	public MissileLauncher()
	{
		fireRate = 0.3f;
		holdDownFireRate = 0.4f;
	}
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
		var clone = ((UnityEngine.Transform) (UnityEngine.Object.Instantiate(projectile, ((UnityEngine.Component) (this)).transform.position, ((UnityEngine.Component) (this)).transform.rotation)));
		var position = ((UnityEngine.Component) (clone)).transform.position;
		position.z = 0;
		((UnityEngine.Component) (clone)).transform.position = position;
		// The x angle is flipped (90 versus 270) so the missile faces the opposite vertical
		// direction when gravity is inverted.
		if (CarController.magRims == true)
		{
			var angles = new UnityEngine.Vector3((float) (90), (float) (90), (float) (0));
			var rotation = ((UnityEngine.Component) (clone)).transform.rotation;
			rotation.eulerAngles = angles;
			((UnityEngine.Component) (clone)).transform.rotation = rotation;
		}
		else
		{
			var angles = new UnityEngine.Vector3((float) (270), (float) (90), (float) (0));
			var rotation = ((UnityEngine.Component) (clone)).transform.rotation;
			rotation.eulerAngles = angles;
			((UnityEngine.Component) (clone)).transform.rotation = rotation;
		}
	}
}
