/*
 * Flies a missile forward each physics step, optionally steering toward a target, and explodes it
 * on collision with anything not on the firing side, or when its life runs out. init must run
 * first: it sets the speed, the speed cap, homing, the drop and the tag by which same-side
 * missiles ignore each other. Each step the speed climbs toward the cap and the downward drop
 * eases toward its target.
 */
using System;
using UnityEngine;

public class missileHandler : MonoBehaviour
{
	private float speed = 0;
	public float turnSpeed = 60;
	private bool isHoming;
	private Transform target;
	public bool isPlayer;

	private float dropTarget;
	private float drop = 5;
	private float maxSpeed = 300;
	
	private float life = 6;
	
	private float delay = 0.2f;

	void Start () {
	}

    public void init(Transform target, float initSpeed, float maxSpeed, bool isPlayer)
    {
        // A null target makes the missile unguided with double the passed cap, so 300 becomes 600.
        speed = initSpeed - 2;
        if (target == null)
        {
            maxSpeed *= 2.0f;
            dropTarget = 0.3f;
        }
        else 
        {
            this.target = target;
            isHoming = true;
        }

        this.maxSpeed = maxSpeed;
        this.isPlayer = isPlayer;

        Main.instance.soundHandler.playAudio(Main.instance.soundHandler.missileLaunch, this.transform.position);

        if (isPlayer)
        {
            dropTarget = 0;
            if (target != null)
            {
                Debug.Log("target: " + target.tag);
            }
            gameObject.tag = "MissilePlayer";
        }
        else 
        {
            // With a 30% chance, enemy missiles get a random drop target between -0.5 and 0.5, so
            // some sink and some rise. Player missiles settle to zero drop.
            if (UnityEngine.Random.value < 0.3f)
            {
                dropTarget = UnityEngine.Random.value - 0.5f;
            } 
            else 
            {
                dropTarget = 0.0f;
            }

            life = 4.6f;
            gameObject.tag = "MissileEnemy";
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the tag of the first contact's collider decides. Same-side aircraft, wheels and
        // missiles are ignored.
        string targetTag = collision.contacts[0].otherCollider.tag;
        if (isPlayer && (targetTag == "Player")) {
			
		} else if (isPlayer && (targetTag == "Wheel")) {
		
		} else if (isPlayer && (targetTag == "MissilePlayer")) {
			
		} else if (!isPlayer && (targetTag == "Enemy")) {
			
		} else if (!isPlayer && (targetTag == "MissileEnemy")) {
			
		} else {
			
			explode();
			
		}
    }

	private void explode () 
    {
		Main.instance.soundHandler.playAudio(Main.instance.soundHandler.aircraftExplode, this.transform.position);
		
		GameObject explode;
		explode = Instantiate(Main.instance.explodeBigPrefab) as GameObject;
		explode.transform.position = transform.position;
		
		// The camera shake only applies when the blast is within 800 units of the game camera.
		if ((transform.position-Main.instance.gameCam.transform.position).magnitude < 800)
        {
			Main.instance.activeMission.forceShake = 0.5f;
		}
		
		Destroy(explode,1.0f);
		Destroy(gameObject);
	}
	
	void OnDrawGizmos () 
    {
		if (isHoming)
        {
            if (target != null)
            {
			    Gizmos.color = Color.red;
                Gizmos.DrawLine(target.position, this.transform.position);
            }
		}
	}
	
	void FixedUpdate () 
    {
		if (life<=0)
        {
			explode();
		}
        else 
        {
			if (isHoming)
            {
				// Steering starts after a 0.2 second delay. Once the target becomes null, the
				// missile flies straight for the rest of its life.
				if (delay<=0)
                {
                    if (target != null)
                    {
                        Vector3 targetDir = target.position - transform.position;
                        Quaternion targetV = Quaternion.LookRotation(targetDir);
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetV, turnSpeed * Time.deltaTime);

                        if (!isPlayer)
                        {
                            Main.instance.activeMission.aircraft.missileDanger = 0.3f;
                        }
                    }
                    else 
                    {
                        isHoming = false;
                    }
				}
                else 
                {
					delay -= Time.deltaTime;
				}
			}
        
			transform.position = transform.position + (transform.forward * speed + Vector3.down * drop) * Time.deltaTime;
			
			// These steps are per call and not scaled by time. From an initial speed of 100
			// (stored as 98), reaching 300 takes 38 steps, and a drop of 5 falls to 3.3, 1.6, then
			// 0.
			speed = Mathf.MoveTowards (speed, maxSpeed, 5.4f);
			drop = Mathf.MoveTowards (drop, dropTarget, 1.7f);
			
			life -= Time.deltaTime;
		}
	}
	
	void Update () {
	
	}
}
