/*
 * Tests that start the game, advance it frame by frame through Run commands, and then check scene
 * objects and aircraft values. Each test begins with StartGame, and some then choose a campaign
 * with Fly before they change state.
 */
using UnityEngine;
using Xunit;

public class SmallScriptTests : GameTest
{
	[Fact]
	public void ResetExplosionReplaysTheExplosionEveryTwoSeconds()
	{
		StartGame();
		ParticleSystem explosion = Commands.Find("Explosion").GetComponent<ParticleSystem>();
		// After 98 frames the explosion is still stopped, and 4 more frames start it again.
		Run("frames 98");
		Assert.False(explosion.isPlaying);
		Run("frames 4");
		Assert.True(explosion.isPlaying);
	}

	[Theory]
	[InlineData(0, 130, 600)]
	[InlineData(500, 30.5f, 500)]
	public void LevelEndHideHidesWhenReachedOrWhenTheAircraftLeavesNormalFlight(float x, float y, float z)
	{
		StartGame();
		Aircraft aircraft = Fly("HeliCampaign");
		Assert.True(Shown("Checkpoint"));
		aircraft.transform.position = new Vector3(x, y, z);
		Run("frames 3");
		Assert.False(Shown("Checkpoint"));
	}

	[Fact]
	public void SpeedLimiterPushesItsLimitsOnce()
	{
		StartGame();
		Aircraft aircraft = Fly("CargoCampaign");
		Assert.IsType<Antonov>(aircraft);
		Assert.Equal(25, aircraft.maxFowardSpeed);
		Assert.Equal(12, aircraft.minFowardSpeed);
		// Raising the limit after startup and seeing it kept five frames later shows that the
		// limits are not reapplied.
		aircraft.maxFowardSpeed = 40;
		Run("frames 5");
		Assert.Equal(40, aircraft.maxFowardSpeed);
	}

	[Fact]
	public void AirportApproachPointsScaleWithTheSpawnToAnchorDistanceOrStackAboveTheSpawn()
	{
		Main main = StartGame();
		AirportData home = main.homeBase;
		// These checks compare the rounded text of each vector rather than exact floats.
		Assert.Equal(new Vector3(0, 33, 290).ToString(), home.land.ToString());
		Assert.Equal(new Vector3(0, 48, 390).ToString(), home.drop.ToString());
		Assert.Equal(new Vector3(0, 128, 530).ToString(), home.align.ToString());
		Assert.Equal(new Vector3(0, 128, 730).ToString(), home.pos.ToString());

		// Putting the anchor on the spawn point and running Start again takes the other branch, so
		// drop and pos become the same point.
		home.anchor.position = home.spawnPos.position;
		home.gameObject.SendMessage("Start");
		Assert.Equal(new Vector3(0, 53, 250).ToString(), home.drop.ToString());
		Assert.Equal(home.drop.ToString(), home.pos.ToString());
	}

	[Fact]
	public void AirPathGivesItsPointsInOrder()
	{
		Main main = StartGame();
		// Calling getPath with null gives four points, in the same order as paths.
		Vector3[] path = main.airPaths[0].getPath(null);
		Assert.Equal(4, path.Length);
		Assert.Equal(main.airPaths[0].paths[2].position.ToString(), path[2].ToString());
	}
}
