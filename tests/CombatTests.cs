/*
 * Drives combat through the shared game harness. Each test starts a fresh scene and flies into a
 * mission through the menus. It then places enemies, missiles or the aircraft by hand and advances
 * frames until an expected state appears. FramesUntil caps every wait, so a behaviour that never
 * happens fails its assertion instead of hanging. The tests cover the player's homing missile and
 * kill camera, an incoming enemy missile, an enemy jet seeking the player's height, and turrets,
 * chasers, dummies and a tougher jet.
 */
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	[Fact]
	public void LockedEnemyIsHitByAHomingMissileThenTheKillCameraFollowsItUntilItIsGone()
	{
		// The saved flightTime is written before the scene is built, so it is in place when Fly
		// opens campaign level 2. That level is expected to hold exactly one enemy and no target
		// yet.
		StartGame("flightTime=100\n");
		Aircraft aircraft = Fly("Campaign", 2);
		MissionObject mission = Main.instance.activeMission;
		Assert.Equal(1, mission.enemyCount);
		Assert.Null(mission.getTarget());
		enemyJet enemy = Object.FindObjectsOfType<enemyJet>()[0];
		// Switching the enemy to DUMB before moving it 150 units ahead means the lock alone
		// decides the next check, not the enemy's own flying. A DUMB jet keeps its position, as
		// the dummy check further down shows.
		enemy.setAI(Enemy.DUMB);
		enemy.transform.position = aircraft.transform.position + aircraft.transform.forward * 150;
		Assert.True(FramesUntil(() => enemy.isLocked, 5));
		Assert.Same(enemy.transform, mission.getTarget());

		// The first tap leaves the missile READY and the second launches it, so the launcher shows
		// EMPTY until the 200 frames further on show READY again.
		Run("tap Fire");
		Assert.Equal("READY", Text("MissileText"));
		Run("tap Fire");
		Assert.Equal("EMPTY", Text("MissileText"));
		Assert.True(FramesUntil(() => enemy.health <= 0, 100));
		// The chat shown on a kill must be one of the lines in enemyDownChat, so the check holds
		// whichever line is picked.
		Assert.Contains(Text("Chat"), Main.instance.enemyDownChat);
		Assert.Equal(0, mission.enemyCount);
		Assert.True(mission.killCamMode);
		// One frame is run so the camera reaches its kill position, the enemy's position plus
		// killPos, checked to within 2 units.
		Run("frames 1");
		Transform cam = Main.instance.gameCam.transform;
		Assert.InRange((cam.position - (enemy.transform.position + mission.killPos)).magnitude, 0, 2);

		// After 200 frames the destroyed enemy compares equal to null under Unity's object
		// equality, kill cam mode is off, and the camera is back on the back anchor to within
		// 0.05.
		Run("frames 200");
		Assert.Equal("READY", Text("MissileText"));
		Assert.True(enemy == null);
		Assert.False(mission.killCamMode);
		Assert.Equal(0, (cam.position - aircraft.cameraAnchor.position).magnitude, 1);
	}

	[Fact]
	public void AnEnemyMissileWarnsThenHitsAndTheAircraftFalls()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		// The missile is spawned 100 units behind the aircraft, facing the same way, and aimed at
		// the aircraft's transform. With false as the last argument it is tagged as an enemy
		// missile.
		missileHandler missile = Object.Instantiate(Main.instance.missile, aircraft.transform.position - aircraft.transform.forward * 100, aircraft.transform.rotation);
		missile.init(aircraft.transform, 50, 140, false);
		Assert.Equal("MissileEnemy", missile.tag);
		// 15 frames let the missile close in far enough to raise missileDanger and show the
		// autopilot warning before the hit.
		Run("frames 15");
		Assert.True(aircraft.missileDanger > 0);
		Assert.True(Shown("AutopilotWarning"));
		Assert.True(FramesUntil(() => aircraft.state == Aircraft.FALLING, 100));
		// A destroyed missile compares equal to null, which is how the test sees it gone after the
		// hit.
		Assert.True(missile == null);
	}

	[Fact]
	public void AnEnemyJetComesDownTowardThePlayersHeight()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		// Emptying airPaths before adding the enemy leaves the jet no entry in that list.
		Main.instance.airPaths = new AirPath[0];
		enemyJet jet = (enemyJet)Main.instance.activeMission.addEnemy(Enemy.EVADE);
		// One frame lets the new jet start before it is moved 300 units ahead of the player and
		// 150 units above. It is then sent updateGround at its new spot.
		Run("frames 1");
		jet.transform.position = aircraft.transform.position + aircraft.transform.forward * 300 + Vector3.up * 150;
		jet.gameObject.SendMessage("updateGround");
		// The check passes once the jet is within 30 units of the player's height, inside 400
		// frames.
		Assert.True(FramesUntil(() => jet.transform.position.y < aircraft.transform.position.y + 30, 400));
	}

	[Fact]
	public void TurretsStandInTheirAreaAndFireAtThePlayerAndEliteJetsTakeMoreHits()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		MissionObject mission = Main.instance.activeMission;
		Enemy turret = mission.addEnemy(Enemy.TURRET);
		Assert.IsType<TurretObject>(turret);
		// A turret counts as in an area when its offset from the area centre is within width along
		// x and within height along z, at the same y. For example, a width of 50 accepts x offsets
		// from -50 to 50.
		bool inArea = false;
		foreach (turretSpawnPoint area in Main.instance.turretSpawnPoints)
		{
			Vector3 d = turret.transform.position - area.transform.position;
			inArea |= Mathf.Abs(d.x) <= area.width && Mathf.Abs(d.z) <= area.height && d.y == 0;
		}
		Assert.True(inArea);
		// On the ground plane, every spawn area must be more than 600 plus its width and height
		// away from each runway corner and from the home base's land, drop, align and pos points.
		AirportData home = Main.instance.homeBase;
		Bounds runway = new Bounds(home.transform.position, home.GetComponent<BoxCollider>().size);
		foreach (turretSpawnPoint area in Main.instance.turretSpawnPoints)
			foreach (Vector3 point in new[] { runway.min, runway.max, new Vector3(runway.min.x, 0, runway.max.z), new Vector3(runway.max.x, 0, runway.min.z), home.land, home.drop, home.align, home.pos })
				Assert.True(new Vector2(area.transform.position.x - point.x, area.transform.position.z - point.z).magnitude > 600 + area.width + area.height);
		// With the aircraft 100 units above and 300 units from the turret, two frames are enough
		// for the level text to read AA MISSILE and for an enemy missile to exist.
		aircraft.transform.position = turret.transform.position + new Vector3(0, 100, 300);
		Run("frames 2");
		Assert.Equal("AA MISSILE", Text("Level"));
		Assert.Contains(Object.FindObjectsOfType<missileHandler>(), m => !m.isPlayer);

		enemyJet chaser = (enemyJet)mission.addEnemy(Enemy.BASIC);
		Run("frames 1");
		// Missiles are counted only after the chaser's first frame, so the rise seen within 5
		// frames comes from the chaser, which sits 10 units behind the aircraft on its heading.
		int missiles = Object.FindObjectsOfType<missileHandler>().Length;
		chaser.transform.position = aircraft.transform.position - aircraft.transform.forward * 10;
		chaser.transform.rotation = aircraft.transform.rotation;
		Assert.True(FramesUntil(() => Object.FindObjectsOfType<missileHandler>().Length > missiles, 5));

		enemyJet dummy = (enemyJet)mission.addEnemy(Enemy.DUMB);
		Vector3 at = dummy.transform.position;
		// A DUMB jet keeps its exact position over 20 frames.
		Run("frames 20");
		Assert.Equal(at, dummy.transform.position);

		enemyJet legend = (enemyJet)mission.addEnemy(Enemy.LEGENDARY);
		// A LEGENDARY jet starts with 3 health, and one player missile takes it to 2. The 20 extra
		// frames then check that it survives with its smoke showing.
		Assert.Equal(3, legend.health);
		Run("frames 1");
		legend.setAI(Enemy.DUMB);
		Vector3 behind = legend.transform.position - legend.transform.forward * 20;
		Object.Instantiate(Main.instance.missile, behind, legend.transform.rotation).init(legend.transform, 100, 300, true);
		Assert.True(FramesUntil(() => legend.health == 2, 50));
		Run("frames 20");
		Assert.True(legend != null && legend.health == 2 && legend.smoke.activeSelf);
	}
}
