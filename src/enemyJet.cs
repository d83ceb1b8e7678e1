/*
 * AI fighter. setAI sets its difficulty, and Start reads AI to label the lock marker and set the
 * fire interval, so setAI has to run before Start. Each physics step the jet probes the ground for
 * a minimum altitude. It then flies forward at speed, either along a random air path or chasing a
 * point behind the player. It fires missiles when the player is in front of it and drives its HUD
 * lock marker. At zero health it starts the kill cam if it was the last enemy; otherwise it
 * explodes or falls smoking. Once the death timer ends, it explodes and is destroyed.
 */
using UnityEngine;

public class enemyJet : Enemy{
	public Transform model;
	public GameObject smoke;
	
	float lockedTimer;
	float speed;
	float fireRate;
	
	/// <summary>
	/// Difficulty level, 0 to 6, set by setAI.
	/// </summary>
	int AI;
	
	float updateGroundTimer;
	
	bool followPath;
	/// <summary>
	/// Index of the next waypoint in currentPaths.
	/// </summary>
	int currentQueue;
	
	Vector3[] currentPaths;
	
	public bool canFire = true;
	
	public float turnSpeed = 90;
	public float missileTurnSpeed = 70;
	
	float followPathDelay;
	float deathTimer = 2;
	float fireRateMax = 5.5f;
	
	/// <summary>
	/// Lowest altitude the chase target may use; updateGround refreshes it.
	/// </summary>
	float groundTarget = 120;
	
	// Use this for initialization
	void Start () {
		// Integer overload, so the first path search happens after 0 to 29 seconds; ground probes
		// likewise start after 1 to 5 seconds.
		followPathDelay = Random.Range(0,30);
		smoke.SetActive(false);
		
		updateGroundTimer = Random.Range(1, 6);
		
		lockObject = (lockInterface)Instantiate(Main.instance.gameScreen.HUD.lockTarget);
		lockObject.transform.parent = Main.instance.gameScreen.HUD.transform;
		
		 switch (AI){
			 case 0:
				lockObject.levelTxt.text = "DUMMY";
				break;
			case 1:
				lockObject.levelTxt.text = "TRAINEE";
				break;
			case 2:
				lockObject.levelTxt.text = "LIEUTENANT";
				break;
			case 3:
				// Only levels 3 and up shorten the fire interval; lower levels keep 5.5 seconds.
				fireRateMax = 4;
				lockObject.levelTxt.text = "CAPTAIN";
				break;
			case 4:
				lockObject.levelTxt.text = "MAJOR";
				fireRateMax = 3.5f;
				break;
			case 5:
				lockObject.levelTxt.text = "ELITE";
				fireRateMax = 3;
				break;
			case 6:
				lockObject.levelTxt.text = "LEGENDARY";
				fireRateMax = 2;
				break;
		}
	}
	
	void OnDrawGizmos(){
		
	}
	
	/// <summary>
	/// Levels 0 and 1 never fire, and level 0 also sits still because both speed and turnSpeed are
	/// 0. Only levels 5 and 6 set health; other levels keep the inherited value. The speed ranges
	/// use the integer overload, so 30 to 100 gives 30 to 99.
	/// </summary>
	public void setAI(int AI){
		this.AI = AI;
		switch(AI){
			case 0:
				canFire = false;
				turnSpeed = 0;
				speed = 0;
			break;
		
			case 1:
				canFire = false;
				speed = Random.Range(30, 100);
				break;
			
			case 2:
				turnSpeed = 15;
				missileTurnSpeed = 10;
				speed = Random.Range(40,60);
				break;
			case 3:
				turnSpeed = 35;
				missileTurnSpeed = 20;
				speed = Random.Range(40,80);
				break;
			case 4:
				turnSpeed = 45;
				missileTurnSpeed = 30;
				speed = Random.Range(60,80);
				break;
			case 5:
				health = 2;
				turnSpeed = 60;
				missileTurnSpeed = 45;
				speed = Random.Range(80,100);
				break;
			
			case 6:
				health = 3;
				turnSpeed = 70;
				missileTurnSpeed = 60;
				speed = Random.Range(100,130);
				break;
		}
	}
	
