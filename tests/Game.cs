using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh, as a new run of the example with no saved prefs, and plays commands.
/// </summary>
public static class Game
{
	public static void Start(params string[] prefs)
	{
		PlayerPrefs.DeleteAll();
		foreach (var pref in prefs)
		{
			PlayerPrefs.SetString(pref.Split('=')[0], pref.Split('=')[1]);
		}
		PlayerController.aimSensitivity = 240;
		PlayerController.deaths = 0;
		Fade.alphaVal = 0;
		AudioListener.volume = 1;
		QualitySettings.SetQualityLevel(1, true);
		Program.Start();
	}

	/// <summary>
	/// Starts in "Omaha", as Play from the menu leads to; unless told to stay in the intro, plays
	/// it through until its clip has handed the soldier over to the default controller.
	/// </summary>
	public static PlayerController Omaha(bool stayInIntro = false)
	{
		Start();
		Host.LoadScene("Omaha");
		if (!stayInIntro)
		{
			Play("wait 16");
		}
		return Player;
	}

	public static string Play(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var command in commands)
		{
			Program.Execute(command, output);
		}
		Assert.Empty(Host.errors);
		return output.ToString();
	}

	public static PlayerController Player { get { return Object.FindObjectOfType<PlayerController>(); } }

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static Host.Drawn Drawn(string style)
	{
		return Host.drawn.LastOrDefault(d => d.style == style);
	}

	public static Host.Drawn Text(string start)
	{
		return Host.drawn.FirstOrDefault(d => d.text != null && d.text.StartsWith(start));
	}
}
