using UnityEngine;

[System.Serializable]
public class SpitterShot : MonoBehaviour
{
	public Transform projectile;
	public bool upsideDown;

	private float horizontalOffset;
	private float lob = 0.75f;
	private Vector3 startingVelocity;

	private Transform spawnTarget;
	private Transform target;

	public virtual void  Start ()
	{
		spawnTarget = transform;
		target = GameObject.FindWithTag("Player").transform;
	}

	public virtual void  Update ()
	{
	}

	/// <summary>
	/// Works in per-fixed-step units: gravity is scaled by time squared, the start velocity is
	/// solved over t_lob steps, then divided by time to get units per second.
	/// </summary>
	public virtual Vector3  GetTrajectoryVelocity (Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity) {
		// Time = 1 over framerate in fixed update;
		float time = Time.fixedDeltaTime;
		
		// Distance fixed over discreet steps
		float t_max = Mathf.Ceil(1 / time);
		
		// lob scales the number of fixed steps to the target, e.g. at 0.02 s fixedDeltaTime t_max
		// is 50, and lob 1.5 gives 75 steps of flight.
		float t_lob = lob * t_max;
		
		// Shift to calc space
		Vector3 g_prime = time * time * gravity; 
		Vector3 target_v = targetPosition;
		Vector3 start_v = startingPosition;
		
		// Formula from galileo! Should be same as starting velocity!
		Vector3 vel = (start_v + (((t_lob * t_lob) + t_lob) * g_prime) / 2.0f - target_v) / t_lob * -1;
		
		// Adjust for time and return
		vel /= time;
		return vel;
	}

	public virtual void  Fire (){

		// The horizontal distance plus the absolute height difference picks the lob; this is a
		// rough total, not the path length.
		Vector3 diagonalDistance = (target.position - transform.position);
		float verticalDistance = diagonalDistance.y;
		diagonalDistance.y = 0;
		float totalDistance = diagonalDistance.magnitude;
		totalDistance += Mathf.Abs(verticalDistance); // added in how high it has to go if it's below
		
		Transform projectileSpawned = null;

		// sets determines the pitch of the trajectory
		// experimentally determined

		if(totalDistance <= 5)      // if close, don't lob it as much
			lob = 1.2f;
		else if(totalDistance <= 8)	// if medium distance, lob it more
			lob = 1.5f;
		else // if it's far, lob it even more
			lob = 1.0f;
		
		// if player is below the enemy, lob it extra high?
		if(target.position.y < (transform.position.y - 1.3f))  
			lob += 0.5f;
		
		startingVelocity = GetTrajectoryVelocity(spawnTarget.position, target.position, lob, Physics.gravity);
		projectileSpawned = PoolManager.Pools["Projectiles"].Spawn(projectile, spawnTarget.position, Quaternion.identity);
		
		// Pooled projectiles can come back still moving, so their velocity is cleared before the
		// impulse.
		projectileSpawned.gameObject.rigidbody.velocity = Vector3.zero;
		projectileSpawned.gameObject.rigidbody.angularVelocity = Vector3.zero;

		// The computed value is applied as an impulse, so the resulting speed also depends on the
		// projectile's mass.
		if(!upsideDown) //if the projectile doesn't fly upside down, add the force. Otherwise, it will apply after changing the rotation
			projectileSpawned.gameObject.rigidbody.AddForce(startingVelocity, ForceMode.Impulse);
	}
}
