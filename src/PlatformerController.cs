/*
 * Moves a CharacterController-driven platformer character, with Update running each frame's steps
 * in a fixed order. It reads the jump press, smooths horizontal speed, applies gravity, then
 * applies jumping. It carries the character along with any platform stood on last frame, moves it,
 * handles landing and toggles the jump particles. Speed, direction and jump timing live in the
 * movement and jump objects, which every method reads and writes as shared state. ApplyJumping
 * reaches DidJump through SendMessage to record the jump's start time and height.
 * OnControllerColliderHit fires during controller.Move and names the platform that the next frame
 * follows.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu ("2D Platformer/Platformer Controller")]
[RequireComponent (typeof(CharacterController))]
public class PlatformerController : MonoBehaviour
{
	//*********************************************************************	
	//*********************************************************************
	//Variables
	public 	bool 							canControl = true;		
	
	public 	Transform 						spawnPoint;
	
	//player variables
	//the class holds the variables for 
	//movement, jumping, smoothed movement direction
	public 	PlatformerControllerMovement	movement;
	public 	PlatformerControllerJumping		jump;
	
	private CharacterController 			controller;	
	/// <summary>
	/// True once the air jump has been used; only a ground jump in ApplyJumping clears it, so
	/// landing by itself does not give the air jump back.
	/// </summary>
	private bool 							doublejump;
	/// <summary>
	/// Set only by OnControllerColliderHit while controller.Move runs and cleared before each Move,
	/// so it names a platform only if it was stood on during the latest move.
	/// </summary>
	private Transform 						activePlatform;
	/// <summary>
	/// The character's position in the platform's local space, stored after the move; next frame it
	/// is turned back into world space to see how far the platform carried that point.
	/// </summary>
	private Vector3 						activeLocalPlatformPoint;
	/// <summary>
	/// World position stored together with activeLocalPlatformPoint; the difference from the
	/// re-transformed local point is the platform's movement over one frame.
	/// </summary>
	private Vector3 						activeGlobalPlatformPoint;
	/// <summary>
	/// Platform velocity in units per second, copied into inAirVelocity when jumping so the
	/// character keeps the platform's momentum in the air.
	/// </summary>
	private Vector3 						lastPlatformVelocity;
	
	private bool 							areEmittersOn;
	/// <summary>
	/// Set on the frame Jump goes down and cleared at the end of ApplyJumping, so an air jump needs
	/// a fresh press rather than a held button.
	/// </summary>
	private bool 							jumpPressed;
	//*********************************************************************	
	//*********************************************************************
	//*********************************************************************	
	//	Awake()	
	//	called:	first, happens once
	//
	//	sets the movement direction	and the variable controller to
	//	CharacterController
	public virtual void Awake() {
		// Starting facing; UpdateSmoothedMovementDirection replaces it with (h, 0, 0) once there
		// is input.
		movement.direction = transform.TransformDirection(Vector3.forward);
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		Spawn();
	}
	
	//*********************************************************************
	//	Spawn()	
	//	called:	when player is spawned, at start of level, and when player
	//			hits a checkpoint
	//
	//	sets vertical speed and speed to zero, and moves the position of
	//	the spawn point to the spawn point object
	public virtual void Spawn() {
		movement.verticalSpeed = 0;
		movement.speed = 0;

		// spawnPoint must be assigned, because Awake calls Spawn before anything else runs.
		transform.position = spawnPoint.position;
	}
	
	//*********************************************************************
	//	OnDeath()	
	//	called:	GameObject position
	//
	//	sets functionality for when the player is hit by an enemy attack, 
	//	fall in an acid pit, or dies in any way
	public virtual void	OnDeath()
	{
		Spawn();
	}
	
	//*********************************************************************
	//	UpdateSmoothedMovementDirection()	
	//	called:	last
	//
	//	this will update the players movement direction and allow it to 
	//	be smoothed	
	public virtual void UpdateSmoothedMovementDirection() {
		// Raw axis with no input smoothing; the gradual change comes from the speed Lerp below
		// instead.
		float h = Input.GetAxisRaw("Horizontal");
		
		if (!canControl)
			h = 0;
		
		// A 0.1 dead zone; direction only changes while moving, so the character keeps facing its
		// last way when idle.
		movement.isMoving = Mathf.Abs(h) > 0.1f;
		if(movement.isMoving)
			movement.direction = new Vector3(h, 0, 0);
		
		if (controller.isGrounded) {

			// Fraction of the remaining gap to target speed that is closed this frame; with
			// speedSmoothing 10 at 60 fps that is about 0.17 per frame, and Lerp clamps it at 1.
			float normalizedSpeed = movement.speedSmoothing * Time.deltaTime;
	
			// The input size is capped at 1 and scaled by run or walk speed, and the sign stays in
			// direction; for example h = -0.5 with walkSpeed 4 gives a speed of 2.
			float targetSpeed = Mathf.Min(Mathf.Abs(h), 1f);
			if (Input.GetButton("Sprint") && canControl)
				targetSpeed *= movement.runSpeed;
			else
				targetSpeed *= movement.walkSpeed;
			movement.speed = Mathf.Lerp(movement.speed, targetSpeed, normalizedSpeed);
			movement.hangTime = 0;
		} else {
			// In the air, speed stays fixed and input only pushes inAirVelocity by the sign of h,
			// growing while held until Update zeroes it on landing.
			movement.hangTime += Time.deltaTime;
			if (movement.isMoving)
				movement.inAirVelocity += new Vector3(Mathf.Sign(h), 0, 0) * Time.deltaTime * movement.inAirControlAcceleration;
		}
	}
	
	//*********************************************************************
	//	FixedUpdate()	
	//	called:	After physics calculations
	//
	//	This function is called after each physics calculation
	public virtual void FixedUpdate() {
		// Pins the character to z = 0 at every physics step, keeping it on the 2D play plane.
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
	}
	
	//*********************************************************************
	//	ApplyJumping()	
	//	called:	during Update()
	//
	//	This will calculate the players speed if/when they are jumping
	//	also allows for double jumping.
	public virtual void ApplyJumping() {
		// Prevent jumping too fast after each other
		if (controller.isGrounded)
		{
			// A buffered ground jump: the press must be under jump.timeout seconds old and at
			// least repeatTime must have passed since the last jump; DidJump later consumes the
			// press.
			if (jump.enabled && Time.time < jump.lastButtonTime + jump.timeout && jump.lastTime + jump.repeatTime <= Time.time)
			{
				movement.verticalSpeed = CalculateJumpVerticalSpeed (jump.height);
				movement.inAirVelocity = lastPlatformVelocity;
				doublejump = false;
				// Reaches DidJump on this object, which sets jumping and records the jump's start
				// time and height; DontRequireReceiver keeps the call from failing when no
				// component handles it.
				SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (jump.doubleenabled && doublejump != true && jumpPressed && (jump.lastTime + jump.repeatTime * 0.9f) <= Time.time) {
			movement.verticalSpeed = CalculateJumpVerticalSpeed (jump.height);
			movement.inAirVelocity = lastPlatformVelocity;
			doublejump = true;
			// This class defines no DidDoubleJump, so here jump.lastTime and lastStartHeight keep
			// their values from the ground jump.
			SendMessage("DidDoubleJump", SendMessageOptions.DontRequireReceiver);
			
		}
		jumpPressed = false;
	}
	
	//*********************************************************************
	//	ApplyGravity()	
	//	called:	during Update()
	//
	//	this will check to see if the player reached an apex while
	//	jumping. Once the player is airborne the gravity will begin to take 
	//	effect with the player 
	public virtual void ApplyGravity() {
		// A held jump affects the early return below: while rising with Jump held and below
		// lastStartHeight + extraHeight without touching a ceiling, gravity is skipped that frame,
		// so longer holds give higher jumps.
		bool jumpButton = Input.GetButton("Jump");
		//check for button pressed / cancel
		if (!canControl)
			jumpButton = false;
		
		//when player is jumping and player reaches apex
		if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0f) {
			jump.reachedApex = true;
			SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}
		//check jumping and position: 1. when player is jumping..
		//2. vertical speed is above zero
		//3. button for jump is held
		//4. the player pos is less than extraheight
		//5. the player is not touching ceiling
		//then gravity is not applied yet
		if (jump.jumping && movement.verticalSpeed > 0.0f 
								&& jumpButton 
								&& transform.position.y < jump.lastStartHeight + jump.extraHeight 
								&& !IsTouchingCeiling()) return;

		//apply gravity
		if (controller.isGrounded)
			movement.verticalSpeed = -movement.gravity * Time.deltaTime;
		else
			movement.verticalSpeed -= movement.gravity * Time.deltaTime;
		// Grounded, the vertical speed is reset to one frame of downward gravity, which keeps the
		// controller pressed onto the ground. In the air it builds up, and the clamp below limits
		// falling to maxFallSpeed; for example gravity 20 and maxFallSpeed 10 reach the cap after
		// 0.5 s.
		Debug.Log (movement.verticalSpeed);
		//examine vertical Speed so it doesnt exceed the max speed needed, 
		//and apply vertical speed to the final movement speed
		movement.verticalSpeed = Mathf.Max (movement.verticalSpeed, -movement.maxFallSpeed);
	}
	
	/// <summary>
	/// Uses v = sqrt(2·h·g), the launch speed that rises exactly h under constant gravity g; for
	/// example h = 1 and g = 20 give about 6.32.
	/// </summary>
	public virtual float CalculateJumpVerticalSpeed(float targetJumpHeight) {

		return Mathf.Sqrt(2*targetJumpHeight*movement.gravity);
	}
	
	//	DidJump()
	//	called: on jump
	//
	//	this will reset all jump variables
	public virtual void	DidJump () {
		jump.jumping = true;
		jump.reachedApex = false;
		jump.lastTime = Time.time;
		jump.lastStartHeight = transform.position.y;
		// Pushing lastButtonTime far into the past makes the timeout test in ApplyJumping fail, so
		// one press cannot start a second ground jump.
		jump.lastButtonTime = -10;
	}
	
	//	UpdateEffects()	
	//	called:	last
	//
	//	updates particle effects for jumping, emitters are switched
	//	on while the player is rising in a jump
	public	void	UpdateEffects() {
		// The emitters are only touched when the rising-in-a-jump state changes, not on every
		// frame.
		bool jumpEmitters = areEmittersOn;
		
		areEmittersOn = jump.jumping && movement.verticalSpeed > 0;
		
		if(jumpEmitters != areEmittersOn)
		{
			foreach (ParticleEmitter child in GetComponentsInChildren(typeof(ParticleEmitter)))
			{
				child.emit = areEmittersOn;
			}	
		}
	}
	
	//*********************************************************************
	//	Update()	
	//	called:	First, each frame
	//
	//	this will be called to control all movement actions for the player
	//	such as jumping, double jumping, moving left and right, etc. this
	//	will also update particle effects

	public	void	Update() {
		// Stores the press time for the buffered ground jump and raises the one-frame flag for the
		// air jump.
		if (Input.GetButtonDown ("Jump") && canControl)
		{
			jump.lastButtonTime = Time.time;
			jumpPressed = true;
		}
		
	
		// The order matters: gravity runs before jumping, so a jump speed set this frame reaches
		// Move without a frame of gravity taken off it.
		UpdateSmoothedMovementDirection();
		ApplyGravity ();
		ApplyJumping();
		
		//moving platforms:

		if (activePlatform != null) {
			// The platform's movement since last frame is where the stored local point is now,
			// minus where it was after the last move.
			var newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			var moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
			transform.position = transform.position + moveDistance;
			// For example, a 0.05 unit shift over 1/60 s gives 3 units per second.
			lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
		} else {
			lastPlatformVelocity = Vector3.zero;
		}
		
		// Cleared so that only a collision during this frame's Move can set it again.
		activePlatform = null;
		
		// Taken after the platform shift, so movement.velocity below counts only the character's
		// own movement.
		Vector3 lastPosition = transform.position;
		
		// The movement of the character
		Vector3 currentMovementOffset = movement.direction * movement.speed + new Vector3 (0, movement.verticalSpeed, 0) + movement.inAirVelocity;

		// We always want the movement to be framerate independent.  Multiplying by Time.deltaTime does this.
		currentMovementOffset *= Time.deltaTime;
		
		// Move the Controller
		movement.collisionFlags = controller.Move (currentMovementOffset);
		
		// The actual velocity after collisions, which can be less than the requested offset when
		// the character is blocked.
		movement.velocity = (transform.position - lastPosition) / Time.deltaTime;
		
		// Moving platforms support
		if (activePlatform != null) {
			// Stores the anchor that next frame's platform-follow step compares against.
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}

		// Rotate the character
		if (movement.direction.sqrMagnitude > 0.01f)
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * movement.rotationSmoothing);
		
		// Landing ends the jump, sends DidLand once, and drops any leftover in-air velocity.
		if (controller.isGrounded) {
			movement.inAirVelocity = Vector3.zero;
			if (jump.jumping) {
				jump.jumping = false;
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
				
				// The facing is only renormalized when the vector is long enough, so a near-zero
				// vector never sets a zero direction.
				Vector3 jumpMoveDirection = movement.direction * movement.speed + movement.inAirVelocity;
				if (jumpMoveDirection.sqrMagnitude > 0.01f)
					movement.direction = jumpMoveDirection.normalized;
			}
		}
		UpdateEffects();
	}
  	
    public virtual void OnControllerColliderHit (ControllerColliderHit hit) {
        // Hits while moving up, such as a ceiling, never count as standing on a platform.
        if (hit.moveDirection.y > 0.01f) 
            return;
        // Only a mostly downward move onto a near-flat top (normal.y > 0.9) counts as standing on
        // a platform; walls and slopes do not.
        if (hit.moveDirection.y < -0.9f )
            if (hit.normal.y > 0.9f) 
            	activePlatform = hit.collider.transform;
    }
    
    //*********************************************************************
    //	GetSpeed()	
    //	called:	when value of speed is needed
    //
    //	accesses the speed variable in "movement"
    public	virtual	float	GetSpeed() {
    	return movement.speed;
    }
    
    //	GetVelocity()
    //	
    //	called: when value of velocity 
    //	
    //	accesses the velocity of the player
    public	virtual Vector3	GetVelocity () {
    	return movement.velocity;
    }
    
    //	IsMoving()
    //	
    //	called: when/if check for player is moving is needed
    //	
    //	checks if player isMoving//
    public	virtual	bool	IsMoving () {
    	return movement.isMoving;
    }
    
    //	IsJumping()
    //
    //	called: when/if check for player is jumping is needed
    //
    //	check if player is jumping
	public	virtual	bool	IsJumping () {
		return jump.jumping;
	}

    //	IsTouchingCeiling()
    //
    //	called: when/if check for if ceiling is near
    //
    //	checks flags for if player is touching ceiling
	public	virtual bool	IsTouchingCeiling () {
		// The flags come from the latest controller.Move, so this reflects last frame's contacts.
		return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
	}
	
    //	GetDirection()
    //
    //	called: when/if check for what direction player is facing is needed
    //
    //	accesses player movement and checks for direction
	public	virtual Vector3	GetDirection() {
		return movement.direction;
	}
	
    //	GetHangTime()
    //
    //	called: when value of hang time is needed
    //
    //	access the hang time of player in air
	public	virtual	float	GetHangTime() {
		return movement.hangTime;
	}
	
	//	Reset()
	//	called: for initial setup
	//
	//	sets tags for use with level game objects
	public virtual void Reset()
	{
		// Unity calls Reset when the component is added or reset in the editor, so the object gets
		// tagged Player.
		gameObject.tag = "Player";
	}
	
	//	SetControllable()
	//
	//	called: when player needs to be controllable
	//	
	//	sets boolean for controlling player
	public virtual void SetControllable(bool controllable)
	{
		// When false, horizontal input is zeroed and sprint and jump presses are ignored, while
		// gravity still applies.
		canControl = controllable;	
	}
}

//*********************************************************************
//	PlatformerControllerMovement
//
//	the movement state that PlatformerController reads and writes;
//	the defaults follow the examples in its comments
[Serializable]
public class PlatformerControllerMovement
{
	public	float			walkSpeed = 4.0f;
	public	float			runSpeed = 8.0f;
	public	float			inAirControlAcceleration = 1.0f;
	public	float			gravity = 20.0f;
	public	float			maxFallSpeed = 10.0f;
	public	float			speedSmoothing = 10.0f;
	public	float			rotationSmoothing = 10.0f;

	[NonSerialized]	public	Vector3			direction = Vector3.zero;
	[NonSerialized]	public	float			verticalSpeed = 0.0f;
	[NonSerialized]	public	float			speed = 0.0f;
	[NonSerialized]	public	bool			isMoving = false;
	[NonSerialized]	public	CollisionFlags	collisionFlags;
	[NonSerialized]	public	Vector3			velocity;
	[NonSerialized]	public	Vector3			inAirVelocity = Vector3.zero;
	[NonSerialized]	public	float			hangTime = 0.0f;
}

//*********************************************************************
//	PlatformerControllerJumping
//
//	the jump settings and the state of the jump in progress
[Serializable]
public class PlatformerControllerJumping
{
	public	bool			enabled = true;
	public	bool			doubleenabled = true;
	public	float			height = 1.0f;
	public	float			extraHeight = 1.0f;
	public	float			repeatTime = 0.05f;
	public	float			timeout = 0.15f;

	[NonSerialized]	public	bool			jumping = false;
	[NonSerialized]	public	bool			reachedApex = false;
	[NonSerialized]	public	float			lastButtonTime = -10.0f;
	[NonSerialized]	public	float			lastTime = -1.0f;
	[NonSerialized]	public	float			lastStartHeight = 0.0f;
}
