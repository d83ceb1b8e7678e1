/*
 * Runs the fighter jet: gear works as in the other retractable aircraft, using the "Wheels_in"
 * state. It adds missile slots and a speed-based camera zoom. wheelIsDown reports the commanded
 * gear state rather than the finished one, so callers see a change as soon as it is toggled.
 * fireMissile launches from the first ready slot and refreshes the HUD label. Update widens the
 * back camera's field of view at high thrust.
 */
using UnityEngine;


public class FighterJet : Aircraft 
{

	public	GameObject		animObject;
	public	AudioSource		landingGearSound;
	public	ParticleSystem	dustGroundA;
	public	ParticleSystem	dustGroundB;

	private	float			closeState;
	private	float			deployTimer;

	private	bool			targetWHeelDown;
	/// <summary>
	/// Threshold of 85% of maxFowardSpeed, read once in Start, above which the back camera widens.
	/// </summary>
	private	float			speedShake;

	public	missileAnchorHandler[]	missileSlots;

	private void Start () 
	{
		aircraftType = 2;
		speedShake = maxFowardSpeed * 0.85f;
	}

	public override bool wheelIsDown()
	{
		return targetWHeelDown;
	}

	public override void customInit()
	{
		landingGearSound = Main.instance.soundHandler.setAudioSource(Main.instance.soundHandler.landingGear,gameObject);
		landingGearSound.playOnAwake = false;
		landingGearSound.maxDistance = 100.0f;
		landingGearSound.rolloffMode = AudioRolloffMode.Linear;

		fixedWheel = false;

		animObject.animation["Wheels_in"].speed = 0.0f;
		// Time 0 is lowered gear and closeState is raised. It also sets the length of the
		// countdown for one gear change.
		closeState = animObject.animation.clip.length;

		if(isLanded)
		{
			animObject.animation["Wheels_in"].time = 0.0f;
			wheelDown = true;
		}
		else
		{
			animObject.animation["Wheels_in"].time = closeState;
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
		
		// Resets the zoom so a wide view from an earlier flight does not carry over.
		Main.instance.gameCam.fieldOfView = 60.0f;
		Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.green;

		animObject.animation.Play();
		updateMissileText();

		base.customInit();
	}

	/// <summary>
	/// Snaps the animation to the lowered pose and the target to down, without a countdown, before
	/// the base class continues.
	/// </summary>
	public override void forceWheelDown()
	{
		animObject.animation["Wheels_in"].time = 0.0f;
		targetWHeelDown = true;

		base.forceWheelDown ();
	}

	public void updateMissileText()
	{
		// Shows "READY" if at least one slot can fire, otherwise "EMPTY". With no slots, the label
		// stays "EMPTY".
		Main.instance.gameScreen.HUD.missileText.text = "EMPTY";

		for(int i = 0; i < missileSlots.Length; i++)
		{
			if(missileSlots[i].canFire())
			{
				Main.instance.gameScreen.HUD.missileText.text = "READY";
				break;
			}
		}
	}

	public override void fireMissile()
	{
		if(!isLanded)
		{
			// At most one missile per call, taken from the lowest-index ready slot. Nothing fires
			// while landed.
			for(int i = 0; i < missileSlots.Length; i++)
			{
				if(missileSlots[i].canFire())
				{
					missileSlots[i].fire();
					break;
				}
			}

			updateMissileText();
		}
	}

	private void Update () 
	{
		if(deployTimer > 0.0f)
		{
			deployTimer -= Time.deltaTime;
			if(deployTimer <= 0.0f) 
			{
				wheelDown = targetWHeelDown;
				animObject.animation["Wheels_in"].speed = 0.0f;

				if(wheelDown)
				{
					animObject.animation["Wheels_in"].time = 0.0f;
					Main.instance.gameScreen.HUD.updateCatChat("Landing gear down! Ready to land pilot!",Hud.NORMAL);
				}
				else
				{
					animObject.animation["Wheels_in"].time = closeState;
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

		if(Main.instance.gameScreen.cameraMode == GameScreen.BACK_CAMERA)
		{
			// At or above speedShake, the view eases toward 80 degrees at 30 degrees per second.
			// Below it, it eases back to 60 at 20 degrees per second. Other camera modes stay
			// fixed at 60.
			if(forceFoward >= speedShake)
			{
				Main.instance.gameCam.fieldOfView = Mathf.MoveTowards(Main.instance.gameCam.fieldOfView, 80.0f,Time.deltaTime * 30.0f);
			}
			else
			{
				Main.instance.gameCam.fieldOfView = Mathf.MoveTowards(Main.instance.gameCam.fieldOfView, 60.0f,Time.deltaTime * 20.0f);

			}		
		}
		else
		{
			Main.instance.gameCam.fieldOfView = 60.0f;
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
	/// Only while airborne in the NORMAL state. Lowering plays backwards from closeState to 0, and
	/// raising plays forwards from 0.
	/// </summary>
	public override void landingGearToggle()
	{
		if(!isLanded && state == NORMAL)
		{
			targetWHeelDown = !targetWHeelDown;

			if(targetWHeelDown)
			{
				deployTimer = closeState;
				animObject.animation["Wheels_in"].speed = -1.0f;
				animObject.animation["Wheels_in"].time = closeState;
			}
			else
			{
				deployTimer = closeState;
				animObject.animation["Wheels_in"].speed = 1.0f;
				animObject.animation["Wheels_in"].time = 0.0f;
			}

			landingGearSound.Play ();
			animObject.animation.Play();

			base.landingGearToggle ();
		}
	}
}
