// Stand-in for the Unity engine (not the engine itself): what the engine takes from and gives to its
// host: time, input, the screen, logging, store links, GUI labels and buttons, saved settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input of the frame, set by the host in place of the device's sensors and screen.</summary>
	public static class Input
	{
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>The key counts as pressed down during the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame() { keysDown.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the home folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "jetgame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>No browser or store here: the link is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	/// <summary>Integer settings kept in a file in the persistent data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values()
		{
			string file = FilePath;
			if (values == null || loadedFrom != file)
			{
				values = new Dictionary<string, int>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
					}
			}
			return values;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values()[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values()) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	/// <summary>Immediate-mode GUI: a label is printed when its text changes; a button is true once after the host clicks it.</summary>
	public static class GUI
	{
		static Dictionary<(float, float), string> shown = new Dictionary<(float, float), string>();
		static string clicked;

		public static void Label(Rect position, string text)
		{
			if (shown.TryGetValue((position.x, position.y), out string old) && old == text) return;
			shown[(position.x, position.y)] = text;
			Console.WriteLine(text);
		}

		public static bool Button(Rect position, string text)
		{
			if (clicked != text) return false;
			clicked = null;
			return true;
		}

		/// <summary>The host's click on the button with that text, seen on the next OnGUI.</summary>
		public static void Click(string text) { clicked = text; }
	}

	/// <summary>Editor drawing only: nothing to draw here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are built by the start program; nothing here is called.</summary>
	public static class SceneManager { }
}

namespace UnityEngine.UI
{
	/// <summary>The game draws its interface with tk2d; nothing here is called.</summary>
	public class Text { }
}
