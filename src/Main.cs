/*
 * Acts as the scene's central controller: Awake publishes this object as Main.instance so other
 * components can reach it, and Start loads saved counters from PlayerPrefs, starts the ad services
 * and opens the main menu. Every screen change goes through hideAll, which switches off all
 * screens and the adverts object before the requested screen is switched back on. Missions reach
 * play by two routes: initMission and freeFlightMission go through the calibration screen first,
 * while initRandomMission goes straight to startGame. startGame enables the game screen, builds
 * the sea tiles on its first call and then runs activeMission.init. Update polls for an
 * interstitial advert until one has been shown.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	public static Main instance;
	public GamePad gamePad;
	public Calibrate calibration;
	public MoreGamesPage moreGames;
	public gameModeScreen gameMode;
	public LevelSelect levelSelect;
	public GameScreen gameScreen;
	public loadingHandler gameLoader;
	public MainMenu mainMenu;
	public enemyJet enemy;
	public TurretObject turret;
	public missileHandler missile;
	public GameObject adverts;
	public SoundHandler soundHandler;
	public Camera gameCam;
	public tk2dCamera UICam;
	public Paralax sea;
	public Weather weather;
	public MissionObject activeMission;
	public GameObject damagedPrefab;
	public GameObject explodePrefab;
	public GameObject explodeBigPrefab;
	public int flightTime;
	private bool initFirst = true;
	public bonusRing ring;
	public ParticleSystem boostEffect;
	public AirportData homeBase;
	public MissionObject[] privatePlaneMissions;
	public MissionObject[] heliMissions;
	public MissionObject[] jetplaneMissions;
	public MissionObject[] antonovMissions;
	public int heliAdsCounter;
	public int completedAdsCounter;
	public int propellerAdsCounter;
	public int commercialAdsCounter;
	public int cargoAdsCounter;
	public string[] enemyDownChat;
	public turretSpawnPoint[] turretSpawnPoints;
	public AirPath[] airPaths;
	public int heliCompleted;
	public int privateCompleted;
	public int airlinerCompleted;
	public int cargoCompleted;
	public Transform islandSpawnPoint;
	public GameObject island;
	public bool showAds = true;
	// Use this for initialization
	void Start () {
		// Each key falls back to 0 when nothing has been saved yet.
		heliCompleted = PlayerPrefs.GetInt("heliCompleted",0);
		privateCompleted = PlayerPrefs.GetInt("privateCompleted",0);
		airlinerCompleted = PlayerPrefs.GetInt("airlinerCompleted",0);
		cargoCompleted = PlayerPrefs.GetInt("cargoCompleted",0);
		
		flightTime = PlayerPrefs.GetInt("flightTime",0);
		
		heliAdsCounter = PlayerPrefs.GetInt("heliAdsCounter",0);
		propellerAdsCounter = PlayerPrefs.GetInt("propellerAdsCounter",0);;
		commercialAdsCounter = PlayerPrefs.GetInt("commercialAdsCounter",0);;
		cargoAdsCounter = PlayerPrefs.GetInt("cargoAdsCounter",0);;
		
		
		
		
	
		InHouseAds.instance.GetXMLFromServer();
		AVAdMobManager.Instance.CreateAdMobInterstitials();
		AVAdMobManager.Instance.ShowBanner();
		gameLoader.gameObject.SetActive(false);
		initMainMenu();
	}
	/// <summary>
	/// Every ID maps to homeBase; the argument is not read.
	/// </summary>
	public AirportData getAirportByID(int airportID) {
		return homeBase;
	}
	/// <summary>
	/// Unity runs Awake before Start, so instance is already set when Start methods such as
	/// MainMenu's read Main.instance.
	/// </summary>
	void Awake() {
		instance = this;
	}
	private void initMoreGames() {
		moreGames.init();
	}
	public void registerRandom() {
		
	}
	public void initMainMenu() {
		// Ends the running mission before returning to a menu.
		if(activeMission != null) {
			activeMission.end();
		}
		
		hideAll();
		soundHandler.playMusic(soundHandler.menuMusic);
		mainMenu.init();
		adverts.SetActive(true);
	}
	public void initLevelSelect() {
		if(activeMission != null) {
			activeMission.end();
		}
		
		hideAll();
		soundHandler.playMusic(soundHandler.menuMusic);
		levelSelect.init();
	}
	public void initGameMode() {
		
		
		if(activeMission != null) {
			activeMission.end();
		}
		
		hideAll();
		soundHandler.playMusic(soundHandler.menuMusic);
		gameMode.init();
	}
	private void nextLevel() {
		levelSelect.nextLevel();
	}
	// show calibrate first
	public void initMission(MissionObject missionTarget) {
		hideAll();
		calibration.initMission(missionTarget);
	}
	/// <summary>
	/// hideAll is not called here because startGame calls it.
	/// </summary>
	public void initRandomMission(int aircraftID) {
		if(activeMission != null) {
			activeMission.end();
		}
		
		activeMission = gameScreen.generateRandomMission(aircraftID);
		startGame();
	}
	public void freeFlightMission(int aircraftMode) {
		hideAll();
		if(activeMission != null) {
			activeMission.end();
		}
		activeMission = gameScreen.generateRandomMission(aircraftMode);		
		// 2147483647 is int.MaxValue, the largest int, and it is written to both timers.
		activeMission.timer = activeMission.emergencyTimer = 2147483647;
		activeMission.flightReward = 0;
		activeMission.weather = 0;
		activeMission.missionDesc = "Free Flight";
		activeMission.targetAirport = null;
		activeMission.freeFlight = true;
		calibration.initFreeMission(activeMission);
		
	}
	public void startGame() {		
		hideAll();
		soundHandler.playMusic(soundHandler.gameNormalMusic);
		island.SetActive(true);
		gameScreen.gameObject.SetActive(true);
		// initFirst makes the sea grid a one-time setup; without it, each startGame would add nine
		// more tiles.
		if(initFirst) {
			// create sea clones
			Vector3 cameraPos = gameCam.transform.position;
			for(int i = 0; i < 3; i++) {
				for(int j = 0; j < 3; j++) {
					Paralax clone = (Paralax)Object.Instantiate(sea);
					// The tiles form a 3 by 3 grid starting at the camera, spaced Paralax.size
					// apart at height 24; for example, i=2 and j=1 puts a tile at (camera.x +
					// 2*size, 24, camera.z + size).
					clone.transform.position = new Vector3(cameraPos.x + i*Paralax.size, 24, cameraPos.z + j*Paralax.size);
					// Parenting to gameScreen makes the tiles appear and disappear with it.
					clone.transform.parent = gameScreen.transform;							
				}
			}
			initFirst = false;
		}
		
		activeMission.init();
	}
	private void hideAll() {
		// Resets the field of view to 60 on every screen change.
		gameCam.fieldOfView = 60;
		mainMenu.gameObject.SetActive(false);
		gameMode.gameObject.SetActive(false);
		levelSelect.gameObject.SetActive(false);
		
		gameScreen.gameObject.SetActive(false);
		
		calibration.displayObject.SetActive(false);
		adverts.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		// showAds becomes false once an interstitial has been shown, so it is shown at most once
		// per run; until then readiness is checked every frame.
		if(showAds)
		{
		if(AVAdMobManager.Instance.IsAdMobInterstitialReady())
		{
			AVAdMobManager.Instance.ShowAbMobIntersitial();
			showAds = false;
		}
		}
	}
}
