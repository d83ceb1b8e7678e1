/*
 * Calibrates device tilt before a game starts, then publishes steering input. While
 * Input.acceleration stays within 0.3 of targetCalibration, progress rises and zeroPoint follows a
 * running average. At 100% it hides the display and hands startGame to the game loader. After
 * that, Update writes the static acceleration as tilt relative to zeroPoint, scaled, clamped and
 * smoothed, or zero while mute is set.
 */
using UnityEngine;


public class Calibrate : MonoBehaviour 
{
	public	Vector3			targetCalibration;
	public	static	bool	mute = false;

	public	tk2dTextMesh	calibrateText;
	public	GameObject		displayObject;

	private	Vector3			zeroPoint;
	public	static Vector3 acceleration;
	private	bool			calibrate;
	private	float			currentCalibrate;

	private	MissionObject	missionTarget;
	private	bool			freeMission;


	private	bool			firstInput;

	private void Start () 
	{
	
	}

	public void initMission(MissionObject missionTarget)
	{
		this.missionTarget = missionTarget;
		freeMission = false;
		init ();
	}

	public void initFreeMission(MissionObject missionTarget)
	{
		this.missionTarget = missionTarget;
		freeMission = true;
		init ();
	}

	/// <summary>
	/// Runs as the loader callback. For a non-free mission it ends any active mission, then clones
	/// the given mission or makes a random one when none was given.
	/// </summary>
	private void startGame()
	{
		if(!freeMission)
		{
			if(Main.instance.activeMission != null)
			{
				Main.instance.activeMission.end();
			}

			if(missionTarget == null)
			{
				Main.instance.activeMission = Main.instance.gameScreen.generateRandomMission(2);	
			}
			else
			{
				Main.instance.activeMission = Instantiate(missionTarget) as MissionObject;
			}
		}

		Main.instance.startGame();
	}

	private void init()
	{
		firstInput = true;
		calibrate = true;
		currentCalibrate = 0.0f;
		calibrateText.text = "0 %";
		displayObject.SetActive(true);
	}

	private void Update () 
	{
		if(calibrate)
		{
			Vector3 diff =  targetCalibration - Input.acceleration;
			if(diff.magnitude < 0.3f)
			{
				// Closer tilt fills faster: at a distance of 0.1 and 60 fps, about 16.7 points are
				// added per frame.
				currentCalibrate += ((0.3f - diff.magnitude) * Time.deltaTime) * 5000.0f;

				if(firstInput == true)
				{
					zeroPoint = Input.acceleration;
					firstInput = false;
				}
				else
				{
					// Each new sample weighs half, so older readings fade out quickly.
					zeroPoint = (Input.acceleration + zeroPoint) / 2.0f;
				}
				
				if(currentCalibrate >= 100.0f)
				{
					currentCalibrate = 100.0f;
					displayObject.SetActive(false);

					Main.instance.gameLoader.init (startGame);

					calibrate = false;
				}
				
				calibrateText.text = string.Empty + (int) (currentCalibrate) + " %";
			}
		}
		else
		{
			if(mute)
			{
				acceleration = Vector3.zero;
			}
			else
			{
				Vector3 diff = Input.acceleration - zeroPoint;
				// A tilt of 0.25 from zero already gives full deflection of ±1 on x and y.
				diff.x = Mathf.Clamp(diff.x * 4.0f,-1.0f,1.0f);
				diff.y = Mathf.Clamp(diff.y * 4.0f,-1.0f,1.0f);
				
				acceleration = Vector3.Lerp(acceleration,diff,Time.deltaTime * 10.0f);
			}
		}
	}
}
