/*
 * Drives a scripted game session for each fact through the Game and Host helpers. Game.Omaha loads
 * the level and returns the player, and Game.Play feeds timed touch, joystick, key and click
 * commands. The asserts then read the player, gun, entities, drawn GUI items and post-processing
 * to check movement, shooting, damage, aiming, weapon switching and the sanity and health effects.
 * PlayerController.aimSensitivity and PlayerController.mentalHealth are read as statics rather
 * than through the player instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Jobs 8-16: the soldier in "Omaha", and the rules they rest on.
/// </summary>
public class SoldierTests
{
	[Fact]
	public void IntroTypesANameOverBlackFadesInOpensTheMementoAndHandsOver()
	{
		// Staying in the intro lets the test follow its timeline: black and a typed label at 1.5
		// s, faded out by 8.5 s, and the memento opened by 12.1 s.
		var player = Game.Omaha(stayInIntro: true);
		Game.Play("wait 1.5");
		Assert.Equal(1f, Game.Drawn("Black").color.a);
		Assert.NotEmpty(Game.Drawn("label").text.Trim());
		Game.Play("wait 7");
		Assert.Equal(0f, Game.Drawn("Black").color.a);
		Assert.NotNull(GameObject.Find("Compass"));
		Assert.False(player.lookingAtMemento);
		Game.Play("wait 3.6");
		Assert.True(player.lookingAtMemento);
		Assert.True(player.handAnim.GetBool("ShouldLookAtMemento"));
		Game.Play("wait 4");
		// Game.Player is read again here rather than through the local, so the handover is checked
		// on whatever Game.Player holds once the intro ends.
		Assert.Equal("DefaultController", Game.Player.handAnim.runtimeAnimatorController.name);
		Assert.Equal(5, Game.Player.moveSpeed);
		Assert.Equal(0, Game.Player.yAngle);
	}

	[Fact]
	public void TouchAndJoystickMoveAndTurnThePlayerOnTheGround()
	{
		var player = Game.Omaha();
		var start = player.transform.position;
		Game.Play("touch 1 200 200", "drag 1 200 300", "wait 1", "lift 1", "wait 0.1");
		// A 100 px upward drag held for 1 s should cover about 5 units along z, which matches the
		// moveSpeed of 5 asserted at the end of the intro.
		Assert.InRange(player.transform.position.z - start.z, 4.5f, 5.5f);
		Assert.Equal(start.y, player.transform.position.y, 3);
		Game.Play("touch 2 900 300", "drag 2 1000 300", "wait 0.1", "lift 2");
		// A 100 px sideways drag on the right half of the screen turns the player by 18.75
		// degrees, which is 0.1875 degrees per pixel.
		Assert.Equal(18.75f, player.xAngle, 2);
		start = player.transform.position;
		Game.Play("joystick on", "axis MovementX 1", "axis AimX 1", "wait 0.5", "axis MovementX 0", "axis AimX 0");
		Assert.True(player.transform.position.x > start.x + 1);
		// With AimX held at 1 for 0.5 s, the expected yaw grows by 25 × 2.4 = 60 degrees on top of
		// the earlier 18.75.
		Assert.Equal(18.75f + 25 * 2.4f, player.xAngle, 2);
	}

	[Fact]
	public void StickIgnoresADragInsideItsDeadZoneSlowsAFullDiagonalAndPitchStaysInRange()
	{
		var player = Game.Omaha();
		var start = player.transform.position;
		Game.Play("touch 1 200 200", "drag 1 210 210", "wait 0.5", "lift 1");
		// A 10 px drag must leave the position exactly unchanged.
		Assert.Equal(start, player.transform.position);
		Game.Play("touch 1 200 200", "drag 1 400 400", "wait 1", "lift 1");
		// A full diagonal held for 1 s should land between 3.2 and 3.6 along z, which is less than
		// the 5 units a straight drag gives.
		Assert.InRange(player.transform.position.z - start.z, 3.2f, 3.6f);
		Game.Play("touch 2 900 100", "drag 2 900 700", "wait 0.1", "lift 2");
		// A long downward drag and a joystick push the opposite way should pin yAngle to the
		// negative and then the positive upDownRange.
		Assert.Equal(-player.upDownRange, player.yAngle);
		Game.Play("joystick on", "axis AimY -1", "wait 1", "axis AimY 0");
		Assert.Equal(player.upDownRange, player.yAngle);
	}

	[Fact]
	public void FireShootsBulletsAndAnEmptyMagazineReloads()
	{
		var player = Game.Omaha();
		Game.Play("touch 3 1200 230", "wait 0.1");
		// One shot takes the magazine from 30 to 29, and the GUI dump shows the reserve as
		// infinite.
		Assert.Contains("\"29 / ∞\"", Game.Play("gui"));
		Assert.NotNull(GameObject.Find("Bullet(Clone)"));
		player.currentGun.currentAmmoInMag = 1;
		Game.Play("wait 1.2");
		Assert.Equal(0, player.currentGun.currentAmmoInMag);
		Game.Play("lift 3", "wait 1.5");
		// After the finger lifts, 1.5 s is enough for the empty magazine to be refilled and for
		// the Reloading flag to clear.
		Assert.Equal(30, player.currentGun.currentAmmoInMag);
		Assert.False(player.handAnim.GetBool("Reloading"));
	}

	[Fact]
	public void GunSharesOneCooldownAndCannotShootEmptyOrReloading()
	{
		var gun = Game.Omaha().currentGun;
		gun.Shoot();
		gun.Shoot();
		// Two Shoot calls in the same frame use only one round, because the second call falls
		// inside the cooldown.
		Assert.Equal(29, gun.currentAmmoInMag);
		Game.Play("wait 1");
		gun.Shoot();
		Assert.Equal(28, gun.currentAmmoInMag);
		Game.Play("wait 1");
		gun.reloading = true;
		Assert.False(gun.CanShoot());
		// While reloading is true, the gun can neither shoot nor start another reload.
		Assert.False(gun.ShouldReload());
		gun.ReloadAmmo();
		gun.currentAmmoInMag = 0;
		Assert.False(gun.CanShoot());
		Assert.True(gun.ShouldReload());
	}

	[Fact]
	public void BulletsHurtEnemiesWithBloodAndHitSandWithTheSandEffect()
	{
		Game.Omaha();
		Game.Play("touch 3 1200 230", "wait 0.5", "lift 3");
		// Half a second of fire takes Enemy1 from its starting 10 health down to 8, and it marks
		// the kill as the player's.
		Assert.Equal(8, Game.Find<Entity>("Enemy1").health);
		Assert.NotNull(GameObject.Find("Blood(Clone)"));
		Assert.True(Game.Find<Entity>("Enemy1").playersKill);
		// Dragging upward pitches the aim toward the ground, so the next burst hits sand instead.
		Game.Play("touch 2 900 400", "drag 2 900 200", "wait 0.1", "lift 2", "wait 1");
		Game.Play("touch 3 1200 230", "wait 0.5", "lift 3");
		Assert.NotNull(GameObject.Find("SandHit(Clone)"));
		Assert.Null(GameObject.Find("Bullet(Clone)"));
	}

	/// <summary>
	/// Spawns the current gun's bullet prefab facing from the start point toward the target and
	/// pushes it forward with a force of 7000. It then waits 0.5 s so the hit can resolve before
	/// the caller asserts.
	/// </summary>
	static void Fire(Vector3 from, Vector3 to)
	{
		var bullet = Object.Instantiate(Game.Player.currentGun.bullet, from, Quaternion.LookRotation(to - from));
		bullet.AddForce(bullet.transform.forward * 7000);
		Game.Play("wait 0.5");
	}

	[Fact]
	public void BulletPicksTheEffectByTagAndADisabledEntityTakesNothing()
	{
		Game.Omaha();
		// This ray dips toward a water surface on the left, and the next one runs level into metal
		// on the right.
		Fire(new Vector3(-20, 3, 0), new Vector3(-20, 2.5f, 10));
		Fire(new Vector3(20, 3, 0), new Vector3(20, 3, 10));
		Assert.NotNull(GameObject.Find("WaterHit(Clone)"));
		Assert.NotNull(GameObject.Find("MetalHit(Clone)"));
		var enemy = Game.Find<Entity>("Enemy1");
		enemy.enabled = false;
		Fire(new Vector3(0, 3, 10), enemy.transform.position);
		// A disabled Entity keeps its full 10 health, and no blood spawns where the bullet hits
		// it.
		Assert.Equal(10, enemy.health);
		Assert.Null(GameObject.Find("Blood(Clone)"));
		Assert.Null(GameObject.Find("Bullet(Clone)"));
	}

	[Fact]
	public void EntityHealthStopsAtZeroAndItDiesOnlyOnce()
	{
		Game.Omaha();
		var enemy = Game.Find<Entity>("Enemy1");
		var at = enemy.transform.position;
		enemy.TakeDamage(25);
		// 25 damage against 10 health clamps the health at 0 rather than letting it go negative.
		Assert.Equal(0, enemy.health);
		enemy.playersKill = true;
		enemy.TakeDamage(2);
		Game.Play("wait 0.1");
		Assert.Null(GameObject.Find("Enemy1"));
		// Setting playersKill after the enemy is already dead does not count a kill, and the extra
		// damage does not make a second corpse.
		Assert.Equal(0, PlayerPrefs.GetInt("Kills"));
		// Only corpses where Enemy1 stood count: the spawner's blasts may kill Enemy2 in the same frames.
		Assert.Equal(1, Host.Objects.Count(g => g.name == "DeadEnemy(Clone)" && g.transform.position == at));
	}

	[Fact]
	public void AimZoomsWithoutSpreadAndStandAndCrouchMoveTheCamera()
	{
		var player = Game.Omaha();
		var camera = player.cam.GetComponent<Camera>();
		Game.Play("click Aim", "wait 0.1");
		Assert.Equal(30, camera.fieldOfView);
		// Aiming halves the field of view from 60 to 30 and removes bullet spread, and aiming
		// again restores both.
		Assert.Equal(0, player.currentGun.bulletSpread);
		Game.Play("click Aim", "wait 0.1");
		Assert.Equal(60, camera.fieldOfView);
		Assert.Equal(1, player.currentGun.bulletSpread);
		Game.Play("click Stand", "wait 0.1");
		Assert.Equal(0, player.cam.localPosition.y);
		Game.Play("click Crouch", "wait 0.1");
		Assert.Equal(0.5f, player.cam.localPosition.y);
	}

	[Fact]
	public void SniperAimLooksThroughTheScopeAtLowSensitivity()
	{
		var player = Game.Omaha();
		var camera = player.cam.GetComponent<Camera>();
		Game.Play("click DownArrow", "wait 0.1", "click springfield", "wait 0.1", "click Aim", "wait 0.5");
		Assert.Equal(60, camera.fieldOfView);
		Assert.NotNull(Game.Drawn("Zoom"));
		// The sniper keeps the field of view at 60 and shows a drawn Zoom overlay instead. It
		// drops the shared aim sensitivity from 240 to 20 while scoped.
		Assert.Equal(20, PlayerController.aimSensitivity);
		Game.Play("click Aim", "wait 0.5");
		Assert.Null(Game.Drawn("Zoom"));
		Assert.Equal(240, PlayerController.aimSensitivity);
	}

	[Fact]
	public void WeaponListShowsUsableGunsAndSwitchesGunAndAnimator()
	{
		var player = Game.Omaha();
		Game.Play("click Garand", "wait 0.1");
		// Each usable gun is drawn with a full 30 / ∞ count, in this order.
		Assert.Equal(new[] { "Garand", "Thompson", "springfield" }, Host.drawn.Where(d => d.text == "30 / ∞").Select(d => d.style));
		Game.Play("click Thompson", "wait 0.1");
		Assert.Equal("Thompson", player.currentGun.name);
		Assert.Equal("ThompsonController", player.handAnim.runtimeAnimatorController.name);
		Assert.True(player.handAnim.transform.GetChild(1).gameObject.activeSelf);
		Game.Play("joystick on", "press Weapon3", "wait 0.1");
		Assert.Equal("springfield", player.currentGun.name);
	}

	[Fact]
	public void MementoOpensAndLookingAtItRestoresTenSanityASecond()
	{
		var player = Game.Omaha();
		Game.Play("key H", "wait 0.1");
		float sanity = PlayerController.mentalHealth;
		Game.Play("click Brain", "wait 0.1");
		Assert.True(player.handAnim.GetBool("ShouldLookAtMemento"));
		Assert.False(player.handAnim.GetBool("IsLookingAtMemento"));
		Game.Play("wait 0.2");
		Assert.True(player.handAnim.GetBool("IsLookingAtMemento"));
		Game.Play("wait 1");
		// Looking at the memento for one second should restore about ten sanity.
		Assert.InRange(PlayerController.mentalHealth - sanity, 9f, 11f);
		player.maxMentalHealth = 30;
		Game.Play("wait 0.1");
		// Sanity is clamped to maxMentalHealth once that value is lowered.
		Assert.Equal(30, PlayerController.mentalHealth);
	}

	[Fact]
	public void HealthAndSanityDriveTheBarsInjuryVignetteAndOverlay()
	{
		var player = Game.Omaha();
		Game.Play("key Space", "wait 0.1");
		// One Space press shrinks the health bar to 288 px wide and brings up the injury overlay
		// at a vignette of 0.4.
		Assert.Equal(288, Host.drawn.First(d => d.style == "HealthBar").rect.Value.width);
		Assert.NotNull(Game.Drawn("Injury"));
		Assert.Equal(0.4f, player.postProcess.vignette.settings.intensity);
		for (int i = 0; i < 6; i++)
		{
			Game.Play("key Space", "key H", "wait 0.1");
		}
		// The expected vignette here is 1 − 30 / (100 / 1.75) = 1 − 0.525 = 0.475, which is driven
		// by low sanity.
		Assert.Equal(1 - 30 / (100 / 1.75f), player.postProcess.vignette.settings.intensity, 4);
		Assert.Equal(0.7f, player.postProcess.vignette.settings.color.r, 4);
		Game.Play("wait 2");
		Assert.True(player.GetComponentInChildren<ScreenOverlay>().intensity > 0.4f);
		Assert.True(AudioListener.volume < 1);
	}
}
