/*
 * Runs the game without a window, driven by text commands. Main calls Start to reset the host, fix
 * the screen at 1280 by 720, register the scenes and load "Main Menu". It then passes each line of
 * standard input to Execute until input runs out or the game sets Host.quit. Execute queues input
 * through the engine and library stubs, advances time with "wait", and prints reports for "gui",
 * "scene" and "sounds".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;

/// <summary>
/// The host's part: sets the screen, registers the scenes, loads "Main Menu" as the built game
/// would, then plays the commands read from standard input until it ends or the game quits.
/// </summary>
public static class Program
{
	/// <summary>
	/// Last known position of each finger id, so "drag 0" or "lift 0" without coordinates reuses
	/// the spot given earlier; Start does not clear it.
	/// </summary>
	static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

	public static int Main()
	{
		Start();
		string line;
		// Host.quit is tested before reading, so once the game quits no further line is consumed.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			Execute(line, Console.Out);
		}
		return 0;
	}

	public static void Start()
	{
		Host.Reset();
		Screen.width = 1280;
		Screen.height = 720;
		Scenes.Register();
		Host.LoadScene("Main Menu");
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same on any locale; a malformed word throws and ends
	/// Main.
	/// </summary>
	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	public static void Execute(string line, TextWriter output)
	{
		// Empty entries are dropped, so extra spaces are harmless and a blank line does nothing.
		var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "wait":
				Host.Run(Number(words[1]));
				break;
			case "click":
				// The count is optional, so "click Play" is the same as "click Play 1".
				GUI.QueueClick(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
				break;
			case "slide":
				GUI.QueueSlide(Number(words[1]));
				break;
			case "touch":
			case "drag":
			case "lift":
				// "touch 0 100 200" stores (100, 200) for finger 0; a finger with no stored
				// position and no coordinates throws KeyNotFoundException.
				int finger = int.Parse(words[1]);
				if (words.Length > 3)
				{
					fingers[finger] = new Vector2(Number(words[2]), Number(words[3]));
				}
				var phase = words[0] == "touch" ? TouchPhase.Began : words[0] == "drag" ? TouchPhase.Moved : TouchPhase.Ended;
				Input.QueueTouch(finger, fingers[finger].x, fingers[finger].y, phase);
				break;
			case "key":
				Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "joystick":
				ReInput.Connect(words[1] == "on");
				break;
			case "press":
			case "release":
				ReInput.QueueButton(words[1], words[0] == "press");
				break;
			case "axis":
				ReInput.SetAxis(words[1], Number(words[2]));
				break;
			case "send":
				// Also matches instantiated copies named with "(Clone)"; the first active match
				// wins.
				var target = Host.Objects.FirstOrDefault(g => g.activeInHierarchy && (g.name == words[1] || g.name == words[1] + "(Clone)"));
				if (target == null)
				{
					output.WriteLine("no active object named " + words[1]);
					break;
				}
				// An optional integer argument is boxed; otherwise the message is sent with null.
				target.SendMessage(words[2], words.Length > 3 ? (object)int.Parse(words[3]) : null);
				break;
			case "gui":
				foreach (var drawn in Host.drawn)
				{
					output.WriteLine(drawn);
				}
				break;
			case "scene":
				output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				foreach (var go in Host.Objects.Where(g => g.transform.parent == null))
				{
					Print(go.transform, "", output);
				}
				break;
			case "sounds":
				foreach (var sound in Host.sounds)
				{
					output.WriteLine(sound);
				}
				// Cleared after printing, so each report lists only the sounds since the previous
				// one.
				Host.sounds.Clear();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>
	/// Prints the hierarchy depth first, indenting two spaces per level; rotation is shown only
	/// when it is not identity, and is placed ahead of health and the other component details.
	/// </summary>
	static void Print(Transform t, string indent, TextWriter output)
	{
		var entity = t.GetComponent<Entity>();
		string state = entity == null ? "" : " health " + entity.health;
		if (entity is PlayerController)
		{
			state += " sanity " + PlayerController.mentalHealth;
		}
		if (t.GetComponent<Light>() != null)
		{
			state += " shadows " + t.GetComponent<Light>().shadows;
		}
		if (t.GetComponent<Camera>() != null)
		{
			state += " field of view " + t.GetComponent<Camera>().fieldOfView;
		}
		if (t.rotation != Quaternion.identity)
		{
			state = " rotation " + t.eulerAngles + state;
		}
		output.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " " + t.position + state);
		for (int i = 0; i < t.childCount; i++)
		{
			Print(t.GetChild(i), indent + "  ", output);
		}
	}
}