	void OnCollisionEnter(Collision collision){
		
		string colliderTag = collision.contacts[0].otherCollider.tag;
		if(colliderTag == "MissileEnemy"){
			return;
		}
		// Every collision except an enemy missile costs one health.
		health--;
		
		if(health == 0){
			Main.instance.gameScreen.HUD.updateCatChat(Main.instance.enemyDownChat[Random.Range(0,Main.instance.enemyDownChat.Length)], 0);
			isLocked = false;
			Main.instance.activeMission.enemyDestroyed();
			// Raising speed to at least 60 keeps a falling wreck moving forward.
			speed = Mathf.Max(60,speed);
			if(Main.instance.activeMission.enemyCount == 0){
				initKillCam();
			}
			else{
				if(Random.value > 0.5f){
					explode();
					destroy();
				}
				else{
					lockObject.gameObject.SetActive(false);
					smoke.SetActive(true);
				}
			}
		}
		else{
			smoke.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the marker and adds smoke before the base kill cam starts.
	/// </summary>
	public override void initKillCam(){
		lockObject.gameObject.SetActive(false);
		smoke.SetActive(true);
		base.initKillCam();
	}
	
	void explode(){
		GameObject explode = (GameObject)Instantiate(Main.instance.explodeBigPrefab);
		explode.transform.position = transform.position;
		
		if((transform.position - Main.instance.gameCam.transform.position).magnitude < 100){
			Main.instance.activeMission.forceShake = 0.5f;
		}
		
		Destroy(explode, 1.5f);
	}
	
	/// <summary>
	/// The jet stays above 120, or 20 above any terrain taller than 100 found below it.
	/// </summary>
	void updateGround(){
		RaycastHit hit;
		Vector3 targetPos = transform.position;
		// The ray starts 4 units above the jet and has no length limit.
		targetPos.y +=4;
		
		groundTarget = 120;
		
		if(Physics.Raycast(targetPos, Vector3.down, out hit)){
			if(hit.point.y >= 100){
				groundTarget = hit.point.y + 20;
			}
		}
	}
	/// <summary>
	/// Each path is tried in order with a 30% chance. The first non-null path is taken; if none is,
	/// the jet keeps chasing.
	/// </summary>
	void findPaths(){
		currentPaths = null;
		followPath = false;
		currentQueue = 0;
		for(int i = 0; i < Main.instance.airPaths.Length; i++){
			if(Random.value < 0.3f){
				currentPaths = Main.instance.airPaths[i].getPath(transform);
				if(currentPaths != null){
					followPath = true;
					break;
				}
			}
		}
	}
	
	
	// Update is called once per frame
	void FixedUpdate () {
		if(health > 0){
			if(updateGroundTimer <= 0){
				updateGround();
				updateGroundTimer = 6;
			}
			else{
				updateGroundTimer -= Time.deltaTime;
			}
			
			Vector3 targetPos;
			if(followPath){
				targetPos = currentPaths[currentQueue];
				Vector3 pathDistance = targetPos - transform.position;
				
				
				// A waypoint counts as reached within one step of travel. Example: speed 50 and
				// deltaTime 0.02 give 1 unit.
				if(pathDistance.magnitude <= speed * Time.deltaTime){
					currentQueue++;
						
					// After the last waypoint the jet goes back to chasing; currentQueue is not
					// read again until findPaths resets it.
					if(currentQueue == currentPaths.Length){
						followPath = false;
					}
				}
				
			}
			else{
				// The chase aims 5 units behind and 5 above the player, lifted to at least
				// groundTarget. Path waypoints are not lifted.
				targetPos = Main.instance.activeMission.aircraft.transform.position - (Main.instance.activeMission.aircraft.transform.forward*5) + (Vector3.up*5);
				targetPos.y = Mathf.Max(groundTarget, targetPos.y);
				// Paths are searched for only while chasing, every 35 seconds.
				if(followPathDelay <= 0){
					findPaths();
					followPathDelay = 35;
				}
				else{
					followPathDelay -= Time.deltaTime;
				}
			}
		
			
				
			
			Vector3 diff = targetPos - transform.position;
			Quaternion lookRot = Quaternion.identity;
			
			lookRot = Quaternion.LookRotation(diff);
			
			if(followPath){
				// On paths the jet turns at 180 degrees per second whatever its level; chasing
				// uses turnSpeed.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRot, 180 * Time.deltaTime);
			}
			else{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRot, turnSpeed * Time.deltaTime);
			}
			
			
			
			transform.position = transform.position + transform.forward*speed*Time.deltaTime;
			
			
			
			Vector3 distance = Main.instance.activeMission.aircraft.transform.position - transform.position;
			
			
			
			Vector3 scrnPos = Main.instance.gameCam.WorldToScreenPoint(model.position);
			
			if(scrnPos.z < 0){
				scrnPos.x = -1000;
				lockedTimer = 0;
			}
			else{
				scrnPos = Main.instance.UICam.ScreenCamera.ScreenToWorldPoint(scrnPos);
				
				scrnPos.z = 0;
				if(distance.magnitude < 600){
					if(canFire){
						if(fireRate <= 0){
						
							// The aircraft's position in the jet's local space. The jet fires only
							// when the aircraft is ahead and within 50 units sideways and
							// vertically.
							Vector3 dir = transform.InverseTransformPoint(Main.instance.activeMission.aircraft.transform.position);
							
							if(dir.z > 0 && Mathf.Abs(dir.x) < 50 && Mathf.Abs(dir.y) < 50){
								missileHandler missile = (missileHandler)Instantiate(Main.instance.missile, transform.position, transform.rotation);
								// The missile takes the jet's speed and missileTurnSpeed.
								missile.init(Main.instance.activeMission.aircraft.transform, speed, 140, false);
								missile.turnSpeed = missileTurnSpeed;
								fireRate = fireRateMax;
							}
						}
					}
					if(scrnPos.magnitude <= 1.5f){
						if(lockedTimer <= 0){
							Main.instance.soundHandler.playAudio(Main.instance.soundHandler.lockBeep, Vector3.zero);
						}
						lockedTimer = 1;
					}
					
				}
			}
			
			fireRate -= Time.deltaTime;
			lockObject.transform.position = scrnPos;
				// The lock lasts about 0.5 s after aim is lost, as lockedTimer decays at 2 per
				// second.
				if(lockedTimer > 0){
					lockObject.lockClose.SetActive(true);
					lockObject.lockFar.SetActive(false);
					isLocked = true;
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
				// While falling, the jet moves forward plus 3 units down per second, and the model
				// spins 190 degrees per second about its right axis.
				transform.position = transform.position + ((transform.forward*speed) + (Vector3.down*3))*Time.deltaTime;
				
				model.Rotate(model.right * 190 * Time.deltaTime);
				deathTimer -= Time.deltaTime;
			}
		}
	}
}
