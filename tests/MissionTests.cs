/*
 * Checks what happens during a mission: a timed engine failure with an off-runway landing, bonus
 * rings, weather changes, the training flight, free flight, and the rate panels after a success.
 * Each test flies into a level, then moves the aircraft or waits a set number of frames before
 * reading the aircraft's flags, HUD texts and scene objects. Weather is read back through Main,
 * and the rated flag through PlayerPrefs and the saved file.
 */
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	[Fact]
	public void EngineFailsWhenTheEmergencyTimerRunsOutAndAWheelLandingOnGroundCompletes()
	{
		StartGame("flightTime=700\n");
		Aircraft aircraft = Fly("PrivateCampaign", 5);
		// The engine fails between 1400 and 1520 frames into level 5, showing ENGINE FAIL and its
		// chat. It also sets arrived, so the landing away from the runway can still finish the
		// flight.
		Run("frames 1400");
		Assert.False(aircraft.engineFail.activeSelf);
		Run("frames 120");
		Assert.True(aircraft.engineFail.activeSelf);
		Assert.Equal("ENGINE FAIL", Text("WarningText"));
		Assert.Equal("Pilot! Engine failure! Emergency landing", Text("Chat"));
		Assert.True(aircraft.arrived);

		// Landing at (800, 800) completes the flight with the hard landing chat, after the
		// aircraft stays NORMAL on touchdown.
		aircraft.transform.position = new Vector3(800, 36, 800);
		Assert.True(FramesUntil(() => aircraft.isLanded, 200));
		Assert.Equal(Aircraft.NORMAL, aircraft.state);
		Assert.True(FramesUntil(() => aircraft.state == Aircraft.COMPLETE, 500));
		Assert.Equal("Hard landing, but you did it! Awesome!", Main.instance.gameScreen.HUD.catChatTxt.text);
	}

	[Fact]
	public void RingsAreLaidAheadAndFlyingThroughOneBoostsAndCountsOnce()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		bonusRing[] rings = Object.FindObjectsOfType<bonusRing>();
		// Five rings are laid ahead of the aircraft. The first sits at 30 plus twice ringSize, for
		// example 40 for a ringSize of 5, and is scaled to ringSize along z.
		Assert.Equal(5, rings.Length);
		Assert.True(Vector3.Dot(rings[0].transform.position - aircraft.transform.position, aircraft.transform.forward) > 0);
		Assert.Equal(30 + 2 * aircraft.ringSize, rings[0].transform.position.y, 1);
		Assert.Equal(aircraft.ringSize, rings[0].transform.localScale.z);

		// Placing the aircraft in the first ring counts one bonus, hides the ring and spawns a
		// boost. 20 frames later the speed is above 1.2 times what it was, and 60 more frames add
		// no second count.
		aircraft.transform.position = rings[0].transform.position;
		Run("frames 2");
		Assert.Equal(1, Main.instance.activeMission.flightBonus);
		Assert.False(rings[0].gameObject.activeSelf);
		Assert.True(Shown("Boost(Clone)"));
		float slow = aircraft.rigidbody.velocity.magnitude;
		Run("frames 20");
		Assert.True(aircraft.rigidbody.velocity.magnitude > slow * 1.2f);
		Run("frames 60");
		Assert.Equal(1, Main.instance.activeMission.flightBonus);
	}

	[Fact]
	public void TheMissionWeatherIsSetAtStartAndAWeatherPointSwitchesItInRangeAndClearsIt()
	{
		StartGame("flightTime=100\n");
		Aircraft aircraft = Fly("PrivateCampaign", 2);
		// Level 2 starts with rain under the day sky, and show Weather prints the rain as
		// emitting.
		Assert.True(Main.instance.weather.rain.emit);
		Run("show Weather");
		Assert.Matches("Rain [^\n]*emitting", Output);
		Assert.Same(Main.instance.gameScreen.daySky, RenderSettings.skybox);

		// 260 frames near (-2000, 2000) switch to sand and stop the rain. Back at the origin, both
		// are off after another 260 frames.
		aircraft.transform.position = new Vector3(-2000, 130, 2000);
		Run("frames 260");
		Assert.True(Main.instance.weather.sand.enableEmission);
		Assert.False(Main.instance.weather.rain.emit);
		aircraft.transform.position = new Vector3(0, 130, 0);
		Run("frames 260");
		Assert.False(Main.instance.weather.sand.enableEmission);
		Assert.False(Main.instance.weather.rain.emit);
	}

	[Fact]
	public void TheTrainingFlightStepsThroughToItsEnd()
	{
		StartGame();
		Aircraft aircraft = Fly("Campaign");
		// Training shows the climb hint, then the fire hint within 400 frames. Once the drone is
		// locked and fired at, the landing hint follows, and Skip ends training with calibration
		// unmuted.
		Assert.True(Shown("ClimbHint"));
		Assert.True(FramesUntil(() => Shown("FireHint"), 400));
		Assert.Equal("Now try to fire a missile and destroy the drone!", Text("Chat"));
		enemyJet drone = Object.FindObjectsOfType<enemyJet>()[0];
		Assert.True(FramesUntil(() => drone.isLocked, 100));
		Run("tap Fire");
		Assert.True(FramesUntil(() => Shown("LandingHint"), 200));
		Run("frames 100", "tap Skip", "frames 2");
		Assert.Equal("Good job training is over!", Main.instance.gameScreen.HUD.catChatTxt.text);
		Assert.False(Calibrate.mute);
	}

	[Fact]
	public void FreeFlightHasNoGoalLandingDoesNotEndItAndBackGoesToModeSelect()
	{
		StartGame("flightTime=300\n");
		// Free flight has no target airport, so landing at (0, 34, 150) does not set arrived, and
		// 300 frames later the aircraft is still NORMAL. Back returns to mode select.
		Run("tap Play", "tap FreeFlight", "tilt 0 -0.7 -0.7", "frames 40");
		Aircraft aircraft = Main.instance.activeMission.aircraft;
		Assert.Null(Main.instance.activeMission.targetAirport);
		Run("tap Gear", "frames 60");
		aircraft.transform.position = new Vector3(0, 34, 150);
		Run("stick right 0 -1", "tilt 0 -0.45 -0.7");
		Assert.True(FramesUntil(() => aircraft.isLanded, 200));
		Run("frames 300");
		Assert.False(aircraft.arrived);
		Assert.Equal(Aircraft.NORMAL, aircraft.state);
		Run("tap Back");
		Assert.True(Shown("GameMode"));
	}

	[Fact]
	public void RatePanelsGoFromTheUnlockThroughEnjoyAndRateToThanks()
	{
		// After skipping level 2 with 250 experience, the unlock panel names Free Flight. Ok, Yes
		// and Rate Now lead to the thanks panel, open the store page and set rated to 1.
		StartGame("flightTime=250\n");
		Fly("Campaign", 2);
		Run("tap Skip", "frames 160");
		Assert.Equal("Free Flight", Text("UnlockText"));
		Run("tap UnlockOk", "tap EnjoyYes", "tap RateNow");
		Assert.True(Shown("ThanksPanel"));
		Assert.Contains("OpenURL market://details?id=com.evratro.jetflight3d", Output);
		Assert.Equal(1, PlayerPrefs.GetInt("rated"));
		Run("tap ThanksClose");
		Assert.False(Shown("RateScreen"));

		// With the requirement raised to 400 and the panel rebuilt, Ok closes the rate screen at
		// once, and quit writes rated=1 to the saved file.
		Main.instance.gameMode.commercialRandom.flightTimeRequired = 400;
		Main.instance.gameScreen.successScreen.RateScreen.init();
		Run("tap UnlockOk");
		Assert.False(Shown("RateScreen"));
		Run("quit");
		Assert.Contains("rated=1", Saved());
	}
}
