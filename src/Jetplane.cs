/*
 * Runs a jet airliner with animated retractable landing gear, driven by the "Base Stack" animation
 * state. Toggling flips the target state, plays the clip forwards to raise or backwards to lower,
 * and starts a countdown of one clip length. When that runs out, Update pins the pose, sets
 * wheelDown, and updates the chat line and the HUD gear label. It also writes the mission's
 * forceWheelTimer while the gear moves or hangs down in flight.
 */
using UnityEngine;
using System.Collections;


public class Jetplane : Aircraft 
{

	public	GameObject		animObject;
	public	AudioSource		landingGearSound;
	public	ParticleSystem	dustGroundA;
	public	ParticleSystem	dustGroundB;



	private	float			closeState;
	private	float			deployTimer;

	private	bool			targetWHeelDown;


	private void Start () 
	{
		aircraftType = 2;
	}

	public override void customInit()
	{
		landingGearSound = Main.instance.soundHandler.setAudioSource(Main.instance.soundHandler.landingGear,gameObject);
		landingGearSound.playOnAwake = false;
		landingGearSound.maxDistance = 100.0f;
		landingGearSound.rolloffMode = AudioRolloffMode.Linear;

		fixedWheel = false;

		animObject.animation["Base Stack"].speed = 0.0f;
		// The clip length is both the raised-gear time and the duration of a gear change.
		closeState = animObject.animation.clip.length;

		// Starting on the ground means gear down at time 0; otherwise it is up at closeState.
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

		if(wheelDown)
		{
			Main.instance.gameScreen.HUD.landingGearStateTxt.text = "ON";
		}
		else
		{
			Main.instance.gameScreen.HUD.landingGearStateTxt.text = "OFF";
		}
		
		Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.green;
		animObject.animation.Play();

		base.customInit();
	}

	private void Update () 
	{
		if(deployTimer > 0.0f)
		{
			deployTimer -= Time.deltaTime;
			if(deployTimer <= 0.0f) 
			{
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

			// Rewritten each frame: 0.3 while the gear moves, 0.1 while airborne with the gear
			// down.
			Main.instance.activeMission.forceWheelTimer = 0.3f;
		}
		else if(!isLanded && wheelDown)
		{
			Main.instance.activeMission.forceWheelTimer = 0.1f;
		}
	}

	public override void customShowLandingDust()
	{
		// No dust is shown over water, but hiding always clears both emitters.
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
	
	public override void landingGearToggle()
	{
		// Ignored on the ground or outside the NORMAL state. deployTimer restarts at full length
		// on each accepted toggle.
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
