/*
 * Covers the menus: launch reading saved progress, the sound toggles and music player, mode tiles
 * locked by experience, and the level lists. Tests tap named buttons and read back texts, the
 * active state of lock and completed marks, and values held on Main. The Level helper finds a list
 * entry by its shown number, so the checks go by what the player sees rather than by object order.
 * LevelSelectTests, in the same file, also switches modes and aircraft from the list.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LaunchReadsProgressStartsTheAdvertFetchAndShowsTheMenu()
	{
		Main main = StartGame("flightTime=450\nairlinerCompleted=2\n");
		Assert.Equal(450, main.flightTime);
		Assert.Equal(2, main.airlinerCompleted);
		// Launch prints the xml download and an interstitial request, and both are checked in the
		// captured console output.
		Assert.Contains("download xml", Output);
		Assert.Contains("AdMob: interstitials requested", Output);
		Assert.Equal("Music: ON", Text("MusicText"));
		Assert.Equal("SFX: ON", Text("SfxText"));
		Assert.False(Shown("GameMode"));
		Assert.Same(main.soundHandler.menuMusic, main.soundHandler.musicSource.clip);
	}

	[Fact]
	public void SoundTogglesSetTextsAndVolumesAndMutedEffectsAreNotPlayed()
	{
		Main main = StartGame();
		// Turning both toggles off sets the music and wind volumes to 0, and an effect played
		// while effects are off creates no alarm object.
		Run("tap Music", "tap SFX");
		Assert.Equal("Music: OFF", Text("MusicText"));
		Assert.Equal("SFX: OFF", Text("SfxText"));
		Assert.Equal(0, main.soundHandler.musicSource.volume);
		Assert.Equal(0, main.soundHandler.lowWind.volume);
		main.soundHandler.playAudio(main.soundHandler.alarm, Vector3.zero);
		Assert.False(Shown("alarm"));

		// With effects back on, the alarm object appears and is gone 20 frames later.
		Run("tap SFX");
		main.soundHandler.playAudio(main.soundHandler.alarm, Vector3.zero);
		Assert.True(Shown("alarm"));
		Run("frames 20");
		Assert.False(Shown("alarm"));

		// The same track is not restarted; null stops the music, and the same track then plays again.
		main.soundHandler.musicSource.Stop();
		// menuMusic is already the current clip, so once the source has been stopped by hand it is
		// not started again. A different track does start, null stops playback, and that same
		// track then starts again.
		main.soundHandler.playMusic(main.soundHandler.menuMusic);
		Assert.False(main.soundHandler.musicSource.isPlaying);
		main.soundHandler.playMusic(main.soundHandler.gameNormalMusic);
		Assert.True(main.soundHandler.musicSource.isPlaying);
		main.soundHandler.playMusic(null);
		Assert.False(main.soundHandler.musicSource.isPlaying);
		main.soundHandler.playMusic(main.soundHandler.gameNormalMusic);
		Assert.True(main.soundHandler.musicSource.isPlaying);
	}

	[Fact]
	public void ModeSelectUnlocksTilesByExperienceAndLockedTilesIgnoreTaps()
	{
		// At 300 experience the random commercial tile is locked and the free one is unlocked.
		// Tapping the locked tile leaves the level list closed.
		StartGame("flightTime=300\n");
		Run("tap Play");
		Assert.Equal("300 Experience", Text("Experience"));
		Assert.True(Main.instance.gameMode.commercialRandom.locked.activeSelf);
		Assert.True(Main.instance.gameMode.commercialFree.unlocked.activeSelf);
		Run("tap Random");
		Assert.False(Shown("LevelSelect"));

		Run("tap Campaign");
		Assert.Equal("Campaign", Text("Mode"));
		Assert.False(Shown("GameMode"));

		Run("tap Back", "tap FreeFlight");
		Assert.True(Shown("CalibrateDisplay"));
		Assert.True(Main.instance.activeMission.freeFlight);
	}

	[Fact]
	public void ATapHasAFrameOfItsOwnSoTheRebuiltListStartsItsOwnAircraft()
	{
		StartGame();
		// Each tap runs in its own frame, so level 1 is tapped in the list rebuilt after Back and
		// HeliCampaign, and the flight gets a helicopter.
		Run("tap Play", "tap Campaign", "tap Back", "tap HeliCampaign", "tap Level(Clone)#1", "tilt 0 -0.7 -0.7", "frames 40");
		Assert.IsType<Helicopter>(Main.instance.activeMission.aircraft);
	}
}

public class LevelSelectTests : GameTest
{
	/// <summary>
	/// Returns the first list entry whose number text matches, or null when none does.
	/// </summary>
	static LevelSelectObject Level(int number)
	{
		foreach (LevelSelectObject level in Object.FindObjectsOfType<LevelSelectObject>())
			if (level.numText.text == number.ToString()) return level;
		return null;
	}

	[Fact]
	public void CampaignRequirementsAddUpWithLocksAndCompletedMarks()
	{
		StartGame("flightTime=250\nairlinerCompleted=2\n");
		Run("tap Play", "tap Campaign");
		Assert.Equal("250 Experience", Text("Experience"));
		// With 250 experience, level 4 needs 450 and is locked while level 3 is open. An
		// airlinerCompleted of 2 marks level 2 completed but not level 3.
		Assert.Equal("Required:\n450 Experience", Level(4).requirementText.text);
		Assert.True(Level(3).unlocked.activeSelf);
		Assert.True(Level(4).locked.activeSelf);
		Assert.True(Level(2).completed.activeSelf);
		Assert.False(Level(3).completed.activeSelf);

		// Sending startMission straight to the locked entry's object still shows no calibration.
		Level(4).gameObject.SendMessage("startMission");
		Assert.False(Shown("CalibrateDisplay"));

		// Next slides the list, and after 100 frames it sits at x -10 to within 0.05 with the Prev
		// button shown.
		Run("tap Next", "frames 100");
		Assert.True(Shown("Prev"));
		Assert.Equal(-10, Commands.Find("Levels").transform.position.x, 1);

		Run("tap Level(Clone)#3");
		Assert.True(Shown("CalibrateDisplay"));
		Assert.Equal("0 %", Text("CalibrateText"));
	}

	[Fact]
	public void RandomListHoldsFifteenSortedByRewardWithTheRequirementAdded()
	{
		StartGame("flightTime=1000\n");
		Run("tap Play", "tap Random");
		Assert.Equal("Random", Text("Mode"));
		Assert.True(Shown("FreeFlight"));
		int previous = 0, locked = 0;
		// The 15 random missions must come in non-decreasing reward order, so 100, 100, 150
		// passes. Even with 1000 experience, at least 13 stay locked.
		for (int number = 1; number <= 15; number++)
		{
			LevelSelectObject level = Level(number);
			Assert.True(level.mission.flightReward >= previous);
			previous = level.mission.flightReward;
			if (level.locked.activeSelf) locked++;
		}
		Assert.True(locked >= 13);

		Assert.Empty(Main.instance.gameScreen.missionMain.enemyAIList);
		// Raising flightTime and calling init rebuilds the list so level 1 opens. That mission's
		// enemy list then sets the active mission's enemy count.
		Main.instance.flightTime = 100000;
		Main.instance.levelSelect.init();
		LevelSelectObject first = Level(1);
		first.gameObject.SendMessage("startMission");
		Run("tilt 0 -0.7 -0.7", "frames 40");
		Assert.Equal(first.mission.enemyAIList.Count, Main.instance.activeMission.enemyCount);
		Assert.IsType<FighterJet>(Main.instance.activeMission.aircraft);
		Run("tap Back", "frames 1");

		// ChangeAircraft switches to aircraftMode 3 in campaign, whose first entry holds the first
		// antonov mission.
		Run("tap ChangeMode", "tap ChangeAircraft");
		Assert.Equal(3, Main.instance.levelSelect.aircraftMode);
		Assert.True(Main.instance.levelSelect.isCampaign);
		Assert.Equal("Campaign", Text("Mode"));
		Assert.Same(Main.instance.antonovMissions[0], Level(1).mission);

		Run("tap ChangeMode", "tap FreeFlight");
		Assert.True(Main.instance.activeMission.freeFlight);
		Assert.True(Shown("CalibrateDisplay"));
	}
}
