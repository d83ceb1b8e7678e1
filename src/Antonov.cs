/*
 * Runs a propeller aircraft with animated retractable landing gear. customInit sets the gear pose
 * from whether the aircraft starts landed. landingGearToggle starts the gear animation and a
 * countdown. Update spins the propellers, completes the gear change when the countdown runs out,
 * and writes the active mission's forceWheelTimer each frame while the gear moves or hangs down in
 * flight. The "Base Stack" state is held at speed 0 except while moving: time 0 is the lowered
 * pose and the clip length is the raised pose.
 */
using UnityEngine;
using System.Collections;


public class Antonov : Aircraft 
{

	public	Transform[]	propeller;
	public	GameObject	animObject;
	public	AudioSource	landingGearSound;
	public	ParticleSystem	dustGroundA;
	public	ParticleSystem	dustGroundB;

	/// <summary>
	/// Length of the default clip. It serves as the raised-gear time and as the duration of one
	/// gear change.
	/// </summary>
	private	float		closeState;
	private	float		deployTimer;

	/// <summary>
	/// Flips at once on toggle. wheelDown only follows it when deployTimer runs out.
	/// </summary>
	private	bool		targetWHeelDown;


	private void Start () 
	{
		aircraftType = 3;
	}

	public override void customInit()
	{
		landingGearSound = Main.instance.soundHandler.setAudioSource(Main.instance.soundHandler.landingGear,gameObject);
		landingGearSound.playOnAwake = false;
		landingGearSound.maxDistance = 100.0f;
		landingGearSound.rolloffMode = AudioRolloffMode.Linear;
		
		fixedWheel = false;
		
		animObject.animation["Base Stack"].speed = 0.0f;
		// Speed is zeroed before Play so the clip shows a frozen pose instead of running.
		closeState = animObject.animation.clip.length;
					
		if(isLanded)
		{
			animObject.animation["Base Stack"].time = 0.0f;
			wheelDown = true;
		}
		else
		{
			animObject.animation["Base Stack"].time = closeState;
			wheelDown = false;
		}
		
		targetWHeelDown = wheelDown;
		
		animObject.animation.Play();
		if(wheelDown)
		{
			Main.instance.gameScreen.HUD.landingGearStateTxt.text = "ON";
		}
		else
		{
			Main.instance.gameScreen.HUD.landingGearStateTxt.text = "OFF";
		}
		
		Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.green;

		base.customInit();
	}

	private void Update () 
	{
		foreach(Transform spins in propeller)
		{
			// Turns by min(60, speed × 2) degrees each frame, for example 40 degrees at speed 20.
			// Volume scales with speed relative to minFowardSpeed and is capped at full sfx
			// volume.
			spins.Rotate(Vector3.back * Mathf.Min(60.0f,rigidbody.velocity.magnitude * 2.0f),Space.Self);
			
			engineSound.volume = Mathf.Clamp01(rigidbody.velocity.magnitude / minFowardSpeed) * Main.instance.soundHandler.sfxVol;
		}

		if(deployTimer > 0.0f)
		{
			deployTimer -= Time.deltaTime;
			if(deployTimer <= 0.0f) 
			{
				// The animation is pinned to its exact end pose, so a late frame cannot leave the
				// gear part way.
				wheelDown = targetWHeelDown;
				animObject.animation["Base Stack"].speed = 0.0f;

				if(wheelDown)
				{
					animObject.animation["Base Stack"].time = 0.0f;
					Main.instance.gameScreen.HUD.updateCatChat("Landing gear down! Ready to land pilot!",Hud.NORMAL);
				}
				else
				{
					animObject.animation["Base Stack"].time = closeState;
					Main.instance.gameScreen.HUD.updateCatChat("Landing gear up!",Hud.NORMAL);
				}

				if(wheelDown)
				{
					Main.instance.gameScreen.HUD.landingGearStateTxt.text = "ON";
				}
				else
				{
					Main.instance.gameScreen.HUD.landingGearStateTxt.text = "OFF";
				}
			}
			
			Main.instance.activeMission.forceWheelTimer = 0.3f;
		}
		else if(!isLanded && wheelDown)
		{
			Main.instance.activeMission.forceWheelTimer = 0.1f;
		}
	}

	public override void customShowLandingDust()
	{
		if(!inWater)
		{
			dustGroundA.enableEmission = true;
			dustGroundB.enableEmission = true;
		}

		base.customShowLandingDust();
	}
	
	public override void customHideLandingDust()
	{
		dustGroundA.enableEmission = false;
		dustGroundB.enableEmission = false;
		
		base.customHideLandingDust();
	}
	
	/// <summary>
	/// Only works while airborne in the NORMAL state. Lowering plays the clip backwards from
	/// closeState to 0, and raising plays it forwards from 0.
	/// </summary>
	public override void landingGearToggle()
	{
		if(!isLanded && state == NORMAL)
		{
			targetWHeelDown = !targetWHeelDown;
			
			if(targetWHeelDown)
			{
				deployTimer = closeState;
				animObject.animation["Base Stack"].speed = -1.0f;
				animObject.animation["Base Stack"].time = closeState;
			}
			else
			{
				deployTimer = closeState;
				animObject.animation["Base Stack"].speed = 1.0f;
				animObject.animation["Base Stack"].time = 0.0f;
			}
			
			landingGearSound.Play ();
			animObject.animation.Play();

			base.landingGearToggle ();
		}
	}
}
