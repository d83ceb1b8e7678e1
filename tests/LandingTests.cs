/*
 * Covers the end of a flight: landing on the target runway, the skip button, the advert bonus,
 * autopilot approaches, crash states and restart. Tests either bring the aircraft in by placing it
 * low near the runway and holding the controls, or jump ahead with Skip. They then wait for
 * COMPLETE or a crash state and for the success or fail screen. Progress is checked both on Main
 * and in the saved PlayerPrefs file. CrashTests, in the same file, sets off each crash by moving
 * the aircraft onto ground, water or an obstacle.
 */
using UnityEngine;
using Xunit;

public class LandingTests : GameTest
{
	[Fact]
	public void LandingOnTheTargetRunwayCompletesTheFlightAndTheSuccessScreenAwardsAndSaves()
	{
		// Starting at 100 experience with one airliner flight completed, the 150 earned raises the
		// total to 250 and the completed count to 2. Both are saved at once, while the shown total
		// counts up from 100 and only reads 250 after 100 more frames.
		StartGame("flightTime=100\nairlinerCompleted=1\n");
		Aircraft aircraft = Fly("Campaign", 2);
		Run("tap Gear", "frames 60");
		// With the gear lowered first, the aircraft is placed 36 units high, 150 along z, then
		// held with the right stick at 0 -1 and a lighter tilt until it lands.
		aircraft.transform.position = new Vector3(0, 36, 150);
		Run("stick right 0 -1", "tilt 0 -0.45 -0.7");
		Assert.True(FramesUntil(() => aircraft.isLanded, 300));
		Assert.True(aircraft.arrived);
		Assert.True(FramesUntil(() => aircraft.state == Aircraft.COMPLETE, 300));
		Assert.Equal("Welcome back, Good flying!", Main.instance.gameScreen.HUD.catChatTxt.text);
		// The success screen is still absent 140 frames after COMPLETE and appears within the next
		// 20.
		Run("frames 140");
		Assert.False(Shown("SuccessScreen"));
		Assert.True(FramesUntil(() => Shown("SuccessScreen"), 20));
		Assert.Equal("Total: 100 Experience", Text("Total"));
		Assert.Equal("You earned: 150 Experience", Text("Gained"));
		Assert.Equal(250, Main.instance.flightTime);
		Assert.Contains("flightTime=250", Saved());
		Assert.Equal(2, Main.instance.airlinerCompleted);
		Assert.Contains("airlinerCompleted=2", Saved());
		Run("frames 100");
		Assert.Equal("Total: 250 Experience", Text("Total"));
	}

