// The start: builds the game scene (or, with "demo", the house-ads demo scene), runs its first
// frame, then reads typed commands from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "demo") Scene.BuildDemo();
		else Scene.BuildGame();
		PlayerLoop.Frame();
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
		if (line == null) PlayerPrefs.Save();
	}
}
