// The start's typed commands: the host's input in place of touch and tilt, one command a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	/// <summary>Runs one command line; false when the line is quit.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0])
			{
				case "frames": for (int i = int.Parse(w[1]); i > 0; i--) PlayerLoop.Frame(); break;
				case "tap": Tap(w[1], w.Length > 2 ? w[2] : null); PlayerLoop.Frame(); break;
				case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
				case "stick": Stick(w[1] == "left" ? Main.instance.gamePad.leftPad : Main.instance.gamePad.rightPad, w); break;
				case "drag": Drag(Number(w[1])); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); PlayerLoop.Frame(); break;
				case "click": GUI.Click(line.Trim().Substring(6).Trim()); PlayerLoop.Frame(); break;
				case "show": Show(w.Length > 1 ? Find(w[1]) : null, 0); break;
				case "quit": PlayerPrefs.Save(); return false;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("cannot read: " + line.Trim());
		}
		return true;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The active object of that name; NAME#2 is the second one.</summary>
	public static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#');
		int wanted = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 1;
		if (hash > 0) name = name.Substring(0, hash);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && --wanted == 0) return t.gameObject;
		throw new ArgumentException("no active object " + name);
	}

	/// <summary>Presses the object's button, or sends the method to it as a button wired to it would.</summary>
	static void Tap(string name, string method)
	{
		GameObject go = Find(name);
		if (method != null) go.SendMessage(method);
		else if (go.GetComponent<tk2dButton>() != null) go.GetComponent<tk2dButton>().Press();
		else Console.WriteLine(name + " has no button");
	}

	/// <summary>Holds the pad at a point of its area (-1..1 on each axis), or lets it go.</summary>
	static void Stick(VPad pad, string[] w)
	{
		if (w[2] == "release")
		{
			pad.uiItem.Up();
			return;
		}
		Bounds area = pad.renderer.bounds;
		Vector3 world = area.center + new Vector3(Number(w[2]) * area.extents.x, Number(w[3]) * area.extents.y, 0);
		pad.uiItem.Down(tk2dUIManager.Instance.GetUICameraForControl(pad.gameObject).WorldToScreenPoint(world));
	}

	/// <summary>One finger down, moved DY pixels up the screen, and lifted: three frames.</summary>
	static void Drag(float dy)
	{
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = centre } };
		PlayerLoop.Frame();
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = centre + new Vector2(0, dy), deltaPosition = new Vector2(0, dy) } };
		PlayerLoop.Frame();
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = centre + new Vector2(0, dy) } };
		PlayerLoop.Frame();
		Input.touches = new Touch[0];
	}

	static void Show(GameObject root, int depth)
	{
		if (root == null)
		{
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.parent == null) Show(t.gameObject, 0);
			return;
		}
		if (!root.activeSelf) return;
		tk2dTextMesh text = root.GetComponent<tk2dTextMesh>();
		ParticleSystem particles = root.GetComponent<ParticleSystem>();
		ParticleEmitter emitter = root.GetComponent<ParticleEmitter>();
		bool emitting = (particles != null && particles.enableEmission) || (emitter != null && emitter.emit);
		Console.WriteLine(new string(' ', depth * 2) + root.name + (text != null ? " \"" + text.text.Replace("\n", " / ") + "\"" : "") + (text != null && text.color != Color.white ? " " + text.color : "") + (root.transform.position.sqrMagnitude > 0 ? " " + root.transform.position : "") + (emitting ? " emitting" : ""));
		for (int i = 0; i < root.transform.childCount; i++) Show(root.transform.GetChild(i).gameObject, depth + 1);
	}
}
