/*
 * Steers an enemy toward the player-tagged object each frame until its EnemyStats reports it dead.
 * Stationary enemies only rotate to face the player. Mobile ones either run an ATTACK/RETREAT/IDLE
 * state machine (persueRetreat) or chase without ever giving up (persue). All movement goes
 * through Move, which holds the enemy at its starting height.
 */
using System;
using UnityEngine;



[Serializable]
public class EnemyAI : MonoBehaviour
{


    public int trackingSpeed = 1;
    private GameObject target;
    private Vector3 direction;
    /// <summary>
    /// Used only by the mobile branches; the strings ATTACK, RETREAT and IDLE are compared exactly.
    /// </summary>
    private string state = "IDLE";
    public float attackDistance = 20;
    /// <summary>
    /// In ATTACK the enemy stops advancing once it is this close to the target.
    /// </summary>
    public float retreatDistance = 10;
    private Vector3 startingPosition;
    public bool stationary;
    public bool persue;
    public bool persueRetreat;
    public float movementSpeed = .1f;
    public bool plant;
    public bool upsideDown;

    // Use this for initialization
    public virtual void Start()
    {
        target = GameObject.FindWithTag("Player");
        startingPosition = transform.position;
        
    }

    // Update is called once per frame
    public virtual void Update()
    {

        if (target && !((EnemyStats)GetComponent(typeof(EnemyStats))).dead)
        {
            if (stationary)
            {
            	if (!plant){
                Quaternion lookAtTarget = Quaternion.LookRotation(target.transform.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, lookAtTarget, Time.deltaTime * trackingSpeed);
            	} else if (plant && !upsideDown){
            		Quaternion lookAtTarget = Quaternion.LookRotation(target.transform.position - transform.position);
            		lookAtTarget.x = 0;
            		lookAtTarget.z = 0;
            		transform.rotation = Quaternion.Slerp(transform.rotation, lookAtTarget, Time.deltaTime * 50);
            	}
            }
            else
            {
                direction = target.transform.position - transform.position;

                if (persueRetreat)
                {
                    // With attackDistance 20 and retreatDistance 10: a player 15 away gives ATTACK
                    // with movement, a player 8 away gives ATTACK while holding position, and a
                    // player 25 away after an attack gives RETREAT.
                    if (direction.magnitude < attackDistance)
                    {
                        state = "ATTACK";

                    }
                    else if (state == "ATTACK" && (direction.magnitude > attackDistance))
                    {
                        state = "RETREAT";

                    }
                    // Within 0.1 units of the start on x and y counts as home, which ends a
                    // RETREAT.
                    if (state == "RETREAT" && (transform.position.x <= startingPosition.x + .1 && transform.position.x >= startingPosition.x - .1)
                    && (transform.position.y <= startingPosition.y + .1 && transform.position.y >= startingPosition.y - .1))
                    {
                        state = "IDLE";
                    }

                    // Determine the state
                    if (state == "ATTACK")
                    {
                        transform.LookAt(target.transform);
                        if (direction.magnitude > retreatDistance)
                        {
                            Move();

                        }
                    }
                    else if (state == "RETREAT")
                    {

                        // Move translates along the transform's own forward axis, so facing the
                        // start point is what drives the retreat home.
                        transform.LookAt(startingPosition);

                        direction *= -1;
                        Move();
                    }
                    else if (state == "IDLE")
                    {
                        transform.LookAt(target.transform);
                    }
                }
                // If persue and persueRetreat are both set, both blocks run in the same frame and
                // Move can be called twice.
                if (persue)
                {
                    if (direction.magnitude < attackDistance)
                    {
                        state = "ATTACK";
                    }

                    // Determine the state
                    if (state == "ATTACK")
                    {
                        transform.LookAt(target.transform);
                        if (direction.magnitude > retreatDistance)
                        {
                            Move();
                        }
                    }
                }
            }
        }
    }

    public virtual void Move()
    {
        // The height is reset to the starting y before each step, so the enemy never drifts
        // vertically.
        Vector3 position = transform.position;
        position.y = startingPosition.y;
        transform.position = position;
        // The step is movementSpeed per call, which makes it a distance per frame.
        transform.Translate(Vector3.forward * movementSpeed);
    }
}
