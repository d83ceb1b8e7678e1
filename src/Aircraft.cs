/*
 * Flies one aircraft in each physics step. Input comes from the right touch pad and device tilt,
 * or from an autopilot that steps through the target airport's waypoints. FixedUpdate turns that
 * input into a yaw of the body, a visual tilt of the model, forward and vertical force, and
 * finally the rigidbody velocity. The collision callbacks set the shared fields state, isLanded,
 * arrived, inWater and isEngineFail, and FixedUpdate reads them to choose its branch. The crash
 * states count down to the fail screen and COMPLETE counts down to the success screen. Subclasses
 * hook in through the virtual custom* methods.
 */
using UnityEngine;

public class Aircraft : MonoBehaviour {

        /// <summary>
        /// Codes that aircraftType can hold; the default of 0 equals HELICOPTER.
        /// </summary>
        public const int HELICOPTER = 0;
        public const int PRIVATE_PLANE = 1;
        public const int AIRLINER = 2;
        public const int ANTONOV = 3;

        //state
        public const int NORMAL = 0;
        /// <summary>
        /// FixedUpdate branches on these values, and its final else runs for COMPLETE or any other
        /// value; forceWheelDown writes the literal 4, which is COMPLETE.
        /// </summary>
        public const int FALLING = 1;
        public const int HIT_GROUND = 2;
        public const int HIT_WATER = 3;
        public const int COMPLETE = 4;

        public int aircraftType = 0;

        public Transform model;
        public GameObject shadow;

        public GameObject engineFail;

        public Transform cockpitAnchor;

	public Transform landingAnchor;
	/// <summary>
	/// init puts the game camera at cameraAnchor and points it at lookAnchor.
	/// </summary>
	public Transform lookAnchor;
        public Transform cameraAnchor;

        /// <summary>
        /// While true, FixedUpdate throws away the player's input, computes its own, and writes
        /// that back to both pads through forceInput.
        /// </summary>
        public bool autoPilot = false;
        /// <summary>
        /// Autopilot step, from 0 to 8. An isVotl craft starts at 0 (fly to the anchor, then hover
        /// onto it). Other craft start at 2 and go through take-off, climb, airport pos, align,
        /// drop, land and flare.
        /// </summary>
        int autoPilotState;

        public bool attachMode = false;

        public float airportDetectionRange;

        /// <summary>
        /// Airborne forceFoward is clamped to [min, max]. With the gear down and fixedWheel false,
        /// both limits are halved, so the defaults become 5 to 15.
        /// </summary>
        public float maxFowardSpeed = 30f;
        public float minFowardSpeed = 10f;
        /// <summary>
        /// These are added once per FixedUpdate, scaled by the throttle, and are not multiplied by
        /// deltaTime. At full throttle from 10, forceFoward reaches 30 after 20 steps.
        /// </summary>
        public float accelerationFoward = 1f;
        public float decelerationFoward = 0.4f;
        /// <summary>
        /// Rates per second for the MoveTowards calls used during the ground roll.
        /// </summary>
        public float landingBrakeSpeed = 5;
        public float takeOffSpeed = 8;

        /// <summary>
        /// Airborne forceUp is clamped to [minUpSpeed, maxUpSpeed]. accelerationUp applies when the
        /// climb command is above 0.15 and decelerationUp when it is below -0.15.
        /// </summary>
        public float maxUpSpeed = 15f;
        public float minUpSpeed = -20f;
        public float accelerationUp = 0.3f;
        public float decelerationUp = 0.4f;

        /// <summary>
        /// Yaw in degrees per second at full turn input, reduced at low forward speed.
        /// </summary>
        public float turnSpeedMax = 80f;
        /// <summary>
        /// Largest visual pitch and roll of the model in degrees; the body itself keeps only yaw.
        /// </summary>
        public float localRotationXMax = 20;
        public float localRotationZMax = 20;
        public float localRotationSpeedX = 20;
        public float localRotationSpeedZ = 20;

        /// <summary>
        /// One-shot latches. initDamage does its effects only while canSmoke is true, and hitGround
        /// or hitWater explode only while canExplode is true; later calls play at most a random
        /// impact sound.
        /// </summary>
        bool canSmoke = true;
        bool canExplode = true;

        /// <summary>
        /// Euler angles applied to the model each step. They are kept apart from the body rotation
        /// so that the tilt is only visual.
        /// </summary>
        Vector3 localRot = Vector3.zero;
        /// <summary>
        /// Smoothed velocity written to the rigidbody. Its magnitude also serves as the autopilot's
        /// arrival radius, which is about one second of travel.
        /// </summary>
        Vector3 speed;
        float inputThrottle;
        public float forceFoward;
        float forceUp;

        //plane state
        public int state = 0;
        public bool isLanded = false;

        /// <summary>
        /// Smoke instance parented under the model. The HIT_GROUND branch resets its world rotation
        /// every step.
        /// </summary>
        GameObject smoking;

        /// <summary>
        /// Seconds spent falling with almost no vertical speed. After 2.8 s the craft explodes
        /// through hitGround.
        /// </summary>
        float collideObstacleTimer;

        /// <summary>
        /// Origin of the ground raycast and of every autopilot distance.
        /// </summary>
        public Transform wheelPos;
        public bool wheelDown = true;
        public bool isVotl = false;

        public float fuelTimeMax = 600f;
        float fuelTime;

        public AirportData leavingAirport;
        public AirportData arrivingAirport;

        bool isEngineFail = false;

        /// <summary>
        /// True means the next full stop on the ground completes the mission. It is set by an
        /// engine failure, by forceWheelDown, or by touching the target airport.
        /// </summary>
        public bool arrived;
        
        public bool inWater;

        float waterSin;

        /// <summary>
        /// Saved on completion so that a craft in water can bob around this point.
        /// </summary>
        Vector3 landingPos;

        // Use this for initialization
        void Start () {
		
	}
	
