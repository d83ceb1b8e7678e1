using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene through the start's own scene code, with its saved data in a folder of its
/// own, and drives it with the start's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	readonly TextWriter console = Console.Out, consoleErrors = Console.Error;

	protected GameTest()
	{
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
		Console.SetOut(output);
		Console.SetError(errors);
		Input.acceleration = Vector3.zero;
		Calibrate.mute = false;
		Calibrate.acceleration = Vector3.zero;
		AVAndroidInterface.AdColony.SetAdAvailable(false);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Console.SetError(consoleErrors);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		Directory.Delete(data, true);
		// A script's exception is printed and the frame goes on: no test may leave one behind.
		Assert.DoesNotContain("Exception", errors.ToString());
	}

	protected string Output { get { return output.ToString(); } }
	protected string Errors { get { return errors.ToString(); } }

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Commands.Run(line);
	}

	protected static string Text(string name) { return Commands.Find(name).GetComponent<tk2dTextMesh>().text; }

	protected static bool Shown(string name)
	{
		try { Commands.Find(name); return true; }
		catch (ArgumentException) { return false; }
	}

	protected string Saved() { return File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")); }

	/// <summary>Builds the game scene on the given saved settings ("key=value" lines) and runs its first frame.</summary>
	protected Main StartGame(string prefs = "")
	{
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), prefs);
		Scene.BuildGame();
		PlayerLoop.Frame();
		return Main.instance;
	}

	/// <summary>From the main menu through a mode tile, a level button and calibration into the flight.</summary>
	protected Aircraft Fly(string tile, int level = 1)
	{
		Run("tap Play", "tap " + tile, "tap Level(Clone)#" + level, "tilt 0 -0.7 -0.7", "frames 40");
		return Main.instance.activeMission.aircraft;
	}

	/// <summary>Runs frames until the condition holds, at most the given number.</summary>
	protected static bool FramesUntil(Func<bool> condition, int most)
	{
		for (int i = 0; i < most && !condition(); i++) PlayerLoop.Frame();
		return condition();
	}
}
