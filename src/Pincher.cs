/*
 * Drives a claw enemy with Unity physics and coroutines. Once canAttack is set and the enemy is
 * alive, Update keeps turning it toward the player. An upside-down pincher drops from the ceiling
 * when the player is within aggroDistance on x; a grounded one walks along moveSpeed2 and starts
 * its alert. Flip and the later ground collision turn a ceiling pincher into a walker by swapping
 * the rotation targets. The trigger callbacks share canMove, attacking, didDamage and
 * colliderCount to stop it at the player, strike on a cooldown, resume once every player collider
 * has left, and flash on hits; Death stops physics and fades the mesh.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class Pincher : MonoBehaviour
{

    // vars
    public int damage = 10;
    /// <summary>
    /// Only a magnitude; Update applies it through moveSpeed2, whose sign follows the current
    /// facing.
    /// </summary>
    public float moveSpeed = 7.0f;
    // can it move?
    public bool canAttack;
    // how fast the color will fade to the death color
    public float deathColorFadeTime = 1;
    // is  the pincher upside down
    public bool upsideDown;
    // the distance from the player that will trigger the pincher
    public float aggroDistance = 10.0f;
    // color when take damage from bullets and explosions
    public Color damageColor;
	// use the claw to determie if the pinchers can damage the player. This will be false when the player is shielding
	public bool clawTrigger;
    // animations
    AnimationState alert;
    AnimationState melee;
    // has the attack hit the player?
    bool didDamage;
    // is it attacking?
    bool attacking;
    // is it dead?
    bool dead;
    // don't move if they hit a wall
    bool canMove = true;
    // the players position
    GameObject target;
    // do we rotated left or right
    bool rotatedLeft = true;
    /// <summary>
    /// rotatedLeft starts true to match moveSpeed2 = -moveSpeed in Start, so a fresh pincher walks
    /// toward negative x.
    /// </summary>
    bool rotatedRight;
    // a secon move speed for when we are rotated
    float moveSpeed2;
    // how many colliders are on the player
    int colliderCount;
    // the enemy mesh
    GameObject mesh;
    // animations
    GameObject animate;
    // turning around?
    bool flipped;
    // when rotated what is the y to.. this will be atuomatic
    int rotationLeft = 180;
    /// <summary>
    /// A grounded pincher keeps rotationRight at 0. Upside-down ones get 0 and 180 in Start, and
    /// OnCollisionEnter switches them back to 180 and 0 on landing.
    /// </summary>
    int rotationRight;
    // the meshes orginal color when flipped
    Color originalColor;
    // dont allow ground detection untill flipped
    bool canDetectGround;
    // do we need to rotate after being hit by a StopEnemyTrigger
    bool stopEnemy;
    /// <summary>
    /// stopEnemyRotated keeps overlapping Rotation runs from turning again while the one-second
    /// turn after a StopEnemyTrigger is under way.
    /// </summary>
    bool stopEnemyRotated;
    //wake up the enemy sound if he is not aggresive
    bool aggro = false;

    /// <summary>
    /// Caches the player, the Animations child and its Mesh; the mesh color saved here is what
    /// bullet flashes return to.
    /// </summary>
    public virtual void Start()
    {
        // save the target on start
        target = GameObject.FindWithTag("Player");
        // get the animate game object on start
        animate = transform.Find("Animations").gameObject;
        // get the mesh game object on start
        mesh = transform.Find("Animations/Mesh").gameObject;
        // save the original mesh color when flipped
        originalColor = mesh.renderer.material.color;
        // set move speed2
        moveSpeed2 = -moveSpeed;
        // set up animations
        animate.animation["Walk"].speed = 4;
        animate.animation["Melee"].speed = 2;
        animate.animation["Alert"].speed = 2;
        alert = animate.animation["Alert"];
        // Alert and Melee sit on higher layers in blend mode, so they play over Walk or Idle
        // instead of replacing them.
        alert.layer = 10;
        alert.blendMode = AnimationBlendMode.Blend;
        melee = animate.animation["Melee"];
        melee.layer = 11;
        melee.blendMode = AnimationBlendMode.Blend;
        animate.animation.Play("Idle");
        // is it a normal pincher or an upsideDown pincher?
        if (upsideDown)
        {
            // dont let it detect gravity because it drops off the ceiling
            rigidbody.useGravity = false;
            // set the rotation values for an upsideDown pincher
            rotationLeft = 0;
            rotationRight = 180;
        }
    }

    /// <summary>
    /// Rotation is started on every active frame. Its one-second wait and the rotated flags mean a
    /// turn happens only when the player is on the side the pincher is not facing.
    /// </summary>
    public virtual void Update()
    {
        // can it attack?
        if (canAttack && !dead)
        {
            // if the target is on our left or right, rotate to face them. This happens after being triggered by the point patrol and the player is on our left or right
            StartCoroutine(  Rotation()  );
            // if upsideDown
            if (upsideDown && !flipped)
            {
                // if the player is withing our aggro distance when we are upside down
                if (Mathf.Abs(target.transform.position.x - transform.position.x) <= aggroDistance)
                {
                    // flip over
                    StartCoroutine(  Flip()  );
                    // Flip sets flipped, so the drop and Attack start once. A ceiling pincher
                    // skips the walking code until it has landed and OnCollisionEnter clears
                    // upsideDown.
                    StartCoroutine(  Attack()  );
                }
            }
            else
            {
                // if it can move and is not upside down move
                if (canMove && !upsideDown)
                {
                    // move in the direction of moveSpeed2
                    rigidbody.velocity = new Vector3(moveSpeed2,rigidbody.velocity.y,rigidbody.velocity.z);
                }
                // if we are not already attacking
                if (!attacking && !upsideDown)
                {
                    // attack to trigger his alert status
                    StartCoroutine(  Attack()  );
                }
            }
        }
    }

    /// <summary>
    /// The -7 push and the zeroed x velocity give a straight fall; canMove is cleared so nothing
    /// drives it sideways while it drops.
    /// </summary>
    public virtual IEnumerator Flip()
    {
        flipped = true;
        canMove = false;
        // rotate over
        iTween.RotateTo(gameObject, iTween.Hash("x", 180, "time", 1.0f));
        // allow the pincher to use gravity
        rigidbody.useGravity = true;
        // push the pincher down to help it fall
        rigidbody.velocity = new Vector3(rigidbody.velocity.x,-7,rigidbody.velocity.z);
        rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
        // play the idle animation
        animate.animation.CrossFade("Idle");
        // after 0.3 seconds the pincher can collide with the ground and trigger walking on the ground
        yield return new WaitForSeconds(.3F);
        // Ground contacts count only after 0.3 seconds, so OnCollisionEnter ignores contacts at
        // the very start of the fall.
        canDetectGround = true;
    }

    /// <summary>
    /// After a StopEnemyTrigger it turns to the opposite side at once, wherever the player is.
    /// Otherwise it waits one second and then faces the player. moveSpeed2 takes the matching sign:
    /// moveSpeed 7 gives +7 facing right and -7 facing left.
    /// </summary>
    public virtual IEnumerator Rotation()
    {
        // is it stopped because of breaking window?
        if (stopEnemy)
        {
            // does it need to be rotated?
            if (!stopEnemyRotated && rotatedRight)
            {
                // rotate left
                if (!dead)
                {
                    // rotate
                    iTween.RotateTo(gameObject, iTween.Hash("y", rotationLeft, "time", 1));
                    // sayit is rotated left
                    rotatedLeft = true;
                    rotatedRight = false;
                    // a move speed for when the pincher is rotated, so he can move towards the player
                    moveSpeed2 = -moveSpeed;
                    stopEnemyRotated = true;
                    // stopEnemy stays set through the one-second turn, then both flags clear so
                    // the next Rotation run tracks the player again.
                    yield return new WaitForSeconds(1);
                    stopEnemy = false;
                    stopEnemyRotated = false;
                }
            }
            else
            {
                if (!stopEnemyRotated && rotatedLeft && !dead)
                {
                    // rotate the Pincher
                    iTween.RotateTo(gameObject, iTween.Hash("y", rotationRight, "time", 1));
                    // say he is rotated right
                    rotatedLeft = false;
                    rotatedRight = true;
                    // a move speed for when the pincher is rotated, so he can move towards the player
                    moveSpeed2 = moveSpeed;
                    stopEnemyRotated = true;
                    yield return new WaitForSeconds(1);
                    stopEnemy = false;
                    stopEnemyRotated = false;
                }
            }
        }
        else
        {
            // if the player is on the right
            if (  (target.transform.position.x - transform.position.x) > 0)
            {
                // if we have not already rotated
                if (!rotatedRight)
                {
                    // yield otherwise it goes right back
                    yield return new WaitForSeconds(1);
                    // pincher has not died
                    if (!dead)
                    {
                        // rotate the Pincher
                        iTween.RotateTo(gameObject, iTween.Hash("y", rotationRight, "time", 1));
                        // say he is rotated right
                        rotatedLeft = false;
                        rotatedRight = true;
                        // a move speed for when the pincher is rotated, so he can move towards the player
                        moveSpeed2 = moveSpeed;
                    }
                }
            }
            else
            {
                // if we already haven't rotated left
                if (!rotatedLeft)
                {
                    // yield to allow the rotation to work
                    yield return new WaitForSeconds(1);
                    // if the pincher isnt dead
                    if (!dead)
                    {
                        // rotate
                        iTween.RotateTo(gameObject, iTween.Hash("y", rotationLeft, "time", 1));
                        // sayit is rotated left
                        rotatedLeft = true;
                        rotatedRight = false;
                        // a move speed for when the pincher is rotated, so he can move towards the player
                        moveSpeed2 = -moveSpeed;
                    }
                }
            }
        }
    }

    /// <summary>
    /// aggro is never cleared in this class, so the aggro sound plays once per pincher. attacking
    /// keeps Update from restarting Attack until a trigger exit or a landing clears it.
    /// </summary>
    public virtual IEnumerator Attack()
    {
        // if they entered aggro distance
        if (!aggro)
        {
            aggro = true;
            // play aggro sound
            AudioController.Play("PincherAggro",gameObject.transform);
        }
        // say whe are attacking
        attacking = true;
        // play walk animation
        animate.animation.CrossFade("Walk");
        // yield for half a seconds
        yield return new WaitForSeconds(.5F);
        // play the alert animation
        animate.animation.CrossFade("Alert");
    }

    /// <summary>
    /// Freezes horizontal motion, makes the body kinematic and disables this object's collider,
    /// then the loop fades the mesh to a fixed death color.
    /// </summary>
    public virtual IEnumerator Death()
    {
        dead = true;
        // play dead animation
        AudioController.Play("PincherDeath",gameObject.transform);
        animate.animation.CrossFade("Death");
        // dont move
        rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
        // become kinematic
        rigidbody.isKinematic = true;
        // box collider off
        gameObject.collider.enabled = false;

        float t = 0;
        // rate turns deathColorFadeTime into progress per second. With deathColorFadeTime 2, t
        // grows by about deltaTime/2 each frame and reaches 1 after roughly 2 seconds.
        float rate = 1.0f / deathColorFadeTime;
        Color colorStart = mesh.renderer.material.color;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            mesh.renderer.material.color = Color.Lerp(colorStart, new Color(0.3372549f, 0.25490198f, 0.21568628f), t);
            yield return null;
        }
    }

    /// <summary>
    /// colliderCount counts overlapping colliders whose root is tagged Player, so a player with
    /// several colliders counts as one presence for OnTriggerExit.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        // if the object entering a trigger is the player
        if (other.collider.transform.root.tag == "Player" && !dead)
        {
            // add to the collidercount
            colliderCount++;
        }
        else
        {
            // if we enter the trigger for the end hole
            if (other.gameObject.layer == 8)
            {
                // dont move
                canMove = false;
                // play idle animation
                animate.animation.CrossFade("Idle");
                // if upside down
                if (upsideDown)
                {
                    // dont slide if upside down
                    rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
                }
            }
        }
        // if it is triggered by a StopEnemyTrigger
        if (other.gameObject.CompareTag("StopEnemyTrigger"))
        {
            // it has been stopped
            stopEnemy = true;
        }
        // if it gets shot
        if (!dead)
        {
            // A bullet or player explosion flashes damageColor for 0.1 seconds, then restores the
            // color saved in Start. A ceiling pincher hit before dropping falls and attacks at
            // once, even outside aggroDistance, unless the hit killed it.
            if (other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("PlayerExplosion"))
            {
                // change the color
                mesh.renderer.material.color = damageColor;
                // yield
                yield return new WaitForSeconds(.1F);
                // change the color
                mesh.renderer.material.color = originalColor;
                // if it gets shot while not flipped set it off track
                if (!flipped && upsideDown && !dead)
                {
                    StartCoroutine(  Flip()  );
                    StartCoroutine(  Attack()  );
                }
            }
        }
    }

    /// <summary>
    /// While clawTrigger is true, each strike stops the pincher, plays Melee, deals damage 0.2
    /// seconds later and then holds didDamage for 1 second. A player staying in reach therefore
    /// takes one hit about every 1.2 seconds. PlayerStats is read from the player's root object.
    /// </summary>
    public virtual IEnumerator OnTriggerStay(Collider other)
    {
        // if the player is triggered
        if (other.collider.transform.root.tag == "Player" && !dead && clawTrigger)
        {
            // dont move on its own
            canMove = false;
            // do not allow the enemy to move towards the player either
            rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
            animate.animation.CrossFade("Idle");
            if (!didDamage)
            {
                didDamage = true;
                // play attack audio
                AudioController.Play("PincherAttack",gameObject.transform);
                // play the attack animation
                animate.animation.Play("Melee");
                yield return new WaitForSeconds(.2F);
                // do damage unless it died during the wind-up
                if (!dead) ((PlayerStats)other.collider.transform.root.GetComponent(typeof(PlayerStats))).TakeShieldDamage(damage);
                // yield for 1 second
                yield return new WaitForSeconds(1);
                // say it didnt do damage
                didDamage = false;
            }
        }
    }

    /// <summary>
    /// It resumes only when the last player collider leaves. With two player colliders the count
    /// goes 2, 1, 0, and only the final exit waits 0.5 seconds and frees the pincher to walk and
    /// re-arm Attack.
    /// </summary>
    public virtual IEnumerator OnTriggerExit(Collider other)
    {
        // if the player exits
        if (other.collider.transform.root.tag == "Player" && !dead)
        {
            // remove from collidercount
            colliderCount--;
            // if no more triggers on the player
            if (colliderCount == 0)
            {
                // yield or the pincher takes a step towards the player
                yield return new WaitForSeconds(.5F);
                // say pincher isnt attacking
                attacking = false;
                // allow pincher to move towards the player
                canMove = true;
            }
        }
        // Leaving a layer 8 object also frees it to walk and lets Update start Attack again.
        if (other.gameObject.layer == 8)
        {
            canMove = true;
            attacking = false;
        }
    }

    /// <summary>
    /// On its first layer 8 contact after canDetectGround, a dropped pincher becomes a normal
    /// walker. The rotations switch to the grounded 180 and 0, and Update takes the walking branch.
    /// </summary>
    public virtual void OnCollisionEnter(Collision other)
    {
        if (upsideDown && canDetectGround)
        {
            // if it hits something that makes it move or start attack
            if (other.gameObject.layer == 8)
            {
                canMove = true;
                attacking = false;
                upsideDown = false;
                rotationLeft = 180;
                rotationRight = 0;
            }
        }
    }

}
