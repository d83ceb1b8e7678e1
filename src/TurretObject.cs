/*
 * Fixed anti-air enemy. It turns its turret toward the player aircraft when within 600 units,
 * fires a homing missile whenever its cooldown runs out, and drives its own HUD lock marker. Any
 * collision other than an enemy missile kills it at once. If it was the last enemy, it smokes and
 * starts the kill cam; otherwise destroy is called right away. While health is 0, Update counts
 * deathTimer down and then explodes and destroys it.
 */
using UnityEngine;

public class TurretObject : Enemy{
	
	public Transform turret;
	public GameObject smoke;
	
	float lockedTimer;
	float speed;
	float fireRate;
	
	public bool canFire = true;
	public float turnSpeed = 90;
	public float missileTurnSpeed = 70;
	
	float fireRateMax = 5.5f;
	
	float deathTimer = 2;
	// Use this for initialization
	void Start () {
		health = 1;
		smoke.SetActive(false);
		
		// Each turret creates its own lock marker under the HUD.
		lockObject = (lockInterface)Instantiate(Main.instance.gameScreen.HUD.lockTarget);
		lockObject.transform.parent = Main.instance.gameScreen.HUD.transform;
		lockObject.levelTxt.text = "AA MISSILE";
		// Start overwrites any inspector values, and firing hands turnSpeed (15) to the missile.
		turnSpeed = 15;
		missileTurnSpeed = 10;
		
		
	}
	
	void OnCollisionEnter(Collision collision){
		string colliderTag = collision.contacts[0].otherCollider.tag;
		// The health check stops a second collision from counting a second enemy kill.
		if(colliderTag == "MissileEnemy" || health == 0){
			return;
		}
		health = 0;
		Main.instance.gameScreen.HUD.updateCatChat(Main.instance.enemyDownChat[Random.Range(0,Main.instance.enemyDownChat.Length)], 0);
		isLocked = false;
		Main.instance.activeMission.enemyDestroyed();
		explode();
		
		if(Main.instance.activeMission.enemyCount == 0){
			smoke.SetActive(true);
			initKillCam();
		}
		else
			destroy();
		}
	
	
	
	void explode(){
		GameObject explode = (GameObject)Instantiate(Main.instance.explodeBigPrefab);
		explode.transform.position = transform.position;
		
		// The camera shakes only when the blast is within 100 units of it.
		if((transform.position - Main.instance.gameCam.transform.position).magnitude < 100){
			Main.instance.activeMission.forceShake = 0.5f;
		}
		
		Destroy(explode, 1);
	}

	// Update is called once per frame
	void Update () {
		if(health > 0){
			Vector3 distance = Main.instance.activeMission.aircraft.transform.position - turret.position;
			if(distance.magnitude <= 600){
				Quaternion lookRot = Quaternion.LookRotation(distance);
								
				
				turret.rotation = Quaternion.RotateTowards(turret.rotation, lookRot, 190 * Time.deltaTime);
				
				if(canFire){
					if(fireRate <= 0){
						missileHandler missile = (missileHandler)Instantiate(Main.instance.missile, turret.position,turret.rotation);
						missile.init(Main.instance.activeMission.aircraft.transform, speed, 140, false);
						missile.turnSpeed = turnSpeed;
						fireRate = fireRateMax;
					}
				}
			}
			
			
			
			Vector3 scrnPos = Main.instance.gameCam.WorldToScreenPoint(turret.position);
			
			// Negative z means the turret is behind the camera, so the marker moves off screen and
			// the lock drops.
			if(scrnPos.z < 0){
				scrnPos.x = -1000;
				lockedTimer = 0;
			}
			else{
				scrnPos = Main.instance.UICam.ScreenCamera.ScreenToWorldPoint(scrnPos);
				
				// With z zeroed, magnitude measures distance from the UI camera's centre.
				scrnPos.z = 0;
				if(distance.magnitude < 600){
					if(scrnPos.magnitude <= 1.5f){
						// The beep plays only when a lock starts, not on every aimed frame.
						if(lockedTimer <= 0){
							Main.instance.soundHandler.playAudio(Main.instance.soundHandler.lockBeep, Vector3.zero);
						}
						lockedTimer = 1;
					}
				}
			}
		
			
		
			
			// The cooldown keeps counting out of range, so the turret can fire as soon as the
			// aircraft comes in range.
			fireRate -= Time.deltaTime;
			lockObject.transform.position = scrnPos;
				if(lockedTimer > 0){
					lockObject.lockClose.SetActive(true);
					lockObject.lockFar.SetActive(false);
					isLocked = true;
					// lockedTimer resets to 1 on each aimed frame and decays at 2 per second, so
					// the lock lasts about 0.5 s after aim is lost.
					lockedTimer -= Time.deltaTime * 2;
				}
				else{
					isLocked = false;
					lockObject.lockClose.SetActive(false);
					lockObject.lockFar.SetActive(true);
					lockObject.distanceTxt.text = Mathf.RoundToInt(distance.magnitude).ToString();
				}
		}
		else{
			if(deathTimer <= 0){
				explode();
				destroy();
			}
			else{
				deathTimer -= Time.deltaTime;
			}
		}
	}
}
