/*
 * Starts the program with Game.Start, sometimes with prefs given as key=value strings, and checks
 * the menu through what Host recorded as drawn, PlayerPrefs and the menu's public fields.
 * Game.Drawn returns the latest drawing of a style, and Game.Text returns the first drawing whose
 * text starts with the given words. Most tests wait 9 s for the intro before acting, and joystick
 * tests hold an axis for 0.1 s and release it for 0.3 s to make one step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 1-7, 23, 26 and 27 in "Main Menu", and the rules they rest on.
/// </summary>
public class MainMenuTests
{
	[Fact]
	public void TitleIntroFadesTheLongTitleThenShowsTheMenuAndSetsFirstRunPrefs()
	{
		Game.Start();
		// At 3 s LongTitle must be mid-fade, with alpha between 0.1 and 0.9, and Play not yet
		// drawn; by 9 s every menu style is fully opaque.
		Game.Play("wait 3");
		Assert.InRange(Game.Drawn("LongTitle").color.a, 0.1f, 0.9f);
		Assert.Null(Game.Drawn("Play"));
		Game.Play("wait 6");
		foreach (var style in new[] { "Title", "Play", "Options", "Quit", "Medals", "FirstLocked", "SixthLocked" })
		{
			Assert.Equal(1f, Game.Drawn(style).color.a);
		}
		Assert.Equal(1f, Game.Text("Music").color.a);
		Assert.Equal(0f, Game.Drawn("Black").color.a);
		Assert.Equal("VHigh", PlayerPrefs.GetString("Detail"));
		Assert.Equal("0", PlayerPrefs.GetString("Deaths"));
		Assert.Equal("True", PlayerPrefs.GetString("HasPlayed"));
	}

	[Fact]
	public void PlayShowsTheLoadingScreenThenLoadsOmaha()
	{
		Game.Start();
		Game.Play("wait 9", "click Play", "wait 0.5");
		// Exactly one drawn style may start with Loading once those starting LoadingB or LoadingF
		// are set aside; the fill is then measured twice, 0.3 s apart, and must have widened.
		Assert.StartsWith("Loading", Host.drawn.Single(d => d.style.StartsWith("Loading") && !d.style.StartsWith("LoadingB") && !d.style.StartsWith("LoadingF")).style);
		float fill = Game.Drawn("LoadingFill").rect.Value.width;
		Game.Play("wait 0.3");
		Assert.True(Game.Drawn("LoadingFill").rect.Value.width > fill);
		Game.Play("wait 3");
		Assert.Equal("Omaha", SceneManager.GetActiveScene().name);
		Assert.NotNull(Game.Player);
	}

	[Fact]
	public void OptionsSetDetailAndQualityAndBackHidesTheSoldiers()
	{
		Game.Start();
		Game.Play("wait 9", "click Options", "wait 0.1");
		Assert.True(GameObject.Find("Soldier1").activeSelf);
		Game.Play("click LowOff", "wait 0.1");
		Assert.Equal("Low", PlayerPrefs.GetString("Detail"));
		Assert.NotNull(Game.Drawn("LowOn"));
		var lods = GameObject.Find("Detail").GetComponent<DetailSetting>().LOD12345;
		Assert.Equal(new[] { false, false, false, true, true }, lods.Select(l => l.activeSelf));
		// Clicking HighOff with the extra argument 2 must set the quality level to 2 and still
		// leave the Detail pref at Low.
		Game.Play("click HighOff 2", "wait 0.1");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal("Low", PlayerPrefs.GetString("Detail"));
		Game.Play("click Back", "wait 0.1");
		Assert.Null(GameObject.Find("Soldier1"));
		Assert.Null(Game.Drawn("Back"));
	}

	[Fact]
	public void MedalsShowLockedAndUnlockedAndTheScreenShowsEarnedDescriptions()
	{
		// Each character of MedalsWon is one medal flag, so 100000 unlocks only the first medal.
		Game.Start("MedalsWon=100000");
		Game.Play("wait 9");
		Assert.NotNull(Game.Drawn("FirstUnlocked"));
		Assert.NotNull(Game.Drawn("SecondLocked"));
		Game.Play("click Label", "wait 0.1");
		Assert.NotNull(Game.Drawn("MedalsTitle"));
		Assert.Equal("Reach the end\nof the landing\n", Game.Drawn("FirstUnlocked").text);
		Game.Play("click Back", "wait 0.1");
		Assert.NotNull(Game.Drawn("Play"));
	}

	[Fact]
	public void MedalArrayOfTwoIsReplacedWithSixUnearned()
	{
		// A saved string with only two flags is not padded: it must be rewritten as six zeros,
		// which drops the two earned flags.
		Game.Start("MedalsWon=11");
		Game.Play("wait 0.1");
		Assert.Equal("000000", PlayerPrefs.GetString("MedalsWon"));
		Assert.Equal(6, MainMenu.medalsEarned.Length);
	}

	[Fact]
	public void QuitEndsTheGame()
	{
		Game.Start();
		Game.Play("wait 9", "click Quit", "wait 0.1");
		Assert.True(Host.quit);
	}

	[Fact]
	public void JoystickMovesTheSelectionPressesOnReleaseAndCrouchGoesBack()
	{
		Game.Start();
		Game.Play("joystick on", "wait 9");
		Assert.NotNull(Game.Drawn("ASelect"));
		Game.Play("wait 1.1", "axis MovementY -1", "wait 0.1", "axis MovementY 0", "wait 0.3");
		Assert.Equal(0.5f, Game.Drawn("Options").color.r);
		Game.Play("press Action", "wait 0.1");
		Assert.NotNull(Game.Drawn("OptionsPressed"));
		Game.Play("release Action", "wait 0.1");
		Assert.NotNull(Game.Drawn("BBack"));
		Game.Play("axis MovementX -1", "wait 0.1", "axis MovementX 0", "wait 0.3");
		Assert.Equal("High", PlayerPrefs.GetString("Detail"));
		Game.Play("press Crouch", "wait 0.1");
		Assert.NotNull(Game.Drawn("ASelect"));
		Game.Play("axis MovementX 1", "wait 0.1", "axis MovementX 0", "wait 0.3", "press Action", "wait 0.1", "release Action", "wait 0.1");
		Assert.NotNull(Game.Drawn("MedalsTitle"));
		Game.Play("axis MovementX -1", "wait 0.1", "axis MovementX 0", "wait 0.3");
		Assert.Equal("High", PlayerPrefs.GetString("Detail"));
	}

	[Fact]
	public void SelectionWrapsAtBothEndsOfTheMenuAndTheOptions()
	{
		Game.Start();
		// One +Y step must highlight Quit, with red 0.5, while in the joystick test a -Y step
		// reached Options, so +Y and -Y move opposite ways around the list.
		Game.Play("joystick on", "wait 10.1", "axis MovementY 1", "wait 0.1", "axis MovementY 0", "wait 0.3");
		Assert.Equal(0.5f, Game.Drawn("Quit").color.r);
		var menu = Object.FindObjectOfType<MainMenu>();
		menu.showingOptions = true;
		Game.Play("axis MovementY -1", "wait 0.1", "axis MovementY 0", "wait 0.3");
		Assert.Equal(0, menu.buttonSelected);
		// With the index set to 4 by hand, one step right wraps to 0, which must save VLow, so 0
		// is the VLow end of the detail list.
		menu.detailSettingSelected = 4;
		Game.Play("axis MovementX 1", "wait 0.1", "axis MovementX 0", "wait 0.3");
		Assert.Equal(0, menu.detailSettingSelected);
		Assert.Equal("VLow", PlayerPrefs.GetString("Detail"));
	}

	[Fact]
	public void EndOfGameTypesTheCasualtiesEarnsMedalsAndReturnsToTheMenuKeepingKillsAndMedals()
	{
		Game.Start("Finished=True", "Kills=7", "Detail=Low");
		Game.Play("wait 2");
		Assert.Null(GameObject.Find("MainMenu"));
		Assert.NotNull(Game.Text("The casualties"));
		Assert.Equal(new[] { true, true }, MainMenu.medalsEarned.Take(2));
		Game.Play("wait 12");
		Assert.NotNull(Game.Text("These casualties"));
		Assert.InRange(GameObject.Find("EndCamera").transform.position.x, 40f, 60f);
		// At 25 s in all, Kills stays 7 and the first two medal flags are set, but Detail has gone
		// from the preset Low back to VHigh and Finished is deleted.
		Game.Play("wait 13");
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Equal(7, PlayerPrefs.GetInt("Kills"));
		Assert.Equal("110000", PlayerPrefs.GetString("MedalsWon"));
		Assert.False(PlayerPrefs.HasKey("Finished"));
		Assert.Equal("VHigh", PlayerPrefs.GetString("Detail"));
	}

	[Fact]
	public void MedalBannerAndProgressSavedFadeInAndOut()
	{
		Game.Start();
		Game.Play("wait 0.1");
		Object.FindObjectOfType<FadeGUI>().ShowMedal("First");
		Game.Play("send FadeGUI ShowSaving", "wait 1.1");
		Assert.Equal(1f, Game.Drawn("Medal Earned").color.a);
		Assert.Equal(1f, Game.Drawn("FirstUnlocked").color.a);
		Assert.Equal(1f, Game.Text("Progress saved").color.a);
		Game.Play("wait 3");
		Assert.Equal(0f, Game.Drawn("Medal Earned").color.a);
		Assert.Equal(0f, Game.Text("Progress saved").color.a);
	}

	[Fact]
	public void DetailSettingAppliesTheSavedLevelAtItsStart()
	{
		Game.Start("Detail=VLow", "HasPlayed=True");
		Game.Play("wait 0.1");
		var lods = GameObject.Find("Detail").GetComponent<DetailSetting>().LOD12345;
		// VLow leaves only the last of the five objects active, one fewer than Low leaves in the
		// options test.
		Assert.Equal(new[] { false, false, false, false, true }, lods.Select(l => l.activeSelf));
	}

	[Fact]
	public void LightsFollowTheShadowsPrefWhenFadeGUIStarts()
	{
		Game.Start("Shadows=True");
		Game.Play("wait 0.1");
		Assert.Equal(LightShadows.Hard, Game.Find<Light>("Light").shadows);
		// Calling Game.Start again deletes every pref and restarts the program, so this second run
		// sees only Shadows=False.
		Game.Start("Shadows=False");
		Game.Play("wait 0.1");
		Assert.Equal(LightShadows.None, Game.Find<Light>("Light").shadows);
	}
}