	/// <summary>
	/// Clears the landing flags, the danger timer and the altitude colour, then runs the subclass
	/// setup. It then snaps the camera to its anchors. The landing-gear HUD button is shown only
	/// when fixedWheel is false.
	/// </summary>
	public void init () {
            manualLanding = false;
            isLanded = false;
            arrived = false;

            customHideLandingDust();

            inDanger = 0;
            Main.instance.gameScreen.HUD.altitudeTxt.color = Color.white;

            customInit();

            shadow.SetActive(true);

            Main.instance.gameCam.transform.position = cameraAnchor.position;

            Main.instance.gameCam.transform.LookAt(lookAnchor.position);

            engineFail.SetActive(false);

            if (fixedWheel)
            {
                Main.instance.gameScreen.HUD.landingGearObject.SetActive(false);
            }
            else
            {
                Main.instance.gameScreen.HUD.landingGearObject.SetActive(true);
            }
	}

        /// <summary>
        /// Editor lines from the wheel to the target airport's pos, then along align, drop and
        /// land, which is the waypoint order of autopilot steps 4 to 8.
        /// </summary>
        void OnDrawGizmos()
        {
            if (autoPilot)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(wheelPos.position, Main.instance.activeMission.targetAirport.pos);
                Gizmos.DrawLine(Main.instance.activeMission.targetAirport.pos, Main.instance.activeMission.targetAirport.align);
                Gizmos.DrawLine(Main.instance.activeMission.targetAirport.align, Main.instance.activeMission.targetAirport.drop);
                Gizmos.DrawLine(Main.instance.activeMission.targetAirport.drop, Main.instance.activeMission.targetAirport.land);
            }
        }

        /// <summary>
        /// After this runs, a wheel contact with plain Ground or Water counts as a landing instead
        /// of a crash, and FixedUpdate drags the nose down until the craft touches down.
        /// </summary>
        public void engineFailed()
        {
            // Set first so that any touchdown ends the mission, not only one at the target
            // airport.
            arrived = true;
            Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameDangerMusic);
            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.engineExplode, transform.position);
     
            Main.instance.gameScreen.HUD.updateWarning("ENGINE FAIL");
            Main.instance.gameScreen.HUD.updateCatChat("Pilot! Engine failure! Emergency landing", 0);

            isEngineFail = true;

            engineFail.SetActive(true);

            customEngineFail();
        }

        /// <summary>
        /// Base version does nothing. The autopilot calls it to raise the gear after climbing and
        /// to lower it before the final approach.
        /// </summary>
        public virtual void landingGearToggle()
        {

        }

        public virtual void customInit()
        { 
            Debug.Log("custom init aircraft");
        }

        public virtual void customEngineFail()
        {

        }

        public virtual void customHideLandingDust()
        {

        }

        public virtual void customShowLandingDust()
        { 

        }

        /// <summary>
        /// Jumps straight to COMPLETE with the model level and the craft marked landed. FixedUpdate
        /// then runs the success countdown.
        /// </summary>
        public virtual void forceWheelDown()
        {
            state = 4;
            arrived = true;
            model.localRotation = Quaternion.identity;
            manualLanding = false;
            wheelDown = true;
            isLanded = true;
        }

        public virtual void customCrashGround()
        {
            Main.instance.gameScreen.HUD.updateCatChat("Are you ok?", 1);
            Debug.Log("custom crash ground aircraft");
        }

        public virtual void customFalling()
        {
            Main.instance.gameScreen.HUD.updateCatChat("Pilot!, you have crashed!!", 1);
            Debug.Log("custom falling aircraft");
        }

        public virtual void customFuelEmpty()
        {
            Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameDangerMusic);
            Main.instance.gameScreen.HUD.updateCatChat("Pilot! Out of fuel!!", 1);
            Debug.Log("custom empty fuel aircraft");
        }

         public virtual bool wheelIsDown()
         {
             return wheelDown;
         }


        //autopilot landing sequencer

        public void toggleAutopilot()
        {
            // Any toggle drops manualLanding, whichever direction it goes.
            manualLanding = false;
            autoPilot = !autoPilot;
            if (autoPilot)
            {
                // An isVotl craft starts with the anchor approach; other craft start with the
                // take-off run.
                if (isVotl)
                {
                    autoPilotState = 0;
                }
                else
                {
                    autoPilotState = 2;

                }
               
            }
            // The pads stop accepting player touches while the autopilot flies. FixedUpdate still
            // pushes values into them through forceInput.
            Main.instance.gamePad.rightPad.acceptInput = Main.instance.gamePad.leftPad.acceptInput = !autoPilot;
        }

        void OnCollisionEnter(Collision collision)
        {
                // Outside the engine-failure case, touching Ground is always a crash. With a
                // failed engine and the gear down, a contact on a Wheel-tagged collider counts as
                // a touchdown instead.
                if (collision.gameObject.CompareTag("Ground"))
                {
                    if (isEngineFail && wheelDown)
                    {
                        // The Wheel tag is checked on both colliders of the first contact, because
                        // either side may carry it.
                        if (collision.contacts[0].thisCollider.CompareTag("Wheel") || collision.contacts[0].otherCollider.CompareTag("Wheel"))
                        {
                            Main.instance.activeMission.forceShake = 0.3f;
                            // The touchdown sound plays only on the first contact, not on later
                            // bounces while isLanded is already true.
                            if (!isLanded)
                            {
                                if (!isVotl)
                                {
                                    Main.instance.soundHandler.playAudio(Main.instance.soundHandler.touchDown, transform.position);
                                }
                            }
                            isLanded = true;
                        }
                        else
                        {
                            hitGround();
                        }
                    }
                    else
                    {
                        hitGround();
                    }
                }
                else if (collision.gameObject.CompareTag("Water"))
                {
                    // After an engine failure, a wheel contact with water is a ditching. Drag
                    // rises to 2, and inWater and isLanded let FixedUpdate finish the mission. The
                    // gear state is not checked here.
                    if (isEngineFail)
                    {
                        if (collision.contacts[0].thisCollider.CompareTag("Wheel") || collision.contacts[0].otherCollider.CompareTag("Wheel"))
                        {
                            Main.instance.activeMission.forceShake = 0.3f;
                            rigidbody.drag = rigidbody.angularDrag = 2.0f;
                            if (!isLanded)
                            {
                                Main.instance.soundHandler.playAudio(Main.instance.soundHandler.waterImpact, transform.position);
                            }
                            inWater = true;

                            isLanded = true;
                        }
                        else
                        {
                            hitWater();
                        }
                    }
                    else
                    {
                        hitWater();
                    }
                }
                else if (collision.gameObject.CompareTag("Obstacle"))
                {
                    // canSmoke is true only before the first damage, so obstacle, enemy and
                    // missile hits switch to FALLING only once.
                    if (canSmoke)
                    {
                        state = FALLING;
                        initDamage();
                    }
                }
                else if (collision.gameObject.CompareTag("Enemy"))
                {
                    if (canSmoke)
                    {
                        state = FALLING;
                        initDamage();
                    }
                }
                else if (collision.gameObject.CompareTag("MissileEnemy"))
                {
                    if (canSmoke)
                    {
                        state = FALLING;
                        initDamage();
                    }
                }
                else if (collision.gameObject.CompareTag("Landing"))
                {
                    // Runway contacts matter only in normal flight. With the gear up they are a
                    // crash.
                    if (state == NORMAL)
                    {
                        if (wheelDown)
                        {
                            // Looks for the AirportData on the other collider first, then on this
                            // craft's own collider.
                            if (collision.contacts.Length > 0)
                            {
                                arrivingAirport = collision.contacts[0].otherCollider.gameObject.GetComponent<AirportData>();
                                if (arrivingAirport == null)
                                {
                                    arrivingAirport = collision.contacts[0].thisCollider.gameObject.GetComponent<AirportData>();
                                }
                            }
                            // A Landing surface with no AirportData is treated as ground.
                            if (arrivingAirport == null)
                            {
                                hitGround();
                            }
                            else
                            {
                                // In free flight, arrived is left unchanged. At the target airport
                                // it becomes true. At any other airport it equals isEngineFail, so
                                // a healthy craft touching down there does not complete the
                                // mission.
                                if (Main.instance.activeMission.freeFlight) { }
                                else if (Main.instance.activeMission.targetAirport.Equals(arrivingAirport))
                                {
                                    arrived = true;
                                }
                                else
                                {//fake landing so engine fail
                                    arrived = isEngineFail;
                                }


                                if (!isLanded)
                                {
                                    if (!isVotl)
                                    {
                                        Main.instance.soundHandler.playAudio(Main.instance.soundHandler.touchDown, transform.position);
                                    }
                                    Main.instance.activeMission.forceShake = 0.3f;
                                }
                            }
                            isLanded = true;

                        }
                        else
                        {
                            hitGround();
                        }
                    }
                }
        }


        /// <summary>
        /// Rolling off a runway in normal flight clears isLanded. That turns the airborne clamps
        /// back on and moves autopilot step 2 on to step 3.
        /// </summary>
        void OnCollisionExit(Collision collision)
        {
            if (state == NORMAL)
            {
                if (collision.gameObject.CompareTag("Landing"))
                {
                    if (collision.contacts.Length > 0)
                    {
                        leavingAirport = collision.contacts[0].otherCollider.gameObject.GetComponent<AirportData>();
                    }
                    customHideLandingDust();

                    isLanded = false;
                }
            }
        }

    /// <summary>
    /// The first call explodes the craft. It spawns the blast at the model, hides the HUD, applies
    /// damage, hides the model and sets HIT_GROUND. Later calls only play a random impact sound;
    /// the integer Random.Range excludes its upper bound, so the index stays inside impacts.
    /// </summary>
    void hitGround()
    {
        if (canExplode)
        {
            state = HIT_GROUND;
            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.aircraftExplode, transform.position);
            // The blast is parented to the craft so that it follows any remaining motion.
            GameObject a = (GameObject)Instantiate(Main.instance.explodeBigPrefab);
            Main.instance.activeMission.forceShake = 2.0f;
            a.transform.parent = transform;
            a.transform.position = model.position;
            Main.instance.gameScreen.HUD.gameObject.SetActive(false);

            initDamage();
            customCrashGround();
            model.gameObject.SetActive(false);
            canExplode = false;
        }
        else
        {
            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.impacts[UnityEngine.Random.Range(0, Main.instance.soundHandler.impacts.Length)], transform.position);
        }
    }
    /// <summary>
    /// Same sequence as hitGround, with water sounds and inWater set. The HIT_WATER branch then
    /// sinks the craft. Repeated water hits make no sound.
    /// </summary>
    void hitWater()
    {
        if (canExplode)
        {
            state = HIT_WATER;
            inWater = true;

            Main.instance.gameScreen.HUD.gameObject.SetActive(false);

            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.waterImpact, transform.position);
            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.aircraftExplode, transform.position);

            GameObject a = (GameObject)Instantiate(Main.instance.explodeBigPrefab);
            a.transform.parent = transform;
            a.transform.position = model.position;

            initDamage();
            customCrashGround();
            canExplode = false;
            model.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gives the craft to the physics engine. It removes all constraints and drag, because
    /// FixedUpdate no longer sets the velocity once the state leaves NORMAL. It also attaches smoke
    /// under the model.
    /// </summary>
    void initDamage()
    {
        if (canSmoke)
        {
            shadow.SetActive(false);
            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.engineExplode, transform.position);

            rigidbody.constraints = RigidbodyConstraints.None;
            rigidbody.drag = rigidbody.angularDrag = 0f;
            smoking = (GameObject)Instantiate(Main.instance.damagedPrefab);
            smoking.transform.parent = model;
            smoking.transform.localPosition = Vector3.zero;

            Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameDangerMusic);

            customFalling();
            // Set last, so that the latch closes only after every effect above has run.
            canSmoke = false;
        }
        else
        {
            Main.instance.soundHandler.playAudio(Main.instance.soundHandler.impacts[UnityEngine.Random.Range(0, Main.instance.soundHandler.impacts.Length)], transform.position);
        }
    }

    /// <summary>
    /// A single 3 second countdown shared by the fail and success endings. canGameOver makes sure
    /// the screen opens only once.
    /// </summary>
    float gameOverTime = 3.0f;
    bool canGameOver = true;

    /// <summary>
    /// Called every physics step in the crash states. Once gameOverTime reaches zero, it opens the
    /// fail screen once.
    /// </summary>
    void gameOverLoseCount()
    {
        if (canGameOver)
        {
            if (gameOverTime <= 0)
            {
                Main.instance.gameScreen.setupFailScreen();
                canGameOver = false;
            }
            else
            {
                gameOverTime -= Time.deltaTime;
            }
        }
    }




    /// <summary>
    /// Euler -90 about X turns the smoke's forward axis to world up, whatever the attitude of the
    /// wreck.
    /// </summary>
    static Quaternion smokeAngle = Quaternion.Euler(new Vector3(-90, 0, 0));

    /// <summary>
    /// Shake strength applied each step while a boost is running.
    /// </summary>
    public float shakeMagnitude = 0.21f;
    public float ringSize = 13f;

    public virtual void fireMissile()
    {

    }

    /// <summary>
    /// Works only in normal flight. A new boost replaces the remaining time instead of adding to
    /// it, and the particle effect is destroyed after its own duration.
    /// </summary>
    public void addBoost(float _boostDuration)
    {
        if (state == NORMAL)
        {
            ParticleSystem boost = (ParticleSystem)Instantiate(Main.instance.boostEffect, transform.position, transform.rotation);
            boost.transform.parent = transform;
            Destroy(boost.gameObject, boost.duration);
            boostDuration = _boostDuration;
        }
    }

    /// <summary>
    /// Casts a ray straight down from the wheel on layer mask 1, which is layer 0 only. It returns
    /// the body height above the hit point, or 0 when nothing is hit. The autopilot reads that 0 as
    /// being too low and climbs.
    /// </summary>
    float distanceFromGround()
    {
        RaycastHit hit;
     
        if (Physics.Raycast(wheelPos.position, Vector3.down, out hit, float.MaxValue, 1)){
                return (transform.position - hit.point).y;
        }
        return 0;
    }

    /// <summary>
    /// When true, lowering the gear does not change the speed limits or the tilt. When false,
    /// gear-down flight has half the speed range and softer tilt.
    /// </summary>
    public bool fixedWheel = true;

    void FixedUpdate()
    {
        if (state == NORMAL)
        {
            Vector2 right = Main.instance.gamePad.rightPad.GetPosition();

			// The tilt Y axis is negated so that the two axes share the climb sign used below.
			float tiltInputX = Calibrate.acceleration.x;
			float tiltInputY = -Calibrate.acceleration.y;

            inputThrottle = right.y;

            // The kill camera freezes the craft: no input and no carried speed.
            if (Main.instance.activeMission.killCamMode)
            {
                tiltInputX = 0;
                tiltInputY = 0;
                inputThrottle = 0;
                speed = Vector3.zero;
            }

            // An isVotl craft swaps its axes. The pad's y now commands climb, and the device's
            // forward tilt (temp equals acceleration.y) commands forward thrust.
            if (isVotl)
            {
                float temp = -tiltInputY;
                tiltInputY = inputThrottle;
                inputThrottle = temp;
            }

            if (autoPilot)
            {
                // The autopilot starts from zero input each step and sets only what the current
                // situation needs.
                tiltInputX = 0;
                tiltInputY = 0;
                inputThrottle = 0;

                // A hazard ahead, or an engine failure, means brake and pull up. An isVotl craft
                // with a failed engine keeps its thrust at 0 rather than reversing it.
                if (inDanger > 0)
                {
                    if (!isEngineFail)
                    {
                        inputThrottle = -1;
                    }
                    else
                    {
                        if (!isVotl)
                        {
                            inputThrottle = -1;
                        }
                    }

                    if (isVotl)
                    {
                        tiltInputY = 1;
                    }
                    else
                    {
                        tiltInputY = 1;
                    }
                }
                else
                {
                    // Once touchdown counts, the autopilot only presses down so that the craft
                    // settles and slows.
                    if (arrived)
                    {
                        if (isVotl)
                        {
                            tiltInputY = -1;
                        }
                        else
                        {
                            tiltInputY = -1;
                        }
                    }
                    else
                    {
                        // Heading in degrees measured from world +Z toward +X. For example, facing
                        // +X gives 90.
                        float localAngle = Mathf.Atan2(transform.forward.x, transform.forward.z) * Mathf.Rad2Deg;
                        float tempDis;
                        float tempY = wheelPos.position.y;
                        float tempDisGround = distanceFromGround();

                        switch (autoPilotState)
                        {
                            // Turn input is the heading error divided by 50 and clamped to ±1, so
                            // 25 degrees off gives 0.5. Forward thrust comes only when the craft
                            // is more than 40 above ground and within 10 degrees. Below 60, or
                            // below the land point, thrust is cut to a tenth and the craft climbs.
                            case 0:
                                {
                                    Vector3 dirRelativePos = Main.instance.activeMission.targetAirport.anchor.position - wheelPos.position;
                                    dirRelativePos.y = 0;

                                    float dirRelativeDistance = dirRelativePos.magnitude;
                                    float target = Mathf.Atan2(dirRelativePos.x, dirRelativePos.z) * Mathf.Rad2Deg;

                                    tiltInputX = Mathf.Clamp(Mathf.DeltaAngle(localAngle, target) / 50f, -1, 1);
                                    if (tempDisGround > 40 && Mathf.Abs(tiltInputX) < 0.2)
                                    {
                                        inputThrottle = Mathf.Clamp01(dirRelativeDistance / 50.0f);
                                    }
                                    if (tempDisGround < 60 || tempY < Main.instance.activeMission.targetAirport.land.y)
                                    {
                                        inputThrottle *= 0.1f;
                                        tiltInputY = 1;
                                    }

                                    // The anchor counts as reached once it is closer horizontally
                                    // than one second of travel.
                                    if (dirRelativeDistance < speed.magnitude)
                                    {
                                        autoPilotState = 1;
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    Vector3 pos = Main.instance.activeMission.targetAirport.anchor.position - wheelPos.position;

                                    tempDis = pos.y;
                                    // The climb command is proportional to the anchor's height
                                    // difference. For example, 60 below gives -0.6, which becomes
                                    // -0.3 once the craft is within 120 vertically. If the craft
                                    // is sinking at half of minUpSpeed or faster (-10 with the
                                    // defaults), it climbs instead.
                                    tiltInputY = Mathf.Clamp(tempDis / 100f, -1, 1);
                                    if (Mathf.Abs(tempDis) < 120)
                                    {
                                        if (forceUp <= minUpSpeed / 2)
                                        {
                                            tiltInputY = 1;
                                        }
                                        else
                                        {
                                            tiltInputY *= 0.5f;
                                        }
                                    }

                                    // Atan2 uses only x and z, so taking the heading before y is
                                    // zeroed gives the same angle.
                                    float target = Mathf.Atan2(pos.x, pos.z) * Mathf.Rad2Deg;
                                    pos.y = 0;
                                    float pDis = pos.magnitude;

                                    tiltInputX = Mathf.Clamp(Mathf.DeltaAngle(localAngle, target) / 50f, -1, 1);
                                    if (Mathf.Abs(tiltInputX) < 0.1f)
                                    {

                                        // Thrust grows with distance beyond 10, for example 15
                                        // away gives 0.75, and stops inside 10. This step never
                                        // changes itself; a contact with the target runway sets
                                        // arrived, and the branch above takes over.
                                        if (pDis > 10)
                                        {
                                            inputThrottle = Mathf.Clamp01(pDis / 20.0f);
                                        }
                                    }
                                    else
                                    {
                                        // Until the nose points within about 5 degrees of the
                                        // anchor the craft holds still while turning, then it
                                        // moves forward.
                                        inputThrottle = 0;
                                    }

                                    break;
                                }
                            case 2:
                                {
                                    // Full thrust and a pull-up while still on the runway. Leaving
                                    // it moves on to the climb.
                                    if (isLanded)
                                    {
                                        inputThrottle = 1;

                                        tiltInputY = 1;
                                    }
                                    else
                                    {
                                        autoPilotState = 3;
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    // Climbs at full power until 70 above ground, then raises the
                                    // gear if it is down.
                                    if (tempDisGround > 70)
                                    {
                                        Debug.Log("take off done");
                                        if (wheelDown) landingGearToggle();
                                        autoPilotState = 4;
                                    }
                                    else
                                    {
                                        inputThrottle = 1;
                                        tiltInputY = 1;
                                    }
                                    break;
                                }
                            case 4:
                                {
                                    // Flies toward the airport's pos point. Within 2500
                                    // horizontally, it brakes and climbs while below pos.y or
                                    // under 100 above ground. Farther out, the limits are 150
                                    // above ground and a height of 630.
                                    Vector3 dirRelativePos = Main.instance.activeMission.targetAirport.pos - wheelPos.position;
                                    dirRelativePos.y = 0;
                                    float dirRelativeDistance = dirRelativePos.magnitude;

                                    //Stay clear from airport center first

                                    if (dirRelativeDistance < 2500)
                                    {
									if (tempY < Main.instance.activeMission.targetAirport.pos.y || tempDisGround < 100)
                                        {
                                            inputThrottle = -1;
                                            tiltInputY = 1;
                                        }
                                        else
                                        {
                                            inputThrottle = 1;
                                        }
                                    }
                                    else
                                    {
									if (tempDisGround < 150 || tempY < 630)
                                        {
                                            tiltInputY = 1f;
                                            inputThrottle = -1;
                                        }
                                        else
                                        {
                                            inputThrottle = 1;
                                        }
                                    }

                                    float target = Mathf.Atan2(dirRelativePos.x, dirRelativePos.z) * Mathf.Rad2Deg;

                                    // Turn gain is 1/30, so 15 degrees off gives 0.5. When the
                                    // craft is more than 50 above ground and within 6 degrees, the
                                    // throttle is replaced by distance/100; 40 away gives 0.4, and
                                    // this overrides the braking chosen above.
                                    tiltInputX = Mathf.Clamp(Mathf.DeltaAngle(localAngle, target) / 30f, -1, 1);

                                    if (tempDisGround > 50 && Mathf.Abs(tiltInputX) < 0.2)
                                    {
                                        inputThrottle = Mathf.Clamp01(dirRelativeDistance / 100.0f);
                                    }



                                    if (dirRelativeDistance < speed.magnitude)
                                    {
                                        Debug.Log("align airport");
                                        autoPilotState = 5;
                                    }
                                    break;
                                }
                            case 5:
                                {

                                    // tempY2 is the align height minus the wheel height. The craft
                                    // climbs when it is more than 8 below, dives when it is more
                                    // than 8 above, and holds level in between. Below 10 above
                                    // ground it always climbs.
                                    Vector3 dirRelativePos = Main.instance.activeMission.targetAirport.align - wheelPos.position;
                                    float tempY2 = dirRelativePos.y;
                                    dirRelativePos.y = 0;

                                    float dirRelativeDistance = dirRelativePos.magnitude;
                                    float target = Mathf.Atan2(dirRelativePos.x, dirRelativePos.z) * Mathf.Rad2Deg;

                                    if (tempDisGround < 10)
                                    {
                                        tiltInputY = 1f;
                                    }
                                    else
                                    if (tempY2 > 8)
                                    {
                                        tiltInputY = 1f;
                                    }
                                    else if (tempY2 < -8)
                                    {
                                        tiltInputY = -1f;
                                    }
                                    tiltInputX = Mathf.Clamp(Mathf.DeltaAngle(localAngle, target) / 30f, -1, 1);
                                    // Heading within 3 degrees gives a gentle brake of -0.45;
                                    // turning gives full braking.
                                    if (Mathf.Abs(tiltInputX) < 0.1f)
                                    {
                                        inputThrottle = -0.45f;
                                    }
                                    else
                                    {
                                        inputThrottle = -1;
                                    }

                                    if (dirRelativeDistance < speed.magnitude)
                                    {
                                        Debug.Log("align done");
                                        autoPilotState = 6;
                                    }
                                    break;
                                }
                            case 6:
                                {
                                    // Keeps the wheel between 3 and 9 units above the drop point.
                                    // More than -3 in tempY2 means climb, less than -9 means
                                    // descend. Below 50 above ground it climbs. Turn gain is 1/10,
                                    // so 5 degrees gives 0.5.
                                    Vector3 dirRelativePos = Main.instance.activeMission.targetAirport.drop - wheelPos.position;
                                    float tempY2 = dirRelativePos.y;

                                    dirRelativePos.y = 0;

                                    float dirRelativeDistance = dirRelativePos.magnitude;

                                    if (tempDisGround < 50)
                                    {
                                        tiltInputY = 1f;
                                    }
                                    else
                                    if (tempY2 > -3)
                                    {
                                        tiltInputY = 1f;
                                    }
                                    else if (tempY2 < -9)
                                    {
                                        tiltInputY = -1f;
                                    }
                                    inputThrottle = -1;
                                    float target = Mathf.Atan2(dirRelativePos.x, dirRelativePos.z) * Mathf.Rad2Deg;

                                    tiltInputX = Mathf.Clamp(Mathf.DeltaAngle(localAngle, target) / 10f, -1, 1);

                                    if (dirRelativeDistance < speed.magnitude)
                                    {
                                        Debug.Log("landing drop done");


                                        // The gear comes down on reaching the drop point, before
                                        // the final approach.
                                        if (!wheelDown) landingGearToggle();

                                        autoPilotState = 7;
                                    }
                                    break;
                                }
                            case 7:
                                {
                                    // Flies the last leg to the land point under full braking. It
                                    // descends at -0.7 when more than 10 above, lifts at 0.4 when
                                    // less than 2 above, and eases up at 0.5 when under 3 above
                                    // ground.
                                    Vector3 dirRelativePos = Main.instance.activeMission.targetAirport.land - wheelPos.position;
                                    float tempY2 = dirRelativePos.y;
                                    dirRelativePos.y = 0;
                                    float dirRelativeDistance = dirRelativePos.magnitude;

                                    if (tempDisGround < 3)
                                    {
                                        tiltInputY = 0.5f;
                                    }
                                    else
                                   if (tempY2 < -10)
                                    {
                                        tiltInputY = -0.7f;
                                    }
                                    else
                                    if (tempY2 > -2)
                                    {
                                        tiltInputY = 0.4f;
                                    }
                                    inputThrottle = -1;
                                    float target = Mathf.Atan2(dirRelativePos.x, dirRelativePos.z) * Mathf.Rad2Deg;

                                    tiltInputX = Mathf.Clamp(Mathf.DeltaAngle(localAngle, target) / 10f, -1, 1);

                                    if (dirRelativeDistance < speed.magnitude)
                                    {
                                        Debug.Log("landing align done");
                                        autoPilotState = 8;
                                    }
                                    break;
                                }
                            case 8:
                                {
                                    // Flare with no exit: touchdown sets isLanded, and arrived if
                                    // this is the target. If the sink reaches 80% of minUpSpeed
                                    // (-16 with the defaults), it eases up. If the craft is
                                    // rising, it pushes down harder.
                                    if (forceUp <= minUpSpeed * 0.8f)
                                    {
                                        tiltInputY = 0.1f;
                                    }
                                    else
                                        if (forceUp > 0)
                                    {
                                        tiltInputY = -0.5f;
                                    }
                                    else
                                    {
                                        tiltInputY = -0.1f;
                                    }
                                    tiltInputX = 0;
                                    inputThrottle = -1;

                                    break;
                                }
                        }





                    }
                    // The left pad receives turn and negated climb, and the right pad receives
                    // throttle on its y axis.
                    Main.instance.gamePad.leftPad.forceInput(tiltInputX, -tiltInputY);
                    Main.instance.gamePad.rightPad.forceInput(0, inputThrottle);
                }
            }

            // inDanger counts down in seconds. The raycast below, an engine failure and falling
            // all reset it to 1, so evasive flying lasts about a second after the last trigger.
            if (inDanger > 0) inDanger -= Time.deltaTime;
            //risky business
            if (missileDanger > 0)
            {
                // While the timer runs, an alarm sounds every 0.3 s and the autopilot button is
                // shown. On the step where the timer runs out, the button is hidden.
                missileDanger -= Time.deltaTime;
                if (missileDanger > 0)
                {
                    if (beepDelay <= 0)
                    {
                        Main.instance.soundHandler.playAudio(Main.instance.soundHandler.alarm, Vector3.zero);
                        beepDelay = 0.3f;
                    }
                    else
                    {
                        beepDelay -= Time.deltaTime;
                    }
                    Main.instance.gameScreen.HUD.autoPilotBut.SetActive(true);
                }
                else
                {
                    Main.instance.gameScreen.HUD.autoPilotBut.SetActive(false);
                }
            }

            //engine fail
            if (isEngineFail && !isLanded)
            {
                inDanger = 1;
                // This runs after the autopilot has chosen its inputs. A pull-up of 1 therefore
                // ends up between 0.1 and -0.2, and the turn gets random jitter of ±0.1.
                tiltInputY -= 0.9f + UnityEngine.Random.value * 0.3f;

                tiltInputX -= UnityEngine.Random.Range(-0.1f, 0.1f);

                Main.instance.activeMission.forceShake = 1f;
            }

            // Snapshot of isLanded, taken before the rest of the step reads it.
            bool isLandedState = false;
            if (isLanded)
            {
                isLandedState = true;
                if(isVotl){
                    localRot.x *=0.4f;
                }

                // Once the craft is floating, thrust is cut and turning drops to 10%.
                if (inWater)
                {
                    inputThrottle = 0;
                    tiltInputX *= 0.1f;
                }

                // On the ground, pitch relaxes to 0 at 5 degrees per second, and roll follows only
                // 1% of the normal roll target.
                localRot.x = Mathf.MoveTowards(localRot.x, 0, Time.deltaTime * 5);
                localRot.z = Mathf.MoveTowards(localRot.z, tiltInputX * -localRotationZMax * 0.01f, Time.deltaTime * localRotationSpeedZ);
            }
            else
            {
                // With the gear down and fixedWheel false, the tilt targets are a fifth of the
                // limits and are reached more slowly. Both branches add a sway of up to 1 degree
                // from Mathf.Sin(sin).
                if (wheelDown && !fixedWheel)
                {
                    localRot.x = Mathf.MoveTowards(localRot.x, tiltInputY * -localRotationXMax * 0.2f, Time.deltaTime * localRotationSpeedX * 0.5f);
                    localRot.z = Mathf.MoveTowards(localRot.z, tiltInputX * -localRotationZMax * 0.2f + Mathf.Sin(sin), Time.deltaTime * localRotationSpeedZ * 0.4f);
                }
                else
                {

                    if (isVotl)
                    {
                        // An isVotl craft pitches with its forward command instead of its climb
                        // command.
                        localRot.x = Mathf.MoveTowards(localRot.x, inputThrottle * localRotationXMax, Time.deltaTime * localRotationSpeedX);
                    }
                    else
                    {
                        localRot.x = Mathf.MoveTowards(localRot.x, tiltInputY * -localRotationXMax, Time.deltaTime * localRotationSpeedX);
                    }
                    localRot.z = Mathf.MoveTowards(localRot.z, tiltInputX * -localRotationZMax + Mathf.Sin(sin), Time.deltaTime * localRotationSpeedZ);
                }
                // The sway phase advances 2 radians per second, and only while airborne.
                sin += Time.deltaTime * 2.0f;
            }

            Vector3 rotation = Vector3.zero;

            // Fraction of top speed, from 0 to 1. It scales both turning and lift; 15 of 30 gives
            // 0.5.
            float normalSpeedFoward = Mathf.Clamp01(Mathf.Abs(forceFoward / maxFowardSpeed));
            if (isVotl)
            {//indicator for volt landing, don't move back
                if (isLanded)
                {
                    // On the ground, an isVotl craft gets full lift only while it commands a
                    // climb, and its forward force bleeds off by 70% each step.
                    if (tiltInputY > 0)
                    {
                        normalSpeedFoward = 1;
                    }
                    else
                    {
                        normalSpeedFoward = 0;
                    }
                    forceFoward *= 0.3f;

                }
                else
                {
                    // An isVotl craft in the air always keeps at least half its turn rate and
                    // lift.
                    normalSpeedFoward = Mathf.Max(0.5f, normalSpeedFoward);
                }
            }

            // The full turn rate is reached at half of top speed. A fraction of 0.25 turns at half
            // rate.
            rotation.y += tiltInputX * turnSpeedMax * Time.deltaTime * Mathf.Min(1, 2 * (normalSpeedFoward));
            transform.Rotate(rotation);

            Vector3 rot = transform.rotation.eulerAngles;
            // The body keeps only its yaw. Pitch and roll live on the model, so physics contacts
            // cannot tip the body.
            rot.z = rot.x = 0;
            transform.rotation = Quaternion.Euler(rot);

            model.localRotation = Quaternion.Euler(localRot);

            //foward speed

            if (inputThrottle > 0)
            {
                // Throttle is ignored on the ground here, because the ground-roll block below sets
                // forceFoward.
                if (isLanded)
                {
                }
                else if (wheelDown && !fixedWheel)
                {
                    forceFoward += inputThrottle * accelerationFoward * 0.8f;
                }
                else
                {
                    forceFoward += inputThrottle * accelerationFoward;
                }


            }
            else if (inputThrottle < 0)
            {
                if (isLanded)
                {
                }
                else if (wheelDown && !fixedWheel)
                {
                    forceFoward += inputThrottle * decelerationFoward * 0.8f;
                }
                else
                {
                    forceFoward += inputThrottle * decelerationFoward;
                }
            }

            // A dead zone of ±0.15. Reversing the command first resets forceUp to 0; for example,
            // -5 with a climb of 1 becomes max(0, -4.7) = 0. Inside the dead zone forceUp decays
            // by 70% each step.
            if (tiltInputY > 0.15f)
            {
                forceUp = Mathf.Max(0, forceUp + tiltInputY * accelerationUp);

            }
            else if (tiltInputY < -0.15f)
            {

                forceUp = Mathf.Min(0, forceUp + tiltInputY * decelerationUp);
            }
            else
            {
                forceUp = forceUp * 0.3f;
            }

            // Ground roll. A throttle above 0.85 (0.05 for isVotl) accelerates toward
            // minFowardSpeed at takeOffSpeed per second, so going from 0 to 10 takes 1.25 s with
            // the defaults. Any other throttle brakes toward 0.
            if (isLandedState)
            {
                float controlXAxis = 0.85f;
                if (isVotl)
                {
                    controlXAxis = 0.05f; //tiny control, plane keep speed
                }
                if (inputThrottle > controlXAxis)
                {
                    forceFoward = Mathf.MoveTowards(forceFoward, minFowardSpeed, Time.deltaTime * takeOffSpeed);
                }
                else
                {
                    forceFoward = Mathf.MoveTowards(forceFoward, 0, Time.deltaTime * landingBrakeSpeed);
                }


                // Dust and shake last while the roll is faster than 1.
                if (forceFoward > 1)
                {
                    customShowLandingDust();
                    Main.instance.activeMission.forceShake = 1.0f;
                }
                else
                {
                    customHideLandingDust();
                    // Completion needs arrived and a roll slowed to 1 or less. It plays the
                    // touchdown sound only on land and only for craft that are not isVotl, then
                    // hides the HUD and saves the position for bobbing.
                    if (arrived)
                    {
                        if (isEngineFail)
                        {
                            Main.instance.gameScreen.HUD.updateCatChat("Hard landing, but you did it! Awesome!", 0);
                        }
                        else
                        {
                            // Huge drag pins a normal landing in place. An engine-failure landing
                            // keeps its drag.
                            rigidbody.angularDrag = rigidbody.drag = 100;
                            Main.instance.gameScreen.HUD.updateCatChat("Welcome back, Good flying!", 2);
                        }

                       
                        if (!inWater)
                        {
                             if (!isVotl)
                            {
                                Main.instance.soundHandler.playAudio(Main.instance.soundHandler.touchDown, transform.position);
                            }
                        }
                        Debug.Log("Arrived at time :" + (fuelTimeMax - fuelTime));

                        Main.instance.gameScreen.HUD.gameObject.SetActive(false);
                        state = COMPLETE;
                        landingPos = transform.position;
                    }
                }
            }
            else
            {
                if (wheelDown && !fixedWheel)
                {
                    forceFoward = Mathf.Clamp(forceFoward, minFowardSpeed * 0.5f, maxFowardSpeed * 0.5f);

                }
                else
                {

                    forceFoward = Mathf.Clamp(forceFoward, minFowardSpeed, maxFowardSpeed);
                }
                forceUp = Mathf.Clamp(forceUp, minUpSpeed, maxUpSpeed);
            }


            // On the ground, lift is zero below minFowardSpeed, so the craft cannot lift off until
            // it reaches that speed. At that speed it is capped by the fraction: at 10 of 30,
            // forceUp may reach 5.
            if (isLanded)
            {
                if (forceFoward >= minFowardSpeed)
                {
                    forceUp = Mathf.Clamp(forceUp, minUpSpeed * normalSpeedFoward, maxUpSpeed * normalSpeedFoward);
                }
                else
                {
                    forceUp = 0;
                }
            }

            //boost!
            float mutiplier = 1;
            // A boost multiplies forward thrust by 2.25, but not lift, until its duration runs
            // out.
            if (boostDuration > 0)
            {
                boostDuration -= Time.deltaTime;
                Main.instance.activeMission.forceShake = shakeMagnitude;
                mutiplier = 2.25f;
            }

            // For example, forceFoward 20 and forceUp 15 at a top speed of 30 give 20 forward plus
            // 10 up.
            Vector3 forward = transform.forward * forceFoward * mutiplier + transform.up * forceUp * normalSpeedFoward;
            if (isVotl)
            {
                // An isVotl craft loses 10% of its forward force each step, so it stops without
                // thrust.
                forceFoward *= 0.9f;
            }

            if (isLanded)
            {
                // On the ground, lift is halved and shifted down by 0.5 so that the craft stays
                // pressed onto the surface.
                forward.y = forward.y * 0.5f - 0.5f;
            }

            // The horizontal velocity closes in on the target by deltaTime each step, while the
            // vertical velocity follows it at once.
            speed = Vector3.Lerp(speed, forward, Time.deltaTime);
            speed.y = forward.y;
            rigidbody.velocity = speed;
            if (speed.y >= 1)
            {
                Main.instance.gameScreen.HUD.altitudeTxt.color = Color.green;
            }
            else if (speed.y <= -1)
            {
                Main.instance.gameScreen.HUD.altitudeTxt.color = Color.red;
            }
            else
            {
                Main.instance.gameScreen.HUD.altitudeTxt.color = Color.white;
            }
            // The look-ahead ray covers 1.5 s of travel, or 1.875 s under the autopilot. Descent
            // is ignored when landed or with the gear down, so that approaches do not hit the
            // runway ahead.
            Vector3 dir = speed;
            if (dir.y < 0)
            {
                if (isLanded || wheelDown)
                {
                    dir.y = 0;
                }
            }
            float distance = dir.magnitude * 1.5f;
            if (autoPilot) distance *= 1.25f;

            RaycastHit hit;
            if (Physics.Raycast(transform.position, dir, out hit, distance, 1))
            {
                // A hit also makes the autopilot pull up and brake.
                inDanger = 1;
                Main.instance.gameScreen.HUD.isCrashAlert = true;
            }
            else
            {
                Main.instance.gameScreen.HUD.isCrashAlert = false;
            }
        }
        else if (state == FALLING) //game over = falling
        {
            inDanger = 1;
            // While dropping at 5 or faster, the model spins and the nose turns toward the motion.
            // Between -5 and -1 the timer is neither reset nor advanced.
            if (rigidbody.velocity.y <= -5)
            {
                collideObstacleTimer = 0;
                model.Rotate(Vector3.back);

                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(rigidbody.velocity), 0.1f);

            }
            else if (Mathf.Abs(rigidbody.velocity.y) <= 1)
            {
                // Hovering vertically within ±1 for 2.8 s, for example when resting on an
                // obstacle, ends in an explosion.
                if (collideObstacleTimer > 2.8f)
                {
                    hitGround();
                }
                else
                {
                    collideObstacleTimer += Time.deltaTime;
                }
            }

        }
        else if (state == HIT_GROUND) //game over = dead
        {
            gameOverLoseCount();
            // canSmoke is false only after initDamage has created smoking, so the reference is set
            // here.
            if (!canSmoke)
            {
                smoking.transform.rotation = smokeAngle;
            }
        }
        else if (state == HIT_WATER) //game over = dead water
        {
            gameOverLoseCount();

            // The wreck sinks at 1 unit per second until the fail screen opens.
            transform.position = transform.position + Vector3.down * Time.deltaTime;
        }
        else
        {
            //game complete
            if (canGameOver)
            {
                // The same 3 second countdown as gameOverLoseCount, ending in the success screen.
                if (gameOverTime <= 0)
                {
                    Main.instance.gameScreen.setupSuccessScreen();
                    canGameOver = false;
                }
                else
                {
                    gameOverTime -= Time.deltaTime;
                }
            }

            if (inWater)
            {
                // The craft becomes kinematic and bobs 0.2 above and below landingPos, with the
                // phase advancing 0.05 each step.
                rigidbody.isKinematic = true;
                transform.position = landingPos + Vector3.up * 0.2f * Mathf.Sin(waterSin);
                waterSin += 0.05f;
            }
            else
            {
                rigidbody.velocity = Vector3.zero;
            }
        }



    }

    float sin;


        /// <summary>
        /// Seconds of boost left. It is set by addBoost and counted down in FixedUpdate.
        /// </summary>
        float boostDuration;

        public float inDanger;
        public float missileDanger;
        public bool manualLanding = true;
        /// <summary>
        /// Seconds until the next missile alarm beep.
        /// </summary>
        float beepDelay;

    public AudioSource engineSound;
}
