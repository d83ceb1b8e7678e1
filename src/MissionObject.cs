using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One flight: the aircraft, its airports, enemies, rings and weather, and the camera that follows it.
/// </summary>
public class MissionObject : MonoBehaviour
{
	public Aircraft mainAircraft;
	public Aircraft aircraft;

	public AirportData spawnAirport;
	public AirportData targetAirport;
	public int spawnAirportID;
	public int targetAirportID;

	public int flightReward;
	public int flightRequirement;
	public int flightBonus;

	public List<int> enemyAIList = new List<int>();
	public int enemyCount;

	public bool isDay = true;
	public int weather;
	public float timer;
	public float emergencyTimer;
	public string missionDesc = "";
	public bool freeFlight;

	public bool killCamMode;
	public Vector3 killPos;
	public Transform killCam;

	public float forceShake;
	public float forceWheelTimer;

	private const int RING_COUNT = 5;
	private const float RING_SPACING = 300;

	private List<Enemy> enemies = new List<Enemy>();
	private List<bonusRing> rings = new List<bonusRing>();
	private bool started;
	private float startEmergencyTimer;

	/// <summary>
	/// Puts the aircraft in the air at the spawn airport's approach point, heading for the runway, and
	/// sets up the screen, weather, sky, enemies and rings; then hides the loader.
	/// </summary>
	public void init()
	{
		if(!started)
		{
			startEmergencyTimer = emergencyTimer;
			started = true;
		}

		Vector3 heading = spawnAirport.anchor.position - spawnAirport.pos;
		heading.y = 0;
		aircraft = Instantiate(mainAircraft, spawnAirport.pos, Quaternion.LookRotation(heading));

		Main.instance.gameScreen.setupGameScreen();
		Main.instance.gameScreen.HUD.init();
		aircraft.init();

		Main.instance.weather.initWeather(weather);
		foreach(WeatherPoint point in Main.instance.gameScreen.weatherPoints)
		{
			point.init();
		}

		RenderSettings.skybox = isDay ? Main.instance.gameScreen.daySky : Main.instance.gameScreen.nightSky;
		Main.instance.gameScreen.sun.enabled = isDay;

		enemyCount = 0;
		foreach(int ai in enemyAIList)
		{
			addEnemy(ai);
		}

		for(int i = 1; i <= RING_COUNT; i++)
		{
			bonusRing ring = Instantiate(Main.instance.ring, aircraft.transform.position + aircraft.transform.forward * RING_SPACING * i, aircraft.transform.rotation);
			ring.setup(aircraft.ringSize, 1);
			ring.init();
			rings.Add(ring);
		}

		Main.instance.gameLoader.hide();
	}

	/// <summary>
	/// A turret stands on the ground at a random point of a spawn area; any other type is an enemy jet
	/// in the air, away from the player.
	/// </summary>
	public Enemy addEnemy(int ai)
	{
		Enemy enemy;
		if(ai == Enemy.TURRET)
		{
			turretSpawnPoint point = Main.instance.turretSpawnPoints[Random.Range(0, Main.instance.turretSpawnPoints.Length)];
			enemy = Instantiate(Main.instance.turret);
			enemy.transform.position = point.transform.position + new Vector3(Random.Range(-point.width, point.width), 0, Random.Range(-point.height, point.height));
		}
		else
		{
			enemyJet jet = Instantiate(Main.instance.enemy);
			jet.setAI(ai);
			Vector3 away = Quaternion.Euler(0, Random.Range(0f, 360f), 0) * Vector3.forward * 1000;
			jet.transform.position = aircraft.transform.position + away + Vector3.up * 200;
			enemy = jet;
		}
		enemyCount++;
		enemies.Add(enemy);
		return enemy;
	}

	public void enemyDestroyed()
	{
		enemyCount--;
	}

	/// <summary>
	/// The locked enemy that is still alive, or null.
	/// </summary>
	public Transform getTarget()
	{
		foreach(Enemy enemy in enemies)
		{
			if(enemy != null && enemy.health > 0 && enemy.isLocked)
			{
				return enemy.transform;
			}
		}
		return null;
	}

	private void clear()
	{
		if(aircraft != null)
		{
			Destroy(aircraft.gameObject);
		}
		foreach(Enemy enemy in enemies)
		{
			if(enemy != null)
			{
				enemy.destroy();
			}
		}
		enemies.Clear();
		foreach(bonusRing ring in rings)
		{
			if(ring != null)
			{
				Destroy(ring.gameObject);
			}
		}
		rings.Clear();
		killCamMode = false;
		forceShake = 0;
	}

	public void end()
	{
		clear();
		Destroy(gameObject);
	}

	/// <summary>
	/// Flies the same mission again from its start values.
	/// </summary>
	public void restart()
	{
		clear();
		emergencyTimer = startEmergencyTimer;
		flightBonus = 0;
		init();
	}

	private void LateUpdate()
	{
		if(aircraft == null)
		{
			return;
		}

		Transform cam = Main.instance.gameCam.transform;
		if(killCamMode && killCam == null)
		{
			killCamMode = false;
		}

		if(killCamMode)
		{
			cam.position = killCam.position + killPos;
			cam.LookAt(killCam.position);
		}
		else
		{
			switch(Main.instance.gameScreen.cameraMode)
			{
			case GameScreen.BACK_CAMERA:
				cam.position = aircraft.cameraAnchor.position;
				cam.LookAt(aircraft.lookAnchor.position);
				break;
			case GameScreen.COCKPIT_CAMERA:
				cam.position = aircraft.cockpitAnchor.position;
				cam.rotation = aircraft.cockpitAnchor.rotation;
				break;
			case GameScreen.LANDING_CAMERA:
				cam.position = aircraft.landingAnchor.position;
				cam.LookAt(aircraft.transform.position);
				break;
			}
		}

		// The shake dies away over about a second.
		if(forceShake > 0)
		{
			cam.position = cam.position + Random.insideUnitSphere * forceShake;
			forceShake = Mathf.MoveTowards(forceShake, 0, Time.deltaTime);
		}

		Main.instance.gameScreen.HUD.speedTxt.text = Mathf.RoundToInt(aircraft.rigidbody.velocity.magnitude).ToString();
		Main.instance.gameScreen.HUD.altitudeTxt.text = Mathf.RoundToInt(aircraft.transform.position.y).ToString();

		if(emergencyTimer > 0 && aircraft.state == Aircraft.NORMAL)
		{
			emergencyTimer -= Time.deltaTime;
			if(emergencyTimer <= 0)
			{
				aircraft.engineFailed();
			}
		}
	}
}
