/*
 * Drives a side-scrolling player car on the x/y plane and handles its jumps, gravity, mag-rim
 * (upside-down) mode, dashes, death and respawn. Update reads one-frame button presses, while
 * FixedUpdate pins z to 0, calls Movement and adds extra gravity. Static flags such as canJump,
 * magRims, playerDead and the facing flags are shared with other classes, and OnLevelWasLoaded
 * resets them after a scene load. Death waits three seconds and then calls Spawn, which restores
 * position, facing, health and mag-rim state. Trigger callbacks parent the car to moving
 * platforms, apply a timed slime slow, and switch wheel springs through ToggleSprings.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]

public class CarController : MonoBehaviour {
    /// <summary>
    /// The car counts as grounded when any one of these colliders reports isGrounded, and as
    /// airborne only when none of the four does.
    /// </summary>
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider RearLeftWheel;
    public WheelCollider RearRightWheel;

    /// <summary>
    /// Static, so every CarController and other classes share these values, and they keep their
    /// values across scene loads until OnLevelWasLoaded resets them.
    /// </summary>
    public static bool canJump = true;
    public static bool canMove = true;
    public static bool magRims;                    // Switches rigidbody from standard gravity to reversed gravity
    public bool useMagRims;                 // Allows the player to activate mag rims
    public float magRimRotateSpeed = 0.3F; // Speed to rotate to mag rims
    public float turnSpeed = 0.3F;          // Speed to rotate the car on X plane

    /// <summary>
    /// Facing sign: +1 for right, -1 for left, 0 before any input or spawn. ActivateMagRims reads
    /// it to keep the yaw while it flips the car.
    /// </summary>
    private float in_direction;
    private float verticalDirection;
    /// <summary>
    /// Z roll target: 0 in normal mode and 180 when the car is upside down for mag rims. Every turn
    /// tween passes it so that turning does not undo the flip.
    /// </summary>
    private float magRimRotate;

    private PlayerStats player;
    private bool spawnFlag = false;
    private GameObject spawnPoint;

	/// <summary>
	/// True blocks a double jump. A ground jump clears it, and a double jump or a landing sets it
	/// again, so a double jump only follows a ground jump and not driving off a ledge.
	/// </summary>
	private bool doubleJumped = true;
    public bool canDoubleJump;
    public bool devSpeedBoost;               // Dev Speed Boost
    private bool canSpeedBoost;
    public int jumpHeight = 15;
    public int doubleJumpHeight = 10;
    public float verticalSpeed = 100;        // Vertical Movement when magrimes mode is activated
    public GameObject doubleJumpEffect;

    private bool gravity = true;

    public static bool rotatedLeft = false;         // Returns if facing left or not - Used in editor
    public static bool rotatedRight = false;        // Returns if facing right or not - Used in editor

    public  float speed = 300;                  // Default speed
    public float boostSpeed = 10;               // Dash player movement speed
    public float verticalBoostSpeed = 5;        // Upwards Dash player movement speed
    public GameObject deathEffect;

    /// <summary>
    /// Multiplies horizontal speed. It is 0.5 during the one-second slime slow, and Spawn resets it
    /// to 1.
    /// </summary>
    private float speedModifier = 1;

    /// <summary>
    /// Lets Movement act only on a change between ground and air, so drag, springs and jump
    /// re-arming switch once per landing or take-off.
    /// </summary>
    private bool inAir;
    private bool parented;
    /// <summary>
    /// Counts how many MovingPlatform triggers overlap the car, so the car is unparented only when
    /// the last one is exited.
    /// </summary>
    private int colliderCount;
    public bool onElevator;
	public Elevator elevator;

    public static bool playerDead;
    private Transform mesh;
    private GameObject currentWeapon;
    private Transform defaultWeapon;

    private MainCamera mainCamera;

    private Transform frontRightWheel;
    private Transform frontLeftWheel;
    private Transform rearRightWheel;
    private Transform rearLeftWheel;
    public WheelAlignment frontRightWheelPhysics;
    public WheelAlignment frontLeftWheelPhysics;
    public WheelAlignment rearRightWheelPhysics;
    public WheelAlignment rearLeftWheelPhysics;

    private UILabel ammoUI;
    private HUD weaponUI;

    private BossArena bossArena;

    private GameObject muzzleFlash;
    private GameObject muzzleFlash2;
    private GameObject muzzleFlash3;

    public bool slowed;

    public GameObject teleporter;
    public GameObject teleporterParticles;
    public bool caveAmbiencePlaying;
    public bool spawnFacingLeft;

    public Color slimedColor;
    /// <summary>
    /// Captured in Start and used to undo the slime tint on the body and the wheels.
    /// </summary>
    private Color originalColor;
    private Transform carBody;

    public GameObject healthPickupEffect;
    public GameObject ammoPickupEffect;

    public virtual void Awake() {
            Screen.showCursor = false;
    }

    /// <summary>
    /// Looks up scene objects by name and path. The scene must contain these objects and the child
    /// hierarchy under "Player Car", because the results are dereferenced here and later without
    /// null checks.
    /// </summary>
    public virtual void Start() {
        spawnPoint = GameObject.Find("Player Spawn");
        mainCamera = (MainCamera)GameObject.Find("Main Camera").GetComponent(typeof(MainCamera));
        player = (PlayerStats)GetComponent(typeof(PlayerStats));
        mesh = transform.Find("Player Car");
        carBody = transform.Find("Player Car/Car_Body");
        originalColor = carBody.renderer.material.color;
        defaultWeapon = transform.Find("Regular Gun");
        frontRightWheel = transform.Find("Player Car/Wheels/FrontRightWheel");
        frontLeftWheel = transform.Find("Player Car/Wheels/FrontLeftWheel");
        rearRightWheel = transform.Find("Player Car/Wheels/RearRightWheel");
        rearLeftWheel = transform.Find("Player Car/Wheels/RearLeftWheel");
        // These WheelAlignment components are the ones ToggleSprings switches on and off.
        frontRightWheelPhysics = (WheelAlignment)frontRightWheel.gameObject.GetComponent("WheelAlignment");
        frontLeftWheelPhysics = (WheelAlignment)frontLeftWheel.gameObject.GetComponent("WheelAlignment");
        rearRightWheelPhysics = (WheelAlignment)rearRightWheel.gameObject.GetComponent("WheelAlignment");
        rearLeftWheelPhysics = (WheelAlignment)rearLeftWheel.gameObject.GetComponent("WheelAlignment");
        ammoUI = (UILabel)GameObject.Find("UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text").GetComponent(typeof(UILabel));
        weaponUI = (HUD)GameObject.Find("UI Root (3D)").GetComponent(typeof(HUD));

        bossArena = (BossArena)GameObject.Find("BossArenaController").GetComponent(typeof(BossArena));
    }

    /// <summary>
    /// Button presses are handled here because GetButtonDown is true only in the frame of the
    /// press. Continuous driving and gravity run in FixedUpdate.
    /// </summary>
    public virtual void Update() {
        // Resets player rigidbody velocity's Y value to -25 if it goes below it
        if(!playerDead && PauseMenu.paused == false) {
            // The upward cap of 25 applies only in mag-rim mode, where the extra gravity pushes
            // upward.
            if(rigidbody.velocity.y < -25) rigidbody.velocity = new Vector3(rigidbody.velocity.x, -25, rigidbody.velocity.z);
            else if(magRims && rigidbody.velocity.y > 25) rigidbody.velocity = new Vector3(rigidbody.velocity.x, 25, rigidbody.velocity.z);

            // Apply Jump Force - Make Sounds - Disable Springs
            if(canJump && Input.GetButtonDown("Jump") && gravity) {
                // A ground jump needs just one wheel touching. Drag is set to 0 so the jump
                // velocity is not damped, and Movement sets it back to 4 on landing.
                if(FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || RearLeftWheel.isGrounded || RearRightWheel.isGrounded) {
                    doubleJumped = false;
                    rigidbody.drag = 0.0F;

                    // In mag-rim mode the car rides upside down, so the jump goes downward. With
                    // jumpHeight 15, y becomes -18.
                    if (magRims) rigidbody.velocity = new Vector3(rigidbody.velocity.x, -jumpHeight - 3, rigidbody.velocity.z);
                    else rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpHeight, rigidbody.velocity.z);
    
                    // Play Animations
                    frontRightWheel.animation.Play("frontRightSingleJump");
                    frontLeftWheel.animation.Play("frontLeftSingleJump");
                    rearRightWheel.animation.Play("rearRightSingleJump");
                    rearLeftWheel.animation.Play("rearLeftSingleJump");

                    // Springs are switched off for the jump and switched back on at landing,
                    // unless the car is on an elevator.
                    ToggleSprings(false);

                    AudioController.Play("SingleJump");
                }
                else if (!doubleJumped && canDoubleJump) {
                    if (magRims) rigidbody.velocity = new Vector3(rigidbody.velocity.x, -doubleJumpHeight - 3, rigidbody.velocity.z);
                    else rigidbody.velocity = new Vector3(rigidbody.velocity.x, doubleJumpHeight, rigidbody.velocity.z);
    
                    // Play Animations
                    frontRightWheel.animation.Play("frontRightDoubleJump");
                    frontLeftWheel.animation.Play("frontLeftDoubleJump");
                    rearRightWheel.animation.Play("rearRightDoubleJump");
                    rearLeftWheel.animation.Play("rearLeftDoubleJump");

                    // Instantiate Double Jump Effect
                    GameObject.Instantiate(doubleJumpEffect, frontRightWheel.transform.position, Quaternion.identity);
                    GameObject.Instantiate(doubleJumpEffect, frontLeftWheel.transform.position, Quaternion.identity);
                    GameObject.Instantiate(doubleJumpEffect, rearRightWheel.transform.position, Quaternion.identity);
                    GameObject.Instantiate(doubleJumpEffect, rearLeftWheel.transform.position, Quaternion.identity);
    
                    AudioController.Play("DoubleJump");
                    doubleJumped = true;
                }
            }

            // Activate mag rims mode
            if(Input.GetButtonDown("Fire3") && useMagRims) ActivateMagRims();
        
            // Speed Boost Dash
            if(Input.GetButtonDown("Sprint") && canSpeedBoost) {
                // The dash direction is chosen in this order: vertical down, vertical up, left by
                // input or facing, and otherwise right. iTween.MoveBy shifts the object by that
                // offset over one second.
                if (Input.GetAxis("Vertical") < 0) // is moving backward
                    iTween.MoveBy(gameObject, new Hash { { "y", -verticalBoostSpeed }, { "time", 1 } });
                else if (Input.GetAxis("Vertical") > 0) // is moving forward
                    iTween.MoveBy(gameObject, new Hash { { "y", verticalBoostSpeed }, { "time", 1 } });
                else if (Input.GetAxis("Horizontal") < 0 || rotatedLeft)    // is moving left
                    iTween.MoveBy(gameObject, new Hash { { "x", -boostSpeed }, { "time", 1 }, { "Space", "world" } });
                else                                                        // is moving right
                    iTween.MoveBy(gameObject, new Hash { { "x", boostSpeed }, { "time", 1 }, { "Space", "world" } });
            }
        }
	}

    /// <summary>
    /// Runs once per physics step and does nothing while the player is dead or the game is paused.
    /// </summary>
    public virtual void FixedUpdate() {
        if(!playerDead && PauseMenu.paused == false) {
            // Stops z movement and prevents z-axis glitch
            // Pins z to 0 every physics step so the car stays on the 2D play plane.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    
            // Called after the z pin, so this step's velocity is applied from a position on the
            // play plane.
            Movement();
    
            // Apply gravity if in the air
            if(!FrontLeftWheel.isGrounded && !FrontRightWheel.isGrounded && !RearLeftWheel.isGrounded && !RearRightWheel.isGrounded && gravity && !magRims) {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y - 35 * Time.deltaTime, rigidbody.velocity.z);
            }
            // In mag-rim mode ActivateMagRims has turned rigidbody gravity off, and this pushes
            // upward by 45 × deltaTime every step, grounded or not (0.9 units/s at a 0.02 s step).
            if(gravity && magRims) {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + 45 * Time.deltaTime, rigidbody.velocity.z);
            }
        }
    }

    /// <summary>
    /// Sets horizontal velocity and facing from input each physics step, and detects landing and
    /// take-off to switch drag, springs and jump flags.
    /// </summary>
    public virtual void Movement() {
        int walkMult = 0; // either 1, or 4
        // The keyboard axis takes priority over the joystick axis whenever both are non-zero.
        if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("HorizontalJoystick") != 0) {
            if(Input.GetButton("Boost") && devSpeedBoost) walkMult = 4;
            else walkMult = 1;

            spawnFlag = false;

            // Rotate player mesh based off inputs
            // This checks for mouse or keyboard input, then for Joystick input
            if(Input.GetAxisRaw("Horizontal") != 0) in_direction = (Input.GetAxis("Horizontal") >= 0) ? 1 : -1;
            else in_direction = (Input.GetAxis("HorizontalJoystick") >= 0) ? 1 : -1;
            
            // A turn tween starts only when the direction changes; the rotatedLeft and
            // rotatedRight flags stop it restarting every step. Yaw 270 faces left, 90 faces
            // right, and z keeps the mag-rim flip.
            if(in_direction == -1 && !rotatedLeft) {
                iTween.RotateTo(gameObject, new Hash { { "y", 270 }, { "z", magRimRotate }, { "time", turnSpeed } });
                rotatedLeft = true;
                rotatedRight = false;
            }
            else if(in_direction == 1 && !rotatedRight) {
                iTween.RotateTo(gameObject, new Hash { { "y", 90 }, { "z", magRimRotate }, { "time", turnSpeed } });
                rotatedRight = true;
                rotatedLeft = false;
            }

            // Move Car
            if (canMove) {
                // The keyboard sets x to direction × speed × walkMult × speedModifier × deltaTime,
                // for example 1 × 300 × 1 × 1 × 0.02 = 6. Slimed gives 3 and the dev boost gives
                // 24. The joystick uses the raw axis value, so a partial tilt scales the speed. Z
                // velocity is zeroed.
                if (Input.GetAxisRaw("Horizontal") != 0)
                    rigidbody.velocity = new Vector3(in_direction * speed * walkMult * speedModifier * Time.deltaTime, rigidbody.velocity.y, 0);
                else if (Input.GetAxisRaw("HorizontalJoystick") != 0)
                    rigidbody.velocity = new Vector3(Input.GetAxisRaw("HorizontalJoystick") * speed * walkMult * speedModifier * Time.deltaTime, rigidbody.velocity.y, 0);
            }
        }

        // enables rigidbody drag if touching the ground
        if (inAir)
            if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || RearLeftWheel.isGrounded || RearRightWheel.isGrounded) {
                // On landing: drag 4 damps sliding, and canJump is re-armed. doubleJumped is set
                // so no double jump is available until the next ground jump.
                rigidbody.drag = 4.0F;
                inAir = false;
                doubleJumped = true;
                canJump = true;
                // On an elevator the springs stay off, and OnTriggerExit switches them back on
                // when the car leaves the platform.
                if (!onElevator)
                ToggleSprings(true);
            }

        // Take-off is detected only when all four wheels leave the ground, and drag is dropped so
        // the car is not slowed in the air.
        if (!inAir)
            if (!FrontLeftWheel.isGrounded && !FrontRightWheel.isGrounded && !RearLeftWheel.isGrounded && !RearRightWheel.isGrounded && gravity) {
                rigidbody.drag = 0.0F;
                inAir = true;
            }

        // Move Car Vertically - MagMode Only
        if(Input.GetAxisRaw("Vertical") != 0 && !gravity) rigidbody.velocity = new Vector3(rigidbody.velocity.x, Input.GetAxis("Vertical") * verticalSpeed * Time.deltaTime, 0);

        // Restores drag 4 when the gravity field is false and neither Vertical nor Jump is held.
        if (!Input.GetButton("Vertical") && !gravity && !Input.GetButton("Jump")) rigidbody.drag = 4.0F;
    }


    /// <summary>
    /// Each call flips the roll target between 0 and 180, the rigidbody's gravity and the static
    /// magRims flag, then tweens to the new roll while keeping the current yaw. When in_direction
    /// is 0, only z is tweened.
    /// </summary>
    public virtual void ActivateMagRims() {
        // Mag rim setting
        magRimRotate = (magRimRotate != 0) ? 0 : 180;

        rigidbody.useGravity = !rigidbody.useGravity;
        magRims = !magRims;

        if(in_direction > 0) iTween.RotateTo(gameObject, new Hash { { "y", 90 }, { "z", magRimRotate }, { "time", magRimRotateSpeed } });
        else if(in_direction < 0) iTween.RotateTo(gameObject, new Hash { { "y", 270 }, { "z", magRimRotate }, { "time", magRimRotateSpeed } });
        else iTween.RotateTo(gameObject, new Hash { { "z", magRimRotate }, { "time", magRimRotateSpeed } });
    }

    /// <summary>
    /// Unity calls this after a scene loads. It unpauses the game, starts the level music and
    /// resets the static flags, which would otherwise keep their values from the previous level.
    /// </summary>
    public virtual void OnLevelWasLoaded(int thisLevel) {
        PauseMenu.paused = false;
        AudioController.PlayMusic("LevelMusic1");
        canJump = true;
        rotatedLeft = false;
        rotatedRight = false;
        playerDead = false;
        canMove = true;
        magRims = false;
    }

    /// <summary>
    /// Coroutine that shows the death effect and hides the car, weapon and shield, then calls Spawn
    /// three seconds later. It needs an object tagged PrimaryWeapon with a bulletSpawn child
    /// carrying a Firearm.
    /// </summary>
    public virtual IEnumerator Death() {
        AudioController.Stop("LowHealth");

        GameObject.Instantiate(deathEffect, transform.position, Quaternion.identity);
        AudioController.Play("PlayerDeath");
        playerDead = true;
		magRims = false;
        rigidbody.velocity = Vector3.zero;

        currentWeapon = GameObject.FindWithTag("PrimaryWeapon");

        muzzleFlash = ((Firearm)currentWeapon.transform.Find("bulletSpawn").GetComponent(typeof(Firearm))).muzzleFlash;
        if(muzzleFlash) {
            muzzleFlash.SetActive(false);
            // The weapon named "Spreader" has two more spawn points, each with its own muzzle
            // flash that must also be hidden.
            if(currentWeapon.name == "Spreader") {
                muzzleFlash2 = ((Firearm)currentWeapon.transform.Find("bulletSpawn2").GetComponent(typeof(Firearm))).muzzleFlash;
                muzzleFlash3 = ((Firearm)currentWeapon.transform.Find("bulletSpawn3").GetComponent(typeof(Firearm))).muzzleFlash;
                muzzleFlash2.SetActive(false);
                muzzleFlash3.SetActive(false);
            }
        }

        // The current weapon is deactivated here, while Spawn reactivates only the default gun and
        // switches the HUD to "Regular Gun".
        currentWeapon.SetActive(false);
        player.shield.SetActive(false);
        mesh.gameObject.SetActive(false);

        yield return new WaitForSeconds(3);

        Spawn();
    }

    /// <summary>
    /// Respawns at the "Player Spawn" object and resets facing, roll, mag rims, speed modifier,
    /// shield, health, the camera and, when entered, the boss arena.
    /// </summary>
    public virtual void Spawn() {
        if(AudioController.IsPlaying("LowHealth")) AudioController.Stop("LowHealth");

        playerDead = false;
        mesh.gameObject.SetActive(true);
        defaultWeapon.gameObject.SetActive(true);
        weaponUI.SwitchWeaponHUD("Regular Gun");
        ammoUI.text = "><";

        // Facing left sets rotatedLeft so the next left input does not start another turn tween.
        // The other branch faces right at yaw 90 and clears both flags.
        if(spawnFacingLeft) {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
            rotatedLeft = true;
            rotatedRight = false;
            in_direction = -1;
        }
        else {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);
            rotatedLeft = false;
            rotatedRight = false;
            in_direction = 1;
        }

        // default rotation on z plane
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        // Together with the line above, zeroes x and z rotation while keeping yaw, which removes
        // the 180 mag-rim roll and any tilt.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);

        // default position
        transform.position = spawnPoint.transform.position;
        // The camera is reset after the car is moved, so it snaps to the spawn position.
        mainCamera.ResetCamera();

        // magrims setting

        spawnFlag = true;
        magRims = false;
        rigidbody.useGravity = true;
        magRimRotate = 0;
        speedModifier = 1;

        // Reset Shield
        player.shield.SetActive(false);
        // Shield and health are static on PlayerStats, so they are reset through the class, not
        // the instance.
        PlayerStats.curShield = 0;

        // Reset Health:
        PlayerStats.curHealth = PlayerStats.maxHealth;
        // A value of 1.0 sets the health bar to full, to match curHealth equal to maxHealth.
        player.healthBar.SendMessage("SetValueF", 1.0F);
        player.isLowHealth = false;

        // Boss Arena Check - Reset if player spawns in boss zone
        if(bossArena.enteredArena) bossArena.ResetBossArena();

        // Stops the cave ambience only when caveAmbiencePlaying is set; the flag itself is not
        // cleared here.
        if(caveAmbiencePlaying) AudioController.Stop("CaveAmbience");
    }

    /// <summary>
    /// Gives callers a plain method to start the pickup coroutine, which emits particles for one
    /// second and then stops emitting while the object stays active.
    /// </summary>
    public virtual void CallHealthPickupEffect() {
        StartCoroutine(HealthPickupEffect());
    }

    public virtual IEnumerator HealthPickupEffect() {
        healthPickupEffect.SetActive(true);
        healthPickupEffect.particleEmitter.emit = true;
        yield return new WaitForSeconds(1);
        healthPickupEffect.particleEmitter.emit = false;
    }

    public virtual void CallAmmoPickupEffect() {
        StartCoroutine(AmmoPickupEffect());
    }

    public virtual IEnumerator AmmoPickupEffect() {
        ammoPickupEffect.SetActive(true);
        ammoPickupEffect.particleEmitter.emit = true;
        yield return new WaitForSeconds(1);
        ammoPickupEffect.particleEmitter.emit = false;
    }

    /// <summary>
    /// Written as a coroutine so the slime branch can wait one second. Touching a MovingPlatform
    /// parents the car to it so the car rides along, and turns the springs off.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter (Collider other) {
        if(other.gameObject.tag == "MovingPlatform" ) {
            colliderCount++;
            if(!parented) {
                gameObject.transform.parent = other.gameObject.transform;
                parented = true;
                onElevator = true;

                ToggleSprings(false);

                Debug.Log("Parented");
            }
        }
        else if(other.collider.transform.root.tag == "SlowMovement" && slowed == false) {
            slowed = true;
            carBody.renderer.material.color = slimedColor;
            frontRightWheel.renderer.material.color = slimedColor;
            frontLeftWheel.renderer.material.color = slimedColor;
            rearRightWheel.renderer.material.color = slimedColor;
            rearLeftWheel.renderer.material.color = slimedColor;
            speedModifier = 0.5F;
            yield return new WaitForSeconds(1);
            speedModifier = 1;
            slowed = false;
            carBody.renderer.material.color = originalColor;
            frontRightWheel.renderer.material.color = originalColor;
            frontLeftWheel.renderer.material.color = originalColor;
            rearRightWheel.renderer.material.color = originalColor;
            rearLeftWheel.renderer.material.color = originalColor;
        }
    }

    /// <summary>
    /// Unparents only when the last overlapping platform trigger is exited, switches the springs
    /// back on, and starts the assigned elevator's MoveDown unless that elevator reports finished.
    /// </summary>
    public virtual void OnTriggerExit(Collider other) {
        if(other.gameObject.tag == "MovingPlatform") {
            colliderCount--;
            if(parented && colliderCount == 0) {
                gameObject.transform.parent = null;
                parented = false;
                onElevator = false;

                ToggleSprings(true);

                Debug.Log("Unparented");

				if (!elevator.finished)
                	StartCoroutine(elevator.MoveDown());
            }
        }
    }

    /// <summary>
    /// Sets the springs flag to the same value on all four wheels.
    /// </summary>
    public virtual void ToggleSprings(bool toggle) {
        if(toggle) {
            frontRightWheelPhysics.springs = true;
            frontLeftWheelPhysics.springs = true;
            rearRightWheelPhysics.springs = true;
            rearLeftWheelPhysics.springs = true;
        }
        else {
            frontRightWheelPhysics.springs = false;
            frontLeftWheelPhysics.springs = false;
            rearRightWheelPhysics.springs = false;
            rearLeftWheelPhysics.springs = false;
        }
    }
}
