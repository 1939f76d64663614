/*
 * Tests the flamethrower held on Fire2. It burns every enemy in its reach into pooled smoke, and
 * it needs fuel to light and to stay lit. Fuel recharges up to a maximum, and the flame relights
 * only on a fresh press.
 */
using System.Linq;
using Xunit;
using UnityEngine;

public class FlameTests {
	static bool Lit() { return gunController.S.flameThrower.activeSelf; }

	[Fact]
	public void Fire2BurnsEveryEnemyInTheFlameWithAPooledSmoke() {
		Program play = Game.Started();
		// Three enemies stand a few units ahead, within the flame aimed straight forward.
		enemy[] burning = { Enemies.Put(0f, 3f), Enemies.Put(1f, 3.5f), Enemies.Put(-1f, 2.5f) };
		play.Run("aim 0 20", "hold Fire2", "wait 0.1");
		Assert.True(Lit());
		Assert.All(burning, e => Assert.True(e == null));
		Assert.Equal(3, PlayerController.S.killCount);
		// Each kill shows one pooled fire-death object, and all of them switch off within a
		// second.
		Assert.Equal(3, objectPool.S.fireDeath.Count(g => g.activeInHierarchy));
		Assert.Empty(enemy.enemies);
		play.Run("wait 1");
		Assert.Equal(0, objectPool.S.fireDeath.Count(g => g.activeInHierarchy));
	}

	[Fact]
	public void TheFlameLightsOnlyWithASecondOfFuel() {
		Program play = Game.Started();
		// 100 fuel is the least that lights the flame here. 99 does not.
		PlayerController.S.currentFuel = 99f;
		play.Run("hold Fire2", "wait 0.1");
		Assert.False(Lit());
		play.Run("release Fire2", "wait 0.02");
		PlayerController.S.currentFuel = 100f;
		play.Run("hold Fire2", "wait 0.02");
		Assert.True(Lit());
	}

	[Fact]
	public void FuelBurnsLessTheRechargeAndRefillsToTheMaximum() {
		Program play = Game.Started();
		play.Run("hold Fire2", "wait 1");
		// The expected values give a net loss of 95 per second while lit and a gain of 5 per
		// second after release. Starting from 998, the fuel stops at the maximum of 1000.
		Assert.Equal(905f, PlayerController.S.currentFuel, 1f);
		play.Run("release Fire2", "wait 1");
		Assert.False(Lit());
		Assert.Equal(910f, PlayerController.S.currentFuel, 1f);
		PlayerController.S.currentFuel = 998f;
		play.Run("wait 1");
		Assert.Equal(1000f, PlayerController.S.currentFuel);
	}

	[Fact]
	public void RunningOutOfFuelPutsTheFlameOutUntilFire2IsPressedAgain() {
		Program play = Game.Started();
		PlayerController.S.currentFuel = 100f;
		play.Run("hold Fire2", "wait 1.2");
		Assert.False(Lit());
		PlayerController.S.currentFuel = 500f;
		// Refilling while Fire2 stays held does not relight the flame. Only releasing and pressing
		// again does.
		play.Run("wait 0.5");
		Assert.False(Lit());
		play.Run("release Fire2", "wait 0.02", "hold Fire2", "wait 0.02");
		Assert.True(Lit());
	}
}