	[Fact]
	public void SkipLandingPutsTheAircraftOnTheRunwayWithGearDownAndCompletes()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		// One frame after Skip, the gear is down, the state is COMPLETE and the aircraft sits on
		// the spawn position to within 0.05. A PrivateCampaign flight leaves airlinerCompleted at
		// 0.
		Run("tap Skip", "frames 1");
		Assert.True(aircraft.wheelDown);
		Assert.Equal(Aircraft.COMPLETE, aircraft.state);
		Assert.Equal(0, (aircraft.transform.position - Main.instance.homeBase.spawnPos.position).magnitude, 1);
		Run("frames 160");
		Assert.True(Shown("SuccessScreen"));
		Assert.Equal(0, Main.instance.airlinerCompleted);
	}

	[Fact]
	public void AdvertBonusWithoutAnAdvertPromptsAfterThreeSecondsAndWithOneAddsAQuarter()
	{
		StartGame("flightTime=250\n");
		Fly("Campaign", 2);
		// With no advert available the request waits: there is no prompt at 140 frames, the prompt
		// appears by 160, and dismissing it offers the retry text.
		Run("tap Skip", "frames 160", "tap WatchAdvert");
		Assert.Equal("Requesting advert...", Text("Request"));
		Assert.False(Shown("TryAgain"));
		Run("frames 140");
		Assert.False(Shown("NoAdvertPrompt"));
		Run("frames 20");
		Assert.True(Shown("NoAdvertPrompt"));
		Run("tap DismissPrompt");
		Assert.True(Shown("TryAgain"));
		Assert.Equal("Watch Advert for extra 25%?", Text("Request"));

		AVAndroidInterface.AdColony.SetAdAvailable(true);
		Run("tap WatchAdvert", "frames 1");
		// 250 plus the 150 earned gives 400. The quarter bonus is 25% of 150, 37.5, rounded to 38.
		// It is saved at once, and a second tap adds nothing.
		Assert.Equal(400 + 38, Main.instance.flightTime);
		Assert.Contains("25% Extra +38", Text("Gained"));
		Assert.Contains("flightTime=438", Saved());
		Run("tap WatchAdvert", "frames 1");
		Assert.Equal(438, Main.instance.flightTime);

		// NextLevel goes straight to calibration with levelSelected 2.
		Run("tap NextLevel");
		Assert.True(Shown("CalibrateDisplay"));
		Assert.Equal(2, Main.instance.levelSelect.levelSelected);
	}

	[Fact]
	public void AutopilotTakesTheApproachAndLandsWhileThePadsMirrorIt()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		// While the autopilot flies, the right pad stops taking input and the left pad's handle
		// moves away from Vector3.back. A second tap hands control back, and a third lets the
		// autopilot land within 6000 frames.
		Run("tap Autopilot", "frames 50");
		Assert.False(Main.instance.gamePad.rightPad.acceptInput);
		Assert.NotEqual(Vector3.back, Main.instance.gamePad.leftPad.handle.localPosition);
		Run("tap Autopilot");
		Assert.True(Main.instance.gamePad.rightPad.acceptInput);
		Run("tap Autopilot");
		Assert.True(FramesUntil(() => aircraft.state == Aircraft.COMPLETE, 6000));
		Assert.True(aircraft.wheelDown);
	}

	[Fact]
	public void AHelicopterOnAutopilotTurnsBackOverItsAnchor()
	{
		StartGame();
		Aircraft aircraft = Fly("HeliCampaign");
		// After 3000 frames on autopilot, the helicopter is within 20 units of the target
		// airport's anchor on the ground plane.
		Run("tap Autopilot", "frames 3000");
		Vector3 off = aircraft.transform.position - Main.instance.activeMission.targetAirport.anchor.position;
		Assert.True(new Vector2(off.x, off.z).magnitude < 20);
	}

	[Fact]
	public void AfterACrashAlertClearsTheAutopilotGoesOnWithItsApproach()
	{
		StartGame("flightTime=250\n");
		Fly("Campaign", 3);
		// The stick and a light tilt bring up the crash warning within 600 frames. Once the
		// autopilot is engaged, its approach carries on, shown by align airport being printed
		// within 1000 frames.
		Run("stick right 0 1", "tilt 0 -0.3 -0.7");
		Assert.True(FramesUntil(() => Shown("CrashWarning"), 600));
		Run("tap Autopilot");
		Assert.True(FramesUntil(() => Output.Contains("align airport"), 1000));
	}

	[Fact]
	public void NextLevelAfterTheFirstCampaignSuccessStartsTheMissionItUnlocked()
	{
		StartGame();
		Fly("Campaign");
		// The 200 frames give the success screen time to appear. NextLevel then starts the level
		// the first campaign flight unlocked, levelSelected 1.
		Run("tap Skip", "frames 200", "tap NextLevel");
		Assert.True(Shown("CalibrateDisplay"));
		Assert.Equal(1, Main.instance.levelSelect.levelSelected);
	}
}

public class CrashTests : GameTest
{
	[Fact]
	public void GroundWithGearUpExplodesHidesTheHudFailsAfterThreeSecondsAndRestartFliesAgain()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		MissionObject mission = Main.instance.activeMission;
		// At height 30.5 over (500, 500) the gear-up aircraft is HIT_GROUND within 2 frames. The
		// HUD and Skip are hidden and a big explosion spawns, and the fail screen follows between
		// 140 and 160 frames.
		aircraft.transform.position = new Vector3(500, 30.5f, 500);
		Run("frames 2");
		Assert.Equal(Aircraft.HIT_GROUND, aircraft.state);
		Assert.False(Shown("HUD"));
		Assert.False(Shown("Skip"));
		Assert.True(Shown("BigExplosion(Clone)"));
		Run("frames 140");
		Assert.False(Shown("FailScreen"));
		Run("frames 20");
		Assert.True(Shown("FailScreen"));

		// Restart destroys the old aircraft but keeps the same mission, with a new aircraft in
		// NORMAL. Back then leaves the mission, which compares equal to null once it is destroyed.
		Run("tap Restart", "frames 40");
		Assert.True(aircraft == null);
		Assert.Same(mission, Main.instance.activeMission);
		Assert.Equal(Aircraft.NORMAL, mission.aircraft.state);
		Assert.True(Shown("HUD"));

		Run("tap Back", "frames 1");
		Assert.True(Shown("LevelSelect"));
		Assert.True(mission == null);
	}

	[Theory]
	[InlineData(2000, 24.5f, 2000, Aircraft.HIT_WATER)]
	[InlineData(-300, 80, 300, Aircraft.FALLING)]
	public void WaterSinksTheAircraftAndAnObstacleSendsItFalling(float x, float y, float z, int state)
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		aircraft.transform.position = new Vector3(x, y, z);
		Run("frames 2");
		Assert.Equal(state, aircraft.state);
		Assert.Same(Main.instance.soundHandler.gameDangerMusic, Main.instance.soundHandler.musicSource.clip);
	}
}
