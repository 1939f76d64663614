/*
 * Tests enemy movement and contact, and the player's death. Enemies made by Enemies.Put steer
 * toward the tank at a height and speed set by the lead given, a bat by default. An enemy within
 * two units hurts the tank once per period and tints it blue. The boid manager targets the tank's
 * position flattened to y 0. DeathTests check that at zero health every enemy is cleared and the
 * tank respawns at the checkpoint with full health, keeping kills and nukes and counting one
 * death.
 */
using Xunit;
using UnityEngine;

public class SwarmTests {
	/// <summary>
	/// Height is dropped so bats flying at 0.8 are measured on the ground like spiders.
	/// </summary>
	static float Away(enemy e) {
		Vector3 d = e.transform.position - PlayerController.S.transform.position;
		d.y = 0f;
		return d.magnitude;
	}

	[Fact]
	public void BatsSpidersAndInchersHeadForTheTankAtTheirOwnHeightsAndSpeeds() {
		Program play = Game.Started();
		// Each starts 15 units away and closes by about its speed in 1 s: 15 − 5.75 = 9.25 for the
		// bat, 15 − 4.25 = 10.75 for the spider, 15 − 2 = 13 for the incher.
		enemy bat = Enemies.Put(15f, 0f), spider = Enemies.Put(-15f, 0f, "SectionLead_Clap"), incher = Enemies.Put(0f, 15f, "SectionLead_HiHat");
		play.Run("wait 1");
		Assert.Equal(0.8f, bat.transform.position.y);
		Assert.Equal(0f, spider.transform.position.y);
		Assert.Equal(0.25f, incher.transform.position.y);
		Assert.Equal(5.75f, bat.velocity.magnitude, 0.01f);
		Assert.Equal(4.25f, spider.velocity.magnitude, 0.01f);
		Assert.Equal(2f, incher.velocity.magnitude, 0.01f);
		Assert.InRange(Away(bat), 9f, 10f);
		Assert.InRange(Away(spider), 10.5f, 11.5f);
		Assert.InRange(Away(incher), 13f, 13.5f);
		Assert.Equal(3f, enemy.totalEnemies);
	}

	[Fact]
	public void ALoneEnemyStillHomesIn() {
		Program play = Game.Started();
		// From (10, 10), about 14.1 away, three seconds at 2 units per second leaves about 8.1.
		enemy incher = Enemies.Put(10f, 10f, "SectionLead_HiHat");
		play.Run("wait 3");
		Assert.InRange(Away(incher), 8f, 9f);
	}

	[Fact]
	public void AnEnemyWithinTwoUnitsHurtsOncePerPeriodAndTheTankFlashes() {
		Program play = Game.Started();
		Color tank = PlayerController.S.tankMat.color;
		enemy bat = Enemies.Put(1f, 1f);
		// The bat is pinned about 1.4 units away every 0.02 s frame. By frame 53 (1.06 s) one hit
		// has landed and the tank is bluer; by frame 125 only a second hit has landed, leaving 98
		// health. Clearing the bat and waiting 8 s restores the original blue.
		for (int frame = 1; frame <= 125; frame++) {
			bat.transform.position = new Vector3(1f, 0.8f, 1f);
			play.Run("wait 0.02");
			if (frame == 53) {
				Assert.Equal(99, PlayerController.S.health);
				Assert.True(PlayerController.S.tankMat.color.b > tank.b + 0.15f);
			}
		}
		Assert.Equal(98, PlayerController.S.health);
		bat.clearScreen(bat);
		play.Run("wait 8");
		Assert.Equal(tank.b, PlayerController.S.tankMat.color.b, 0.01f);
	}

	[Fact]
	public void ASpiderOnTheAimLineRaisesItsAvoidance() {
		Program play = Game.Started();
		enemy spider = Enemies.Put(0f, 5f, "SectionLead_Clap");
		// Aiming straight through the spider at (0, 5) raises its avoidance to 10; aiming away
		// drops it to 0.5.
		play.Run("aim 0 20", "wait 0.1");
		Assert.Equal(10f, spider.avoidanceAmount);
		play.Run("aim 20 -20", "wait 0.1");
		Assert.Equal(0.5f, spider.avoidanceAmount);
	}

	[Fact]
	public void TheBoidManagerFollowsTheTanksGroundPosition() {
		Program play = Game.Started();
		play.Run("axis Vertical 1", "axis Horizontal 1", "wait 1");
		Vector3 tank = PlayerController.S.transform.position;
		Assert.Equal(new Vector3(tank.x, 0f, tank.z), boidManager.S.target);
	}
}

public class DeathTests {
	[Fact]
	public void AtNoHealthTheScreenClearsAndTheTankRespawnsAtTheCheckpoint() {
		Program play = Game.Started();
		viewController.S.setCheckpoint(new Vector3(10f, 0f, 90f));
		viewController.S.setNearFarBoundaries(-20f, 130f);
		PlayerController.S.killCount = 12;
		PlayerController.S.nukeCount = 2;
		PlayerController.S.health = 1;
		enemy bat = Enemies.Put(1f, 1f), other = Enemies.Put(-10f, -10f);
		// The bat is kept beside the tank until its hit kills the player at 1 health, for at most
		// 60 frames; the far enemy is cleared as well.
		for (int frame = 0; frame < 60 && bat != null; frame++) {
			bat.transform.position = new Vector3(1f, 0.8f, 1f);
			play.Run("wait 0.02");
		}
		Assert.True(bat == null && other == null);
		Assert.Empty(enemy.enemies);
		Assert.Equal(new Vector3(10f, 0f, 90f), PlayerController.S.transform.position);
		Assert.Equal(new Vector3(10f, 0.7f, 90f), gunController.S.transform.position);
		Assert.Single(Game.All<PlayerController>());
		Assert.Single(Game.All<gunController>());
		Assert.Equal(100, PlayerController.S.health);
		Assert.Equal(12, PlayerController.S.killCount);
		Assert.Equal(2, PlayerController.S.nukeCount);
		Assert.Equal(1, PlayerController.S.deathCount);
		Assert.Equal("1", viewController.S.deathsText.text);
	}

	[Fact]
	public void TheHundredthHitFromFullHealthKills() {
		Program play = Game.Started();
		// Each playerHit takes 1 health: 99 hits leave 1, and the hundredth counts a death and
		// restores 100.
		for (int i = 0; i < 99; i++)
			PlayerController.S.playerHit();
		Assert.Equal(1, PlayerController.S.health);
		Assert.Equal(0, PlayerController.S.deathCount);
		PlayerController.S.playerHit();
		Assert.Equal(1, PlayerController.S.deathCount);
		Assert.Equal(100, PlayerController.S.health);
	}
}
