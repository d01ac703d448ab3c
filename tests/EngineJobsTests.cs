/*
 * Sets the saved kill count to 14 and has touch 3 fire on Enemy1 for 7 s, so its death must bring
 * Kills to 15 with the third medal; also reads the music volume and clip over time after
 * ChangeMusic messages.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12 and 24: the kill count and the music crossfade, which rest on coroutines, Invoke and
/// Destroy.
/// </summary>
public class EngineJobsTests
{
	[Fact]
	public void ShotEnemyDiesCountsTheKillAndTheFifteenthEarnsMedalThird()
	{
		Game.Omaha();
		PlayerPrefs.SetInt("Kills", 14);
		Game.Play("touch 3 1200 230", "wait 7", "lift 3", "wait 0.5");
		Assert.Null(GameObject.Find("Enemy1"));
		Assert.NotNull(GameObject.Find("DeadEnemy(Clone)"));
		Assert.Equal(15, PlayerPrefs.GetInt("Kills"));
		Assert.True(MainMenu.medalsEarned[2]);
		// Each digit is one medal flag, first medal first, so only index 2 is set.
		Assert.Equal("001000", PlayerPrefs.GetString("MedalsWon"));
		Assert.Contains("Box ThirdUnlocked", Game.Play("gui"));
	}

	[Fact]
	public void ChangeMusicFadesOutThenUpOnTheNewSongAndTenLeavesItSilent()
	{
		Game.Start();
		var music = Game.Find<AudioSource>("Music");
		Game.Play("send Music ChangeMusic 1", "wait 1.04");
		Assert.InRange(music.volume, 0f, 0.03f);
		Assert.Equal("Song2", music.clip.name);
		Game.Play("wait 1");
		Assert.Equal(0.6f, music.volume);
		Game.Play("send Music ChangeMusic 10", "wait 2.5");
		Assert.Equal(0f, music.volume);
		Assert.Equal("Song2", music.clip.name);
	}
}
