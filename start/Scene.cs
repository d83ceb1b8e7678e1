// The start's scene code: builds in code, in the plainest form, the objects that the game's scene
// would hold, wired through the scripts' public fields as the scene would wire them. No art: a blank
// object stands where the scene would hold a model or a sprite.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Holds every object made by Root since the last Start, in creation order; Start activates
	/// them in that order and clears the list, so each Build begins with an empty list.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	/// <summary>A top-level object, kept inactive until the scene is complete so that Awake and OnEnable see its fields set.</summary>
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// Only top-level objects go in the list: children made by Obj keep their own active flag
		// set but stay inactive through their root until Start.
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// Coordinates are local to the parent, so a child of an object at (0, 0, 0) sits at exactly x,
	/// y, z; the new object's own active flag is true, so it shows as soon as its parent does.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static tk2dTextMesh Text(string name, Transform parent, string text = "")
	{
		tk2dTextMesh mesh = Obj(name, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static tk2dSprite Sprite(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<tk2dSprite>();
	}

	/// <summary>
	/// The target is the component's GameObject, not the component, and the message is a method
	/// name on a script there; Commands.Tap presses this tk2dButton, or sends the same method name
	/// itself when one is typed.
	/// </summary>
	static GameObject Button(string name, Transform parent, Component target, string message)
	{
		GameObject go = Obj(name, parent);
		tk2dButton button = go.AddComponent<tk2dButton>();
		button.targetObject = target.gameObject;
		button.messageName = message;
		return go;
	}

	/// <summary>
	/// Tag and layer are set on the object itself, not on the collider. Layer 2 is Unity's built-in
	/// Ignore Raycast layer, and layer 8 is the first user layer; a tag must be one the project
	/// defines, or Unity rejects it. The box is centred on the object unless the caller moves its
	/// center.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, string tag, int layer = 0)
	{
		go.tag = tag;
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	static ParticleSystem Particles(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// Length is in seconds, one by default; only the name and length are filled, so the clip
	/// carries no sound data.
	/// </summary>
	static AudioClip Clip(string name, float length = 1)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>
	/// Every listed root stays inactive; in Unity each root's scripts wake as it is activated, so
	/// the order of Root calls is the order of their Awake and OnEnable. A held-back Prefabs root
	/// keeps its children dormant while their own flags stay true, so a clone made with no parent
	/// comes out active.
	/// </summary>
	static void Start(params GameObject[] keepInactive)
	{
		foreach (GameObject root in roots)
			if (Array.IndexOf(keepInactive, root) < 0) root.SetActive(true);
		roots.Clear();
	}

	/// <summary>The house-ads demo scene of demo.cs.</summary>
	public static demo BuildDemo()
	{
		PlayerLoop.Clear();
		// Holds the AdvertIcon template, which both ad scripts below share and which Start keeps
		// inactive.
		Transform prefabs = Root("Prefabs").transform;
		AdvertDisplay icon = Obj("AdvertIcon", prefabs).AddComponent<AdvertDisplay>();
		GameObject demoObject = Root("demo");
		demo script = demoObject.AddComponent<demo>();
		script.moreGames = MoreGames(icon);
		script.dynamicAds = Adverts(icon, Obj("Adverts", demoObject.transform).transform);
		// Unlike BuildGame, the demo activates the MoreGames page at once; only the prefab holder
		// stays dormant.
		Start(prefabs.gameObject);
		return script;
	}

	static MoreGamesPage MoreGames(AdvertDisplay icon)
	{
		GameObject page = Root("MoreGames");
		MoreGamesPage moreGames = page.AddComponent<MoreGamesPage>();
		moreGames.advertIcon = icon;
		moreGames.anchor = Obj("Anchor", page.transform, -6.4f, 3.6f).transform;
		moreGames.holder = Obj("Icons", page.transform);
		moreGames.holder.AddComponent<tk2dCameraAnchor>();
		moreGames.bg = Sprite("Background", page.transform);
		return moreGames;
	}

	static DynamicAds Adverts(AdvertDisplay icon, Transform parent)
	{
		DynamicAds ads = Obj("Advert", parent, 4, -2).AddComponent<DynamicAds>();
		ads.advertIcon = icon;
		ads.animated = true;
		ads.defaultAd = Button("DefaultAdvert", ads.transform, ads, "openDefaultLink");
		return ads;
	}

	/// <summary>The game scene: menus, the game screen, the world, the prefabs, and Main.</summary>
	public static Main BuildGame()
	{
		PlayerLoop.Clear();
		GameObject prefabHolder = Root("Prefabs");
		Transform prefabs = prefabHolder.transform;

		// Cameras and UI
		Camera gameCam = Root("GameCamera").AddComponent<Camera>();
		// Where the game camera rests until a mission's LateUpdate starts placing it each frame on
		// an aircraft anchor.
		gameCam.transform.position = new Vector3(0, 200, -300);
		GameObject ui = Root("UICamera");
		ui.transform.position = new Vector3(0, 0, -10);
		Camera uiCamera = ui.AddComponent<Camera>();
		uiCamera.orthographic = true;
		// Half the view height is 3.6 units, so a 16:9 screen spans x from -6.4 to 6.4 and y from
		// -3.6 to 3.6; the MoreGames anchor at (-6.4, 3.6) is the top-left corner, and the pads at
		// y -2 sit in the lower part.
		uiCamera.orthographicSize = 3.6f;
		tk2dCamera UICam = ui.AddComponent<tk2dCamera>();
		// Commands.Stick asks this manager for the camera that turns a pad's world point into
		// screen pixels.
		Root("UIManager").AddComponent<tk2dUIManager>().uiCamera = UICam;

		// Sound
		SoundHandler sound = Root("Sound").AddComponent<SoundHandler>();
		sound.lowWind = Obj("LowWind", sound.transform).AddComponent<AudioSource>();
		sound.musicSource = Obj("MusicSource", sound.transform).AddComponent<AudioSource>();
		// Clips that need no length use one second; the lock beep and alarm are short, and the
		// three music tracks run two minutes.
		sound.engineExplode = Clip("engineExplode");
		sound.aircraftExplode = Clip("aircraftExplode", 2);
		sound.missileLaunch = Clip("missileLaunch");
		sound.impacts = new[] { Clip("impact1"), Clip("impact2"), Clip("impact3") };
		sound.announcement = Clip("announcement");
		sound.lockBeep = Clip("lockBeep", 0.2f);
		sound.catNormal = Clip("catNormal");
		sound.catScared = Clip("catScared");
		sound.waterImpact = Clip("waterImpact");
		sound.alarm = Clip("alarm", 0.3f);
		sound.landingGear = Clip("landingGear");
		sound.touchDown = Clip("touchDown");
		sound.gameNormalMusic = Clip("gameNormalMusic", 120);
		sound.gameDangerMusic = Clip("gameDangerMusic", 120);
		sound.menuMusic = Clip("menuMusic", 120);

		// Prefabs, only ever cloned
		AdvertDisplay advertIcon = Obj("AdvertIcon", prefabs).AddComponent<AdvertDisplay>();
		// This single lock marker template is handed to the HUD below.
		lockInterface lockTarget = Obj("LockMarker", prefabs).AddComponent<lockInterface>();
		lockTarget.lockFar = Obj("LockFar", lockTarget.transform);
		lockTarget.lockClose = Obj("LockClose", lockTarget.transform);
		lockTarget.distanceTxt = Text("Distance", lockTarget.transform);
		lockTarget.levelTxt = Text("Level", lockTarget.transform);
		GameObject explodePrefab = Particles("Explosion", prefabs).gameObject;
		GameObject explodeBigPrefab = Particles("BigExplosion", prefabs).gameObject;
		GameObject damagedPrefab = Particles("Smoke", prefabs).gameObject;
		ParticleSystem boostEffect = Particles("Boost", prefabs);
		Paralax sea = Obj("Sea", prefabs).AddComponent<Paralax>();

		bonusRing ring = Obj("Ring", prefabs).AddComponent<bonusRing>();
		// A unit cube on layer 2, set as a trigger, so the aircraft can pass through it.
		// MissionObject.init clones five of these, spaced 300 units apart, straight ahead of the
		// new aircraft.
		Box(ring.gameObject, new Vector3(1, 1, 1), "Untagged", 2).isTrigger = true;

		missileHandler missile = Obj("Missile", prefabs).AddComponent<missileHandler>();
		Box(missile.gameObject, new Vector3(1, 1, 3), "Untagged");
		Rigidbody missileBody = missile.gameObject.AddComponent<Rigidbody>();
		// Kinematic, so physics never moves the missile; without gravity, it also keeps its
		// height.
		missileBody.isKinematic = true;
		missileBody.useGravity = false;

		enemyJet enemy = Obj("EnemyJet", prefabs).AddComponent<enemyJet>();
		// Enemy jets and turrets share the Enemy tag; the jet also sits on layer 2, the turret on
		// the default layer.
		Box(enemy.gameObject, new Vector3(8, 3, 8), "Enemy", 2);
		enemy.model = Obj("Model", enemy.transform).transform;
		enemy.smoke = Obj("Smoke", enemy.transform);

		TurretObject turret = Obj("Turret", prefabs).AddComponent<TurretObject>();
		Box(turret.gameObject, new Vector3(6, 6, 6), "Enemy");
		// The 6-unit box is centred on the turret, so its top is at y 3, where the gun is placed.
		turret.turret = Obj("Gun", turret.transform, 0, 3, 0).transform;
		turret.smoke = Obj("Smoke", turret.transform);

		FighterJet fighterJet = Aircraft<FighterJet>("FighterJet", prefabs);
		fighterJet.animObject = GearAnimation(fighterJet);
		fighterJet.dustGroundA = Particles("DustA", fighterJet.transform);
		fighterJet.dustGroundB = Particles("DustB", fighterJet.transform);
		fighterJet.missileSlots = new missileAnchorHandler[2];
		for (int i = 0; i < 2; i++)
		{
			// i * 8 - 4 gives x -4 for the first slot and 4 for the second, one under each side of
			// the jet.
			fighterJet.missileSlots[i] = Obj("MissileSlot", fighterJet.transform, i * 8 - 4, -0.5f, 1).AddComponent<missileAnchorHandler>();
			fighterJet.missileSlots[i].display = Obj("Missile", fighterJet.missileSlots[i].transform);
		}
		Helicopter helicopter = Aircraft<Helicopter>("Helicopter", prefabs);
		// Both rotors hang from the model, not the root, so they move with whatever moves the
		// model.
		helicopter.topRotor = Obj("TopRotor", helicopter.model, 0, 1.5f, 0).transform;
		helicopter.sideRotor = Obj("SideRotor", helicopter.model, 0, 0.5f, -4).transform;
		helicopter.maxFowardSpeed = 25;
		Jetplane jetplane = Aircraft<Jetplane>("Jetplane", prefabs);
		jetplane.animObject = GearAnimation(jetplane);
		jetplane.dustGroundA = Particles("DustA", jetplane.transform);
		jetplane.dustGroundB = Particles("DustB", jetplane.transform);
		Drone drone = Aircraft<Drone>("Drone", prefabs);
		// Gives the drone the PRIVATE_PLANE type, the same type the PrivateCampaign tile is built
		// with.
		drone.aircraftType = global::Aircraft.PRIVATE_PLANE;
		Antonov antonov = Aircraft<Antonov>("Antonov", prefabs);
		antonov.animObject = GearAnimation(antonov);
		antonov.dustGroundA = Particles("DustA", antonov.transform);
		antonov.dustGroundB = Particles("DustB", antonov.transform);
		antonov.propeller = new[] { Obj("PropellerL", antonov.model, -4, 0, 3).transform, Obj("PropellerR", antonov.model, 4, 0, 3).transform };

		// World: sea, island ground, the home airport, turret areas, an air path, the island
		GameObject water = Root("Water");
		// The water box spans y -4 to 24 and the ground box spans y 0 to 30, so over the island
		// the ground top is 6 units above the water top.
		Box(water, new Vector3(20000, 28, 20000), "Water").center = new Vector3(0, 10, 0);
		GameObject ground = Root("Ground");
		Box(ground, new Vector3(3000, 30, 3000), "Ground").center = new Vector3(0, 15, 0);
		// Centred at y 80 with a height of 100, the tower spans y 30 to 130, so it stands on the
		// ground top.
		Box(Root("Tower"), new Vector3(20, 100, 20), "Obstacle").center = new Vector3(-300, 80, 300);
		GameObject airport = Root("Airport");
		airport.AddComponent<AirportHandler>();
		GameObject runway = Obj("Runway", airport.transform);
		// The runway box spans y 29 to 31 and z -300 to 300, lying on the ground top, which is at
		// y 30.
		Box(runway, new Vector3(40, 2, 600), "Landing").center = new Vector3(0, 30, 0);
		AirportData homeBase = runway.AddComponent<AirportData>();
		homeBase.locationName = "Home Base";
		// SpawnPos and Anchor both sit 2 units above the runway top; Anchor is 20 units toward -z
		// from SpawnPos. MissionObject.init aims the new aircraft level from the airport's pos
		// toward this anchor.
		homeBase.spawnPos = Obj("SpawnPos", runway.transform, 0, 33, 250).transform;
		homeBase.anchor = Obj("Anchor", runway.transform, 0, 33, 230).transform;

		GameObject turretAreas = Root("TurretAreas");
		// Both areas lie inside the ground box's x and z range of -1500 to 1500, at y 33.
		// MissionObject.addEnemy picks one at random for each turret.
		turretSpawnPoint[] turretSpawnPoints = { Obj("TurretArea", turretAreas.transform, 1100, 33, -900).AddComponent<turretSpawnPoint>(), Obj("TurretArea", turretAreas.transform, -1100, 33, -900).AddComponent<turretSpawnPoint>() };

		AirPath airPath = Root("AirPath").AddComponent<AirPath>();
		// Four corners of a 1000-unit square, alternating between heights 200 and 250.
		airPath.paths = new[] { Obj("Point", airPath.transform, 500, 200, 500).transform, Obj("Point", airPath.transform, -500, 250, 500).transform, Obj("Point", airPath.transform, -500, 200, -500).transform, Obj("Point", airPath.transform, 500, 250, -500).transform };

		GameObject island = Root("Island");
		island.AddComponent<ResetExplosion>();
		Particles("Explosion", island.transform);
		T4MBillBObjSC tree = Obj("Tree", island.transform, 200, 40, 200).AddComponent<T4MBillBObjSC>();
		// The tree's Render and Transf fields are filled by hand with its own Renderer and
		// Transform.
		tree.Render = tree.gameObject.AddComponent<Renderer>();
		tree.Transf = tree.transform;
		Transform islandSpawnPoint = Root("IslandSpawnPoint").transform;

		Weather weather = Root("Weather").AddComponent<Weather>();
		// Rain uses the old ParticleEmitter, while sand uses a ParticleSystem. Commands.Show reads
		// both kinds when it reports whether an object is emitting.
		weather.rain = Obj("Rain", weather.transform).AddComponent<ParticleEmitter>();
		weather.sand = Particles("Sand", weather.transform);
		// Sand starts switched off, so a freshly built scene shows no sand emitting.
		weather.sand.enableEmission = false;

		// Game screen: HUD, game interface with the pads, fail and success screens, weather points
		GameScreen gameScreen = Root("GameScreen").AddComponent<GameScreen>();
		Transform screen = gameScreen.transform;
		// MissionObject.init picks one of these two skyboxes by isDay, and turns the sun light on
		// only by day.
		gameScreen.daySky = new Material { name = "DaySky" };
		gameScreen.nightSky = new Material { name = "NightSky" };
		gameScreen.sun = Obj("Sun", screen).AddComponent<Light>();
		gameScreen.airlinerLandings = new[] { homeBase };
		gameScreen.jetFighter = fighterJet;
		// A bare MissionObject with only its field defaults set; it is a template under Prefabs,
		// like the campaign missions.
		gameScreen.missionMain = Obj("RandomMission", prefabs).AddComponent<MissionObject>();
		gameScreen.HUD = Hud(gameScreen, lockTarget);
		GameObject gameInterface = Obj("GameInterface", screen);
		gameScreen.gameInterface = gameInterface;
		Button("Camera", gameInterface.transform, gameScreen, "changeCamera");
		Button("Back", gameInterface.transform, gameScreen, "backToMenu");
		GamePad gamePad = Obj("GamePad", gameInterface.transform).AddComponent<GamePad>();
		gamePad.leftPad = Pad("LeftPad", gamePad.transform, -4.5f);
		gamePad.rightPad = Pad("RightPad", gamePad.transform, 4.5f);
		// The right pad reads only its vertical axis.
		gamePad.rightPad.enableX = false;
		GameObject failScreen = Obj("FailScreen", screen);
		gameScreen.failScreen = failScreen;
		Text("FailText", failScreen.transform, "Mission failed");
		Button("Restart", failScreen.transform, gameScreen, "restart");
		Button("Menu", failScreen.transform, gameScreen, "backToMenu");
		WeatherPoint rainPoint = Obj("RainPoint", screen, 600, 100, -600).AddComponent<WeatherPoint>();
		rainPoint.range = 300;
		// At (-2000, 100, 2000), this point lies beyond the island's ground box, which spans -1500
		// to 1500.
		WeatherPoint snowPoint = Obj("SnowPoint", screen, -2000, 100, 2000).AddComponent<WeatherPoint>();
		snowPoint.weatherType = global::Weather.SNOW;
		snowPoint.range = 500;

		// Menus
		GameObject adverts = Root("Adverts");
		MainMenu mainMenu = Root("MainMenu").AddComponent<MainMenu>();
		mainMenu.musicText = Text("MusicText", mainMenu.transform);
		mainMenu.sfxText = Text("SfxText", mainMenu.transform);
		mainMenu.ads = Adverts(advertIcon, adverts.transform);
		Button("Music", mainMenu.transform, mainMenu, "toggleMusic");
		Button("SFX", mainMenu.transform, mainMenu, "toggleSfx");

		gameModeScreen gameMode = Root("GameMode").AddComponent<gameModeScreen>();
		gameMode.flightPointText = Text("Experience", gameMode.transform);
		gameMode.holder = Obj("Tiles", gameMode.transform).transform;
		gameMode.prevBut = Button("Prev", gameMode.transform, gameMode, "prevPage");
		gameMode.nextBut = Button("Next", gameMode.transform, gameMode, "nextPage");
		// The arguments are the mode (0 campaign, 1 random, 2 free flight), the aircraft type, and
		// the flight time needed to unlock. The three airliner tiles need 0, 1000 and 300; each
		// other campaign needs 0.
		gameMode.commercialNormal = Tile("Campaign", gameMode.holder, 0, global::Aircraft.AIRLINER, 0);
		gameMode.commercialRandom = Tile("Random", gameMode.holder, 1, global::Aircraft.AIRLINER, 1000);
		gameMode.commercialFree = Tile("FreeFlight", gameMode.holder, 2, global::Aircraft.AIRLINER, 300);
		gameMode.selectors = new[] { gameMode.commercialNormal, gameMode.commercialRandom, gameMode.commercialFree,
			Tile("HeliCampaign", gameMode.holder, 0, global::Aircraft.HELICOPTER, 0),
			Tile("PrivateCampaign", gameMode.holder, 0, global::Aircraft.PRIVATE_PLANE, 0),
			Tile("CargoCampaign", gameMode.holder, 0, global::Aircraft.ANTONOV, 0) };

		LevelSelect levelSelect = Root("LevelSelect").AddComponent<LevelSelect>();
		levelSelect.holder = Obj("Levels", levelSelect.transform).transform;
		levelSelect.flightTimeTxt = Text("Experience", levelSelect.transform);
		levelSelect.gameModeTxt = Text("Mode", levelSelect.transform);
		levelSelect.moreFlightObject = Button("FreeFlight", levelSelect.transform, levelSelect, "freeFlight");
		levelSelect.prevBut = Button("Prev", levelSelect.transform, levelSelect, "prevPage");
		levelSelect.nextBut = Button("Next", levelSelect.transform, levelSelect, "nextPage");
		Button("ChangeMode", levelSelect.transform, levelSelect, "changeMode");
		Button("ChangeAircraft", levelSelect.transform, levelSelect, "changeAircraft");
		// The level button is a template kept under Prefabs, so only its clones ever run.
		levelSelect.levelObj = LevelButton(prefabs);

		Calibrate calibration = Root("Calibration").AddComponent<Calibrate>();
		// (0, -0.7, -0.7) has a length of about 0.99, close to one g, with the device leaning back
		// about 45 degrees; Commands' tilt command writes Input.acceleration in the same form.
		calibration.targetCalibration = new Vector3(0, -0.7f, -0.7f);
		calibration.displayObject = Obj("CalibrateDisplay", calibration.transform);
		calibration.calibrateText = Text("CalibrateText", calibration.displayObject.transform);
		Text("Hint", calibration.displayObject.transform, "Hold the device in a comfortable position");

		loadingHandler gameLoader = Root("Loader").AddComponent<loadingHandler>();
		Text("LoadingText", gameLoader.transform, "Loading...");
		// This page is built like the demo's, but Start below keeps it inactive until something
		// activates it.
		MoreGamesPage moreGames = MoreGames(advertIcon);

		// Campaigns, 15 missions each
		MissionObject[] jetMissions = Campaign("JetMission", prefabs, i => i % 5 == 2 ? (Aircraft)jetplane : fighterJet);
		// The tutorial hints hang from the first jet mission, whose description is replaced just
		// below.
		tutorialScript tutorial = jetMissions[0].gameObject.AddComponent<tutorialScript>();
		tutorial.takeOff = Text("TakeOffHint", tutorial.transform, "Take off").gameObject;
		tutorial.hideLanding = Text("GearHint", tutorial.transform, "Close the landing gear").gameObject;
		tutorial.climbUp = Text("ClimbHint", tutorial.transform, "Climb up").gameObject;
		tutorial.fireMissile = Text("FireHint", tutorial.transform, "Fire a missile").gameObject;
		tutorial.landing = Text("LandingHint", tutorial.transform, "Land at the base").gameObject;
		jetMissions[0].missionDesc = "Training flight";
		MissionObject[] heliMissions = Campaign("HeliMission", prefabs, i => helicopter);
		foreach (MissionObject mission in heliMissions)
			Box(Obj("Checkpoint", mission.transform, 0, 130, 600).AddComponent<LevelEndHide>().gameObject, new Vector3(80, 80, 10), "Untagged", 2).isTrigger = true;
		MissionObject[] privateMissions = Campaign("PrivateMission", prefabs, i => drone);
		MissionObject[] cargoMissions = Campaign("CargoMission", prefabs, i => antonov);
		foreach (MissionObject mission in cargoMissions)
		{
			// Cargo missions keep forward speed between 12 and 25 through a speedLimiter under the
			// mission object.
			speedLimiter limiter = Obj("SpeedLimit", mission.transform).AddComponent<speedLimiter>();
			limiter.speedFowardMax = 25;
			limiter.speedFowardMin = 12;
		}

		// Main, last: its Start runs after every other script's
		GameObject mainObject = Root("Main");
		Main main = mainObject.AddComponent<Main>();
		main.gamePad = gamePad;
		main.calibration = calibration;
		main.moreGames = moreGames;
		main.gameMode = gameMode;
		main.levelSelect = levelSelect;
		main.gameScreen = gameScreen;
		main.gameLoader = gameLoader;
		main.mainMenu = mainMenu;
		main.enemy = enemy;
		main.turret = turret;
		main.missile = missile;
		main.adverts = adverts;
		main.soundHandler = sound;
		main.gameCam = gameCam;
		main.UICam = UICam;
		main.sea = sea;
		main.weather = weather;
		main.damagedPrefab = damagedPrefab;
		main.explodePrefab = explodePrefab;
		main.explodeBigPrefab = explodeBigPrefab;
		main.ring = ring;
		main.boostEffect = boostEffect;
		main.homeBase = homeBase;
		main.jetplaneMissions = jetMissions;
		main.heliMissions = heliMissions;
		main.privatePlaneMissions = privateMissions;
		main.antonovMissions = cargoMissions;
		main.enemyDownChat = new[] { "Enemy down!", "Splash one!", "Great shot, pilot!" };
		main.turretSpawnPoints = turretSpawnPoints;
		main.airPaths = new[] { airPath };
		main.islandSpawnPoint = islandSpawnPoint;
		main.island = island;
		// These buttons are made after Main exists because their target is Main.
		Button("Play", mainMenu.transform, main, "initGameMode");
		Button("MoreGamesButton", mainMenu.transform, main, "initMoreGames");
		Button("Back", gameMode.transform, main, "initMainMenu");
		Button("Back", levelSelect.transform, main, "initGameMode");
		SuccessScreen success = Success(screen, gameScreen, main);
		gameScreen.successScreen = success;
		// Prefabs and the MoreGames page stay inactive; every other root wakes here, with Main
		// last.
		Start(prefabHolder, moreGames.gameObject);
		return main;
	}

	static T Aircraft<T>(string name, Transform parent) where T : Aircraft
	{
		GameObject go = Obj(name, parent);
		// The body box spans y -1 to 1 on layer 8 with the Player tag; freezing rotation leaves
		// turning to script, since physics cannot spin the body.
		Box(go, new Vector3(6, 2, 8), "Player", 8);
		go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		// The wheel box spans y -2 to -1, just under the body, and WheelPos at y -2.1 lies just
		// below it.
		Box(Obj("Wheel", go.transform, 0, -1.5f, 0), new Vector3(2, 1, 2), "Wheel", 8);
		T aircraft = go.AddComponent<T>();
		aircraft.model = Obj("Model", go.transform).transform;
		aircraft.shadow = Obj("Shadow", go.transform);
		aircraft.engineFail = Obj("EngineFail", go.transform);
		// MissionObject.LateUpdate uses these anchors. The cockpit view copies CockpitAnchor's
		// position and rotation. The back view sits 18 behind and 5 up at CameraAnchor, looking at
		// LookAnchor 12 ahead. The landing view sits at (10, -1, 30) and looks at the aircraft.
		aircraft.cockpitAnchor = Obj("CockpitAnchor", go.transform, 0, 1, 2).transform;
		aircraft.landingAnchor = Obj("LandingAnchor", go.transform, 10, -1, 30).transform;
		aircraft.lookAnchor = Obj("LookAnchor", go.transform, 0, 2, 12).transform;
		aircraft.cameraAnchor = Obj("CameraAnchor", go.transform, 0, 5, -18).transform;
		aircraft.wheelPos = Obj("WheelPos", go.transform, 0, -2.1f, 0).transform;
		aircraft.engineSound = go.AddComponent<AudioSource>();
		aircraft.airportDetectionRange = 100;
		return aircraft;
	}

	static GameObject GearAnimation(Aircraft aircraft)
	{
		GameObject gear = Obj("GearModel", aircraft.model);
		// One 1-second clip named Gear, on a child of the model.
		gear.AddComponent<Animation>().clip = new AnimationClip { name = "Gear", length = 1 };
		return gear;
	}

	static VPad Pad(string name, Transform parent, float x)
	{
		GameObject go = Obj(name, parent, x, -2);
		// The Renderer supplies the bounds that Commands.Stick maps a -1..1 point into.
		go.AddComponent<Renderer>();
		VPad pad = go.AddComponent<VPad>();
		pad.uiItem = go.AddComponent<tk2dUIItem>();
		pad.handle = Obj("Handle", go.transform, 0, 0, -1).transform;
		return pad;
	}

	/// <summary>The HUD; the Gear, Fire, Autopilot and Skip buttons are on it, so that what hides it hides them.</summary>
	static Hud Hud(GameScreen gameScreen, lockInterface lockTarget)
	{
		Hud hud = Obj("HUD", gameScreen.transform).AddComponent<Hud>();
		Transform t = hud.transform;
		hud.lockTarget = lockTarget;
		hud.groundLine = Obj("GroundLine", t);
		hud.guideLine = Obj("GuideLine", t);
		hud.warningDisplay = Obj("Warning", t);
		hud.warningTxt = Text("WarningText", hud.warningDisplay.transform);
		hud.crashWarning = Text("CrashWarning", t, "PULL UP!").gameObject;
		hud.landingGearObject = Button("Gear", t, gameScreen, "landingGearToggle");
		hud.landingGearStateTxt = Text("GearState", hud.landingGearObject.transform);
		hud.missileButton = Button("Fire", t, gameScreen, "fireMissile");
		hud.missileText = Text("MissileText", hud.missileButton.transform);
		hud.airportHeightObject = Obj("AirportHeight", t);
		hud.altitudeAirportTxt = Text("AirportAltitude", hud.airportHeightObject.transform);
		hud.autoPilotBut = Obj("AutopilotWarning", t);
		hud.autoPilotBut.SetActive(false);
		hud.autoLand = Obj("AutoLand", t);
		hud.airportGuide = Obj("AirportGuide", t).transform;
		hud.aircraftGuide = Obj("AircraftGuide", t).transform;
		hud.marker = Sprite("Marker", t);
		hud.speedTxt = Text("Speed", t);
		hud.altitudeTxt = Text("Altitude", t);
		hud.catChatTxt = Text("Chat", t);
		hud.autoPilotTxt = Text("AutopilotText", t);
		hud.returnBase = Text("ReturnBase", t);
		hud.cameraTxt = Text("CameraMode", t);
		Button("Autopilot", t, gameScreen, "toggleAutoPilot");
		Button("Skip", t, gameScreen, "skipLanding");
		return hud;
	}

	static gameModeSelector Tile(string name, Transform holder, int mode, int aircraftType, int required)
	{
		gameModeSelector tile = Obj(name, holder).AddComponent<gameModeSelector>();
		tile.mode = mode;
		tile.aircraftType = aircraftType;
		tile.flightTimeRequired = required;
		tile.icon = Sprite("Icon", tile.transform);
		tile.gameModeTxt = Text("ModeText", tile.transform);
		tile.titleTxt = Text("Title", tile.transform);
		tile.requireTxt = Text("Required", tile.transform);
		tile.locked = Obj("Locked", tile.transform);
		tile.unlocked = Obj("Unlocked", tile.transform);
		// The tile's button targets the tile itself, so pressing it sends selected to the tile's
		// own scripts.
		tile.gameObject.AddComponent<tk2dButton>().targetObject = tile.gameObject;
		tile.GetComponent<tk2dButton>().messageName = "selected";
		return tile;
	}

	static LevelSelectObject LevelButton(Transform prefabs)
	{
		LevelSelectObject level = Obj("Level", prefabs).AddComponent<LevelSelectObject>();
		Transform t = level.transform;
		level.locked = Obj("Locked", t);
		level.unlocked = Obj("Unlocked", t);
		level.completed = Text("Completed", t, "Completed").gameObject;
		level.bg = Sprite("Background", t);
		level.requirementText = Text("Requirement", level.locked.transform);
		level.destinationText = Text("Destination", level.unlocked.transform);
		level.rewardText = Text("Reward", level.unlocked.transform);
		level.numText = Text("Number", t);
		// As with the tiles, the button targets its own object, here with startMission.
		level.gameObject.AddComponent<tk2dButton>().targetObject = level.gameObject;
		level.GetComponent<tk2dButton>().messageName = "startMission";
		return level;
	}

	/// <summary>Fifteen missions from the home base, rewards rising; those of the FighterJet fight enemies.</summary>
	static MissionObject[] Campaign(string name, Transform prefabs, Func<int, Aircraft> aircraft)
	{
		MissionObject[] missions = new MissionObject[15];
		for (int i = 0; i < missions.Length; i++)
		{
			MissionObject mission = Obj(name + (i + 1), prefabs).AddComponent<MissionObject>();
			mission.mainAircraft = aircraft(i);
			mission.flightReward = 100 + 50 * i;
			mission.missionDesc = "Fly back and land at the home base";
			mission.isDay = i % 4 != 3;
			mission.weather = i % 4;
			mission.emergencyTimer = i % 5 == 4 ? 30 : 0;
			// Mission 1 (i = 0) has no enemies. FighterJet missions get 1 + i / 4 jets: one for i
			// 1 to 3, two for 4 to 7, three for 8 to 11, four for 12 to 14. Their AI values run
			// from (i + e) % 7; for example, i = 5 gives 5 and 6. A turret is added where i % 3 ==
			// 0.
			if (mission.mainAircraft is FighterJet && i > 0)
			{
				for (int e = 0; e < 1 + i / 4; e++) mission.enemyAIList.Add((i + e) % 7);
				if (i % 3 == 0) mission.enemyAIList.Add(Enemy.TURRET);
			}
			missions[i] = mission;
		}
		return missions;
	}

	static SuccessScreen Success(Transform screen, GameScreen gameScreen, Main main)
	{
		SuccessScreen success = Obj("SuccessScreen", screen).AddComponent<SuccessScreen>();
		Transform t = success.transform;
		success.totalTimeText = Text("Total", t);
		success.gainedTimeText = Text("Gained", t);
		success.requestText = Text("Request", t);
		// TryAgain goes to the game screen's restart, while NextLevel goes to Main.
		success.tryAgainButton = Button("TryAgain", t, gameScreen, "restart");
		success.nextLevelButton = Button("NextLevel", t, main, "nextLevel");
		Button("WatchAdvert", t, success, "addBonus");
		Button("SuccessMenu", t, gameScreen, "backToMenu");
		success.prompt = Obj("NoAdvertPrompt", t);
		Text("PromptText", success.prompt.transform, "No advert available, try later");
		Button("DismissPrompt", success.prompt.transform, success, "dismissPrompt");

		// Its panels chain by button: UnlockOk leads to initEnjoy, EnjoyYes to initRate, and
		// RateNow to doRate; every No, Later and Close button sends close.
		rateScreen rate = Obj("RateScreen", t).AddComponent<rateScreen>();
		success.RateScreen = rate;
		rate.unlockScreen = Obj("UnlockPanel", rate.transform);
		rate.unlockText = Text("UnlockText", rate.unlockScreen.transform);
		rate.unlockIcon = Sprite("UnlockIcon", rate.unlockScreen.transform);
		Button("UnlockOk", rate.unlockScreen.transform, rate, "initEnjoy");
		rate.enjoyScreen = Obj("EnjoyPanel", rate.transform);
		Text("EnjoyText", rate.enjoyScreen.transform, "Enjoying the game?");
		Button("EnjoyYes", rate.enjoyScreen.transform, rate, "initRate");
		Button("EnjoyNo", rate.enjoyScreen.transform, rate, "close");
		rate.doRateScreen = Obj("RatePanel", rate.transform);
		Text("RateText", rate.doRateScreen.transform, "Please rate us!");
		Button("RateNow", rate.doRateScreen.transform, rate, "doRate");
		Button("RateLater", rate.doRateScreen.transform, rate, "close");
		rate.thanksScreen = Obj("ThanksPanel", rate.transform);
		Text("ThanksText", rate.thanksScreen.transform, "Thank you!");
		Button("ThanksClose", rate.thanksScreen.transform, rate, "close");
		return success;
	}
}
