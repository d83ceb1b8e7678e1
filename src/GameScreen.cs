/*
 * Switches between the game HUD, fail and success screens, and forwards on-screen button actions
 * to the active mission's aircraft. hideAll is called first by each setup method, so only the
 * chosen screen stays shown. restart goes through the game loader with a callback.
 * generateRandomMission builds a fighter mission from the home base with a random enemy list, a
 * reward and a required score.
 */
using UnityEngine;


public class GameScreen : MonoBehaviour 
{
	public	const	int	BACK_CAMERA = 0;
	public	const	int	COCKPIT_CAMERA = 1;
	public	const	int	LANDING_CAMERA = 2;
	public	int		cameraMode;

	public	MissionObject		missionMain;

	public	FighterJet			jetFighter;

	public	Material			daySky;
	public	Material			nightSky;
	public	Light				sun;

	public 	Hud 				HUD;
	public	GameObject			gameInterface;
	public 	GameObject			failScreen;
	public	SuccessScreen		successScreen;

	public	AirportData[]		airlinerLandings;
	public	WeatherPoint[]		weatherPoints;

	// Use this for initialization
	private void Start () 
	{
		// Collects every WeatherPoint in the scene at start, replacing any array set in the
		// inspector.
		weatherPoints = FindObjectsOfType<WeatherPoint>();
	}

	public void restart()
	{
		Main.instance.gameLoader.init (actualRestart);
	}

	private void actualRestart()
	{
		Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameNormalMusic);
		Main.instance.activeMission.restart();
	}

	public void setupGameScreen()
	{
		hideAll ();

		Main.instance.adverts.SetActive(false);

		updateCameraText();

		HUD.gameObject.SetActive (true);
		gameInterface.SetActive(true);

		Main.instance.gamePad.leftPad.forceReset();
		Main.instance.gamePad.rightPad.forceReset();

		Main.instance.showAds = true;
	}

	public void setupFailScreen()
	{
		hideAll ();
		Main.instance.mainMenu.ads.refreshAdvert();
		Main.instance.adverts.SetActive(true);

		failScreen.SetActive (true);
	}

	public void setupSuccessScreen()
	{
		hideAll ();

		Main.instance.soundHandler.playMusic(Main.instance.soundHandler.menuMusic);
		successScreen.init();
	}

	private void hideAll()
	{
		HUD.gameObject.SetActive (false);

		gameInterface.SetActive(false);

		failScreen.SetActive (false);
		successScreen.gameObject.SetActive(false);	
	}

	private void landingGearToggle()
	{
		Main.instance.activeMission.aircraft.landingGearToggle ();
	}

	private void toggleAutoPilot()
	{
		Main.instance.activeMission.aircraft.toggleAutopilot();
	}

	private void fireMissile()
	{
		Main.instance.activeMission.aircraft.fireMissile();
	}

	private void changeCamera()
	{
		// Cycles Back → Cockpit → Landing → Back.
		cameraMode = (cameraMode + 1) % 3;

		updateCameraText();
	}

	private void backToMenu()
	{	
		if(Main.instance.activeMission.freeFlight)
		{
			Main.instance.initGameMode();	
		}
		else
		{
			Main.instance.initLevelSelect();
		}
	}

	/// <summary>
	/// Lowers the gear at once and puts the aircraft on the target airport's spawn point.
	/// </summary>
	private void skipLanding()
	{
		Main.instance.activeMission.aircraft.forceWheelDown();
		Main.instance.activeMission.aircraft.transform.rotation = Main.instance.activeMission.targetAirport.spawnPos.rotation;
		Main.instance.activeMission.aircraft.transform.position = Main.instance.activeMission.targetAirport.spawnPos.position;
	}

	private void updateCameraText()
	{
		switch(cameraMode)
		{
		case GameScreen.BACK_CAMERA:
			HUD.cameraTxt.text = "Back";
			break;

		case GameScreen.COCKPIT_CAMERA:
			HUD.cameraTxt.text = "Cockpit";
			break;

		case GameScreen.LANDING_CAMERA:
			HUD.cameraTxt.text = "Landing";
			break;
		}
	}

	public MissionObject generateRandomMission(int aircraftType)
	{
		MissionObject mis = Instantiate(missionMain) as MissionObject;

		mis.mainAircraft = jetFighter;

		mis.spawnAirport = mis.targetAirport = Main.instance.homeBase;	
		
		// Gives 1 to 14 enemies, each worth 50 reward before its type bonus.
		int enemyCount = Random.Range(1, 15);
		mis.flightReward = enemyCount * 50;
		for(;enemyCount > 0; enemyCount--)
		{
			// The type starts at 1 to 3. A 40% roll makes it a turret, and then a 15% roll can
			// replace it with 1 to 6 for an extra 60.
			int enemyType = Random.Range (1, 4);
			if(Random.value < 0.4)
			{
				enemyType = Enemy.TURRET;
			}

			if(Random.value <0.15f)
			{
				enemyType = Random.Range (1, 7);
				mis.flightReward += 60;
			}

			if(enemyType != Enemy.TURRET)
			{
				// Non-turrets get type² × 10 here and again below, 20 × type² in all; for example,
				// type 2 adds 80. A turret gets 490 once.
				mis.flightReward += Mathf.FloorToInt(Mathf.Pow(enemyType,2) * 10);
			}

			mis.flightReward += Mathf.FloorToInt(Mathf.Pow(enemyType,2) * 10);
			mis.enemyAIList.Add(enemyType);
		}

		mis.isDay = true;
		// The required score is 2.5 times the reward, truncated; for example, a reward of 300
		// needs 750.
		mis.flightRequirement = (int)(mis.flightReward * 2.5f);
		mis.timer = 0.0f;
		mis.spawnAirportID = Main.instance.homeBase.airportID;
		mis.targetAirportID = Main.instance.homeBase.airportID;
		mis.weather = 3;
		return mis;
	}

	private void Update () 
	{
	
	}
}
