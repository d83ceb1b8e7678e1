/*
 * Checks the flying controls through the harness's typed commands: tilt sets the device
 * acceleration, stick moves an on-screen pad, taps press named buttons and frames advance the
 * game. Each test reads results back from the aircraft, camera and HUD texts after a set number of
 * frames. The tests cover calibration and loading, speed and altitude readouts with their colours
 * and the crash warning, the three camera modes with shake, and the landing gear.
 */
using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
	[Fact]
	public void CalibrationFillsNearTheTargetThenTheLoaderStartsTheFlightAndTiltSteers()
	{
		StartGame();
		// A tilt of 1 0 0 leaves calibration at 0 %. One frame at 0 -0.6 -0.7 already shows 20 %,
		// and 40 more frames finish calibration and start the flight.
		Run("tap Play", "tap PrivateCampaign", "tap Level(Clone)", "tilt 1 0 0", "frames 10");
		Assert.Equal("0 %", Text("CalibrateText"));
		Run("tilt 0 -0.6 -0.7", "frames 1");
		Assert.Equal("20 %", Text("CalibrateText"));
		Run("frames 40");
		Aircraft aircraft = Main.instance.activeMission.aircraft;
		Assert.IsType<Drone>(aircraft);
		Assert.False(Shown("Loader"));
		Assert.False(Shown("CalibrateDisplay"));

		float heading = aircraft.transform.eulerAngles.y;
		// Adding 0.1 on x to the calibrated tilt must turn the aircraft more than 5 degrees within
		// 50 frames. DeltaAngle handles the wrap past 360.
		Run("tilt 0.1 -0.6 -0.7", "frames 50");
		Assert.True(Mathf.DeltaAngle(heading, aircraft.transform.eulerAngles.y) > 5);
	}

	[Fact]
	public void StickAndTiltChangeSpeedAndHeightOnTheHud()
	{
		StartGame("flightTime=250\n");
		Aircraft aircraft = Fly("Campaign", 3);
		float height = aircraft.transform.position.y;
		// Holding the right stick at 0 1 for 150 frames raises forceFoward above 25. The Speed
		// text is the rounded velocity magnitude.
		Run("stick right 0 1", "frames 150");
		Assert.True(aircraft.forceFoward > 25);
		Assert.Equal(Mathf.RoundToInt(aircraft.rigidbody.velocity.magnitude).ToString(), Text("Speed"));

		// The steeper tilt climbs more than 10 units and turns the altitude green, while the
		// lighter tilt further down turns it red.
		Run("tilt 0 -0.95 -0.7", "frames 100");
		Assert.True(aircraft.transform.position.y > height + 10);
		Assert.Equal(Color.green, Main.instance.gameScreen.HUD.altitudeTxt.color);
		Run("show HUD");
		// show HUD prints each text with its colour, so the green altitude appears in the output
		// as RGBA.
		Assert.Contains("Altitude \"" + Text("Altitude") + "\" RGBA(0.000, 1.000, 0.000, 1.000)", Output);
		Assert.Equal(Mathf.RoundToInt(aircraft.transform.position.y).ToString(), Text("Altitude"));

		Run("tilt 0 -0.45 -0.7", "frames 20");
		Assert.Equal(Color.red, Main.instance.gameScreen.HUD.altitudeTxt.color);
		Assert.False(Shown("CrashWarning"));
		// Moving the aircraft to height 40 at the origin brings the crash warning up within 3
		// frames.
		aircraft.transform.position = new Vector3(0, 40, 0);
		Run("frames 3");
		Assert.True(Shown("CrashWarning"));
	}

	[Fact]
	public void CameraModesFollowTheAircraftAndShakeDiesAway()
	{
		StartGame();
		Aircraft aircraft = Fly("PrivateCampaign");
		Transform cam = Main.instance.gameCam.transform;
		Assert.Equal("Back", Text("CameraMode"));
		Assert.Equal(0, (cam.position - aircraft.cameraAnchor.position).magnitude, 2);
		// Each Camera tap steps from Back to Cockpit to Landing. One frame later the camera sits
		// on that mode's anchor, to two decimal places. In Landing mode it also looks at the
		// aircraft, with a dot product above 0.999.
		Run("tap Camera", "frames 1");
		Assert.Equal("Cockpit", Text("CameraMode"));
		Assert.Equal(0, (cam.position - aircraft.cockpitAnchor.position).magnitude, 2);
		Run("tap Camera", "frames 1");
		Assert.Equal("Landing", Text("CameraMode"));
		Assert.Equal(0, (cam.position - aircraft.landingAnchor.position).magnitude, 2);
		Assert.True(Vector3.Dot(cam.forward, (aircraft.transform.position - cam.position).normalized) > 0.999f);

		// A shake of 0.5 moves the camera measurably off the landing anchor, and 30 frames later
		// it has settled back onto the anchor to two decimal places.
		Main.instance.activeMission.forceShake = 0.5f;
		Run("frames 1");
		Assert.NotEqual(0, (cam.position - aircraft.landingAnchor.position).magnitude, 2);
		Run("frames 30");
		Assert.Equal(0, (cam.position - aircraft.landingAnchor.position).magnitude, 2);
	}

	[Fact]
	public void GearChangesAfterItsAnimationInFlightAndIsIgnoredOnTheGround()
	{
		StartGame("flightTime=250\n");
		Aircraft aircraft = Fly("Campaign", 3);
		Assert.False(aircraft.wheelDown);
		// The gear changes only after its animation: 25 frames after the tap it is still up, and
		// by 55 frames it is down, with ON and the landing chat shown.
		Run("tap Gear", "frames 25");
		Assert.False(aircraft.wheelDown);
		Run("frames 30");
		Assert.True(aircraft.wheelDown);
		Assert.Equal("ON", Text("GearState"));
		Assert.Equal("Landing gear down! Ready to land pilot!", Text("Chat"));

		// With isLanded set, the gear tap is ignored and the gear is still down after 60 frames.
		aircraft.isLanded = true;
		Run("tap Gear", "frames 60");
		Assert.True(aircraft.wheelDown);
	}
}
