/*
 * Tests shooting with pooled bullets. One hit kills an enemy, returns the bullet to objectPool,
 * counts a kill and shows a pooled splatter that deactivates after about 4 s. A spawner ignores
 * bullets until it has spawned, then loses one health per hit and gets a "Spawner Health" canvas
 * above it. At zero health the spawner is destroyed along with its bar, leaving eight splatters.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;

public class ShootTests {
	static spawnerController Spawner(string lead) {
		return Game.All<spawnerController>().First(s => s.transform.parent.gameObject.name == lead);
	}

	/// <summary>
	/// Counts splatters currently active in the pool.
	/// </summary>
	static int Splatters() { return objectPool.S.enemyDeath.Count(g => g.activeInHierarchy); }

	static void ClearEnemies() {
		foreach (enemy e in Game.All<enemy>())
			e.clearScreen(e);
	}

	[Fact]
	public void ABulletKillsAnEnemyWithAPooledSplatterThatCleansUp() {
		Program play = Game.Started();
		spawnerController spawner = Spawner("SectionLead_Kick");
		spawner.Spawn();
		enemy bat = enemy.enemies.Single();
		bat.transform.position = new Vector3(0f, 0f, 8f);
		play.Run("aim 0 8", "hold Fire1", "wait 0.02", "release Fire1");
		GameObject bullet = objectPool.S.bullets.Single(b => b.activeInHierarchy);
		play.Run("wait 0.25");
		Assert.True(bat == null);
		Assert.False(bullet.activeInHierarchy);
		Assert.Empty(enemy.enemies);
		Assert.Equal(1, PlayerController.S.killCount);
		GameObject splatter = objectPool.S.enemyDeath.Single(g => g.activeInHierarchy);
		// The blood flies away from the tank, along +z faster than 6.
		Assert.All(splatter.GetComponentsInChildren<enemyBlood>(), b => Assert.True(b.GetComponent<Rigidbody>().velocity.z > 6f));
		play.Run("wait 4.3");
		Assert.False(splatter.activeInHierarchy);
	}

	[Fact]
	public void ASpawnerTakesNoHarmUntilItHasSpawnedThenOneABulletWithAHealthBar() {
		Program play = Game.Started();
		spawnerController spawner = Spawner("SectionLead_Kick");
		spawner.transform.position = new Vector3(0f, 1f, 10f);
		// Half a second of fire before Spawn leaves health at 100 and creates no bar.
		play.Run("aim 0 10", "hold Fire1", "wait 0.5", "release Fire1", "wait 0.5");
		Assert.Equal(100, spawner.health);
		Assert.DoesNotContain(Game.All<Canvas>(), c => c.gameObject.name == "Spawner Health");

		spawner.Spawn();
		ClearEnemies();
		play.Run("hold Fire1", "wait 0.02", "release Fire1", "wait 0.5");
		Assert.Equal(99, spawner.health);
		Canvas bar = Game.All<Canvas>().Single(c => c.gameObject.name == "Spawner Health");
		Assert.Equal(99f, bar.GetComponentInChildren<Slider>().value);
		// The bar sits 2.5 above the spawner at (0, 1, 10).
		Assert.Equal(new Vector3(0f, 3.5f, 10f), bar.transform.position);
		Assert.Single(objectPool.S.bloodSpray, g => g.activeInHierarchy);
		// Holding fire for 0.2 s lands three more hits, taking health from 99 to 96.
		play.Run("hold Fire1", "wait 0.2", "release Fire1", "wait 0.5");
		Assert.Equal(96, spawner.health);
		Assert.Equal(96f, bar.GetComponentInChildren<Slider>().value);
	}

	[Fact]
	public void ASpawnerAtNoHealthIsDestroyedWithEightSplatters() {
		Program play = Game.Started();
		spawnerController spawner = Spawner("SectionLead_Kick");
		spawner.transform.position = new Vector3(0f, 1f, 10f);
		spawner.Spawn();
		ClearEnemies();
		play.Run("aim 0 10", "hold Fire1", "wait 0.02", "release Fire1", "wait 0.5");
		Canvas bar = Game.All<Canvas>().Single(c => c.gameObject.name == "Spawner Health");
		// Health is set to 1 only after the first hit has made the bar, so the next hit brings it
		// to zero.
		spawner.health = 1;
		play.Run("hold Fire1", "wait 0.02", "release Fire1", "wait 0.5");
		Assert.True(spawner == null);
		Assert.True(bar == null);
		Assert.Equal(8, Splatters());
	}
}
