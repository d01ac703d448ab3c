/*
 * Drives the Omaha scene through Game.Omaha and command strings passed to Game.Play, then checks
 * health, the static sensitivity and death count, PlayerPrefs, what Host recorded as drawn, and
 * which objects GameObject.Find still returns. Without stayInIntro, 16 s of intro have already
 * played before a test's first command. Waits add up within a test, so each assert holds at the
 * sum of the waits before it. Game.Play also fails the test as soon as Host has logged an error.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 17-22 and 25 in "Omaha", and the rules they rest on.
/// </summary>
public class BattleTests
{
	[Fact]
	public void ExplosionsHurtEnemiesShakeTheSoldierAndBoomAllies()
	{
		var player = Game.Omaha(stayInIntro: true);
		Game.Play("wait 0.1");
		Assert.Equal(150, Game.Find<Entity>("Enemy2").health);
		Game.Play("wait 3.3");
		Assert.Equal(50, PlayerController.mentalHealth);
		Assert.Equal(0.15f, player.GetComponent<AudioSource>().volume);
		Assert.True(Game.Find<Allies>("Ally1").boomed);
		Assert.False(Game.Find<Allies>("Ally2").boomed);
		Assert.Null(GameObject.Find("Grenade"));
	}

	[Fact]
	public void ExplosionSparesEntitiesOfItsOwnSide()
	{
		Game.Omaha(stayInIntro: true);
		var enemy = Game.Find<Entity>("Enemy1");
		var explosion = Object.Instantiate(GameObject.Find("Grenade").GetComponent<Grenade>().explosion, enemy.transform.position, Quaternion.identity);
		explosion.tag = "Enemy";
		Game.Play("wait 0.1");
		Assert.Equal(10, enemy.health);
		// The second clone lands 8 units along x and the enemy is moved by the same 8, so the two
		// share a spot again; tagged Untagged, this explosion must remove Enemy1, while the
		// Enemy-tagged one left its health at 10.
		explosion = Object.Instantiate(explosion, enemy.transform.position + Vector3.right * 8, Quaternion.identity);
		explosion.tag = "Untagged";
		enemy.transform.position += Vector3.right * 8;
		Game.Play("wait 0.1");
		Assert.Null(GameObject.Find("Enemy1"));
	}

	[Fact]
	public void BlastThrowsTheSoldierWhoMovesAgainAtSpeedTwoAfterNineSeconds()
	{
		var player = Game.Omaha();
		var start = player.transform.position;
		Game.Play("send Player ReactToExplosion", "wait 1");
		Assert.Equal(0, PlayerController.aimSensitivity);
		Assert.Equal(0, player.moveSpeed);
		// At 9.5 s after the send, sensitivity must be back at the 240 that Game.Start set and
		// speed at 2, and the soldier must have been thrown over 5 units with its height kept to 2
		// decimals.
		Game.Play("wait 8.5");
		Assert.Equal(240, PlayerController.aimSensitivity);
		Assert.Equal(2, player.moveSpeed);
		Assert.True(Vector3.Distance(start, player.transform.position) > 5);
		Assert.Equal(start.y, player.transform.position.y, 2);
		Assert.Equal(-90, player.xAngle);
	}

	[Fact]
	public void DeathEarnsMedalFifthTypesTheDeadAndRespawnsAtTheNearestAlly()
	{
		var player = Game.Omaha();
		player.xAngle = 30;
		// Ten Space presses followed by 1.6 s of play must kill the soldier; medalsEarned counts
		// from zero, so index 4 is the fifth medal.
		Game.Play(Enumerable.Repeat("key Space", 10).Concat(new[] { "wait 1.6" }).ToArray());
		Assert.True(player.dead);
		Assert.True(MainMenu.medalsEarned[4]);
		Assert.NotNull(Game.Drawn("FifthUnlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("Deaths"));
		Assert.NotNull(GameObject.Find("Corpse(Clone)"));
		// The pattern wants two words, a line break, a year in the 1900s, a hyphen and then 1944,
		// for example "Ab Cd", a line break, and "1921 - 1944".
		Assert.Contains(Host.drawn, d => d.text != null && Regex.IsMatch(d.text, @"^\w+ \w+\n19\d\d - 1944$"));
		Game.Play("wait 5");
		Assert.Null(GameObject.Find("Ally1"));
		Assert.NotNull(GameObject.Find("Ally2"));
		var reborn = Game.Player;
		Assert.NotSame(player, reborn);
		Assert.False(reborn.dead);
		Assert.Equal(30, reborn.xAngle);
		Assert.Equal(player.gunsThatCanBeUsed, reborn.gunsThatCanBeUsed);
		Assert.Equal(3, reborn.transform.position.x, 0);
	}

	[Fact]
	public void EveryThirdDeathShowsARewardedAdAndResetsTheCount()
	{
		Game.Omaha();
		// A saved count of 1 makes this run's second death the third overall: the first death
		// raises the count to 2 with no ad, and the second must reset it to 0 and set
		// HasWatchedAd, while the static deaths, zeroed by Game.Start, counts this run's two.
		PlayerPrefs.SetInt("Deaths", 1);
		Game.Play(Enumerable.Repeat("key Space", 10).Concat(new[] { "wait 0.3" }).ToArray());
		Assert.Equal(2, PlayerPrefs.GetInt("Deaths"));
		Assert.NotEqual("True", PlayerPrefs.GetString("HasWatchedAd"));
		Game.Play("wait 8");
		Game.Play(Enumerable.Repeat("key Space", 10).Concat(new[] { "wait 0.3" }).ToArray());
		Assert.Equal(0, PlayerPrefs.GetInt("Deaths"));
		Assert.Equal("True", PlayerPrefs.GetString("HasWatchedAd"));
		Assert.Equal(2, PlayerController.deaths);
	}

	[Fact]
	public void WithNoRifleSpawnLeftTheSoldierStaysDead()
	{
		var player = Game.Omaha();
		// The death comes 8 s after the presses, which is longer than the 1.6 plus 5 s the death
		// test allows for a respawn, yet Game.Player must still be this same dead soldier.
		foreach (var spawn in GameObject.FindGameObjectsWithTag("RifleSpawn"))
		{
			Object.Destroy(spawn);
		}
		Game.Play(Enumerable.Repeat("key Space", 10).Concat(new[] { "wait 8" }).ToArray());
		Assert.Same(player, Game.Player);
		Assert.True(player.dead);
	}

	[Fact]
	public void CompassTurnsTowardTheNearestObjectiveAtEightyDegreesASecond()
	{
		var compass = Game.Omaha().GetComponentInChildren<Compass>();
		Assert.InRange(Mathf.DeltaAngle(compass.transform.eulerAngles.y, 0), -0.5f, 0.5f);
		GameObject.Find("Objective").transform.position = new Vector3(100, 3, 0);
		float last = compass.transform.eulerAngles.y;
		// Each Host.Frame is taken as 0.02 s, so 80 degrees a second allows at most 1.6 degrees a
		// frame, plus 0.01 slack, and no backward turn beyond 0.01. The 150 frames give 3 s, room
		// for up to 240 degrees, so the compass must have settled at about 90.
		for (int i = 0; i < 150; i++)
		{
			Host.Frame();
			Assert.InRange(Mathf.DeltaAngle(last, compass.transform.eulerAngles.y), -0.01f, 80 * 0.02f + 0.01f);
			last = compass.transform.eulerAngles.y;
		}
		Assert.InRange(last, 89f, 91f);
	}

	[Fact]
	public void WalkingIntoTheZoneDestroysAndActivatesItsObjects()
	{
		Game.Omaha();
		Game.Play("touch 1 200 200", "drag 1 200 300", "wait 1", "lift 1", "wait 0.1");
		Assert.NotNull(GameObject.Find("Barbed Wire"));
		Game.Play("touch 1 200 200", "drag 1 200 300", "wait 0.5", "lift 1", "wait 0.1");
		Assert.Null(GameObject.Find("Barbed Wire"));
		Assert.NotNull(GameObject.Find("Reinforcements"));
	}

	[Fact]
	public void PauseStopsTimeSetsSensitivityAndQuitsToTheMenu()
	{
		var player = Game.Omaha();
		Game.Play("touch 1 200 200", "drag 1 200 300", "wait 0.2", "click Pause", "wait 0.1");
		var held = player.transform.position;
		Game.Play("wait 1");
		Assert.Equal(held, player.transform.position);
		Assert.Equal(0, Time.timeScale);
		Game.Play("slide 100", "wait 0.1", "click Continue", "wait 0.5");
		Assert.Equal(100, PlayerController.aimSensitivity);
		// The touch has not been lifted yet, so once Continue resumes play the soldier walks on
		// and must gain more than 1 unit of z within 0.5 s.
		Assert.True(player.transform.position.z > held.z + 1);
		Game.Play("lift 1", "click Pause", "wait 0.1", "click Quit", "wait 2");
		Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void JoystickPauseWrapsTheSelectionAndClampsSensitivity()
	{
		var player = Game.Omaha();
		var pause = player.GetComponent<Pause>();
		Game.Play("joystick on", "press Pause", "wait 0.1");
		Assert.True(pause.paused);
		// Each axis pulse is held 0.1 s and then released for 0.3 s, so it counts as one step. One
		// step up gives 2 and two steps down give 1, which fits three entries that wrap, if the
		// selection starts at 0.
		Game.Play("axis MovementY 1", "wait 0.1", "axis MovementY 0", "wait 0.3");
		Assert.Equal(2, pause.buttonSelected);
		Game.Play("axis MovementY -1", "wait 0.1", "axis MovementY 0", "wait 0.3", "axis MovementY -1", "wait 0.1", "axis MovementY 0", "wait 0.3");
		Assert.Equal(1, pause.buttonSelected);
		Game.Play("axis MovementX 1", "wait 3", "axis MovementX 0");
		Assert.Equal(480, PlayerController.aimSensitivity);
		Game.Play("axis MovementX -1", "wait 6", "axis MovementX 0");
		Assert.Equal(40, PlayerController.aimSensitivity);
	}

	[Fact]
	public void HandAnimationEventsDoWhatTheirBodiesSay()
	{
		var player = Game.Omaha();
		var hands = player.handAnim.GetComponent<HandAnimEvents>();
		var thompson = hands.thompson;
		Game.Play("send Hands SetGun 2", "send Hands StartReload", "send Hands PlayReloadSound 1", "send Hands DeactivateSniper", "send Hands DestroyThompson",
			"send Hands DestroyOtherAmmo", "send Hands GetRidOfBomb", "send Hands MoveBox", "send Hands MoveBody", "send Hands ActivateZoom 0", "send Hands DeactivateCam", "send Hands MoveCameraDown", "wait 0.3");
		Assert.Equal("springfield", player.currentGun.name);
		Assert.True(player.handAnim.GetBool("Reloading"));
		Assert.Contains("Hands: MagIn", Game.Play("sounds"));
		Assert.False(hands.sniper.activeSelf);
		// The check uses the overloaded ==, which treats a destroyed object as null even though
		// the local still holds the reference; Assert.Null would see the live object instead.
		Assert.True(thompson == null);
		Assert.Null(GameObject.Find("OtherAmmoBox"));
		Assert.Null(GameObject.Find("Bomb"));
		Assert.Null(GameObject.Find("AmmoBox"));
		Assert.True(player.aimingDownSight);
		Assert.Equal(20, PlayerController.aimSensitivity);
		Assert.False(hands.cam.enabled);
		Assert.Equal(new Vector3(0, 0.5f, 0.1f), player.cam.localPosition);
		var torso = GameObject.Find("Torso");
		Assert.True(torso.transform.position.y < 2.5f);
		Game.Play("send Hands StopReload", "send Hands ActivateZoom 1", "send Hands ActivateCam", "wait 3");
		Assert.False(player.handAnim.GetBool("Reloading"));
		Assert.False(player.aimingDownSight);
		Assert.True(hands.cam.enabled);
		Assert.True(torso.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(2, torso.transform.position.y, 2);
		// SortIt must hand over to a new PlayerController within 0.6 s, and the new one keeps
		// springfield, the gun that SetGun 2 chose.
		Game.Play("send Hands SortIt", "wait 0.6");
		Assert.NotSame(player, Game.Player);
		Assert.Equal("springfield", Game.Player.currentGun.name);
	}
}
