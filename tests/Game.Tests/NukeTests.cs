/*
 * Tests the nuke from aim to blast. Holding space shows a ground target on the aim line, pulled in
 * to nukeRange. Releasing after the cooldown fires one nuke whose fall ends in a nuclearExplosion
 * at the target, while releasing early fires nothing. The blast kills enemies within its range,
 * takes 10 health from spawners that have spawned, pushes nearby rigidbodies and scales its
 * particles by its multiplier. It then shrinks its light and destroys itself; Explosion places a
 * copy of the blast prefab from the gun's nuke directly, skipping the fall.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using UnityStandardAssets.Effects;

public class NukeTests {
	static GameObject Explosion(Vector3 at) {
		GameObject blast = Object.Instantiate(gunController.S.nuke.GetComponent<nukeController>().explosion);
		blast.transform.position = at;
		return blast;
	}

	[Fact]
	public void ANukeAimedWithSpaceLandsOnTheTargetAndBlastsWhatIsThere() {
		Program play = Game.Started();
		spawnerController spawner = Game.All<spawnerController>().First(s => s.transform.parent.gameObject.name == "SectionLead_Clap");
		spawner.transform.position = new Vector3(5f, 1f, 9f);
		// Spawning makes the spawner vulnerable. The enemies it spawns are cleared so only the
		// placed bat can be hit, and the 5 s wait lets the nuke cooldown fill.
		spawner.Spawn();
		foreach (enemy e in Game.All<enemy>())
			e.clearScreen(e);
		play.Run("wait 5");
		enemy bat = Enemies.Put(5f, 11f);
		play.Run("hold space", "aim 5 10", "wait 0.1");
		Assert.True(PlayerController.S.nukeTarget.activeSelf);
		// The target sits on the ground at y 0.1 under the aim point.
		Assert.InRange((PlayerController.S.nukeTarget.transform.position - new Vector3(5f, 0.1f, 10f)).magnitude, 0f, 0.2f);
		play.Run("release space", "wait 0.02");
		Assert.Equal(1, PlayerController.S.nukeCount);
		Assert.False(PlayerController.S.nukeTarget.activeSelf);
		nukeController nuke = Game.All<nukeController>().Single();
		// The bat is held under the falling nuke.
		for (int frame = 0; frame < 100 && nuke != null; frame++) {
			bat.transform.position = new Vector3(5f, 0.8f, 11f);
			play.Run("wait 0.02");
		}
		Assert.True(nuke == null);
		play.Run("wait 0.02");
		nuclearExplosion blast = Game.All<nuclearExplosion>().Single();
		Assert.InRange((blast.transform.position - new Vector3(5f, 0f, 10f)).magnitude, 0f, 0.5f);
		Assert.True(bat == null);
		Assert.Equal(1, PlayerController.S.killCount);
		// The blast killed the bat for one kill and took the spawner from 100 to 90.
		Assert.Equal(90, spawner.health);
		play.Run("wait 4");
		Assert.True(blast == null);
	}

	[Fact]
	public void ReleasingBeforeTheCooldownFiresNothingAndEndsTheAim() {
		Program play = Game.Started();
		play.Run("hold space", "aim 0 8", "wait 1", "release space", "wait 0.1");
		Assert.Equal(0, PlayerController.S.nukeCount);
		Assert.Empty(Game.All<nukeController>());
		Assert.False(PlayerController.S.nukeTarget.activeSelf);
		Assert.False(PlayerController.S.nukeLight.gameObject.activeSelf);
		// The bar tracks time played, about 1.1 s here, and fills to 5 after the further 4 s, when
		// the nuke light shows again.
		Assert.Equal(1.12f, viewController.S.nukeBar.value, 0.05f);
		play.Run("wait 4");
		Assert.True(PlayerController.S.nukeLight.gameObject.activeSelf);
		Assert.Equal(5f, viewController.S.nukeBar.value);
	}

	[Fact]
	public void ATargetBeyondTheRangeIsPulledIn() {
		Program play = Game.Started();
		// Aiming 30 units ahead puts the target exactly nukeRange from the tank at the origin,
		// still straight ahead with x 0.
		play.Run("hold space", "aim 0 30", "wait 0.1");
		Vector3 target = PlayerController.S.nukeTarget.transform.position;
		Assert.Equal(PlayerController.S.nukeRange, target.magnitude, 0.01f);
		Assert.Equal(0f, target.x, 0.01f);
	}

	[Fact]
	public void TheBlastKillsWithinItsRangeHurtsSpawnersThatHaveSpawnedAndFades() {
		Program play = Game.Started();
		spawnerController[] spawners = Game.All<spawnerController>().Take(2).ToArray();
		spawners[0].transform.position = new Vector3(2f, 1f, 10f);
		spawners[1].transform.position = new Vector3(-2f, 1f, 10f);
		spawners[0].Spawn();
		foreach (enemy e in Game.All<enemy>())
			e.clearScreen(e);
		play.Run("wait 0.02");
		// The range is 3: the near bat is 1.7 away, counting its height, and the far one 4.1.
		enemy near = Enemies.Put(0f, 11.5f), far = Enemies.Put(0f, 14f);
		GameObject blast = Explosion(new Vector3(0f, 0f, 10f));
		play.Run("wait 0.02");
		Assert.True(near == null);
		Assert.False(far == null);
		Assert.Equal(1, PlayerController.S.killCount);
		// Both spawners are the same distance from the blast, but only the one that has spawned
		// loses 10 health.
		Assert.Equal(90, spawners[0].health);
		Assert.Equal(100, spawners[1].health);
		float range = blast.GetComponent<Light>().range;
		play.Run("wait 1");
		// The light's range shrinks by 8 over the first second, and the blast is gone within 4 s.
		Assert.Equal(range - 8f, blast.GetComponent<Light>().range, 0.01f);
		play.Run("wait 3");
		Assert.True(blast == null);
	}

	[Fact]
	public void TheBlastPushesBodiesWithinTenTimesItsMultiplier() {
		Program play = Game.Started();
		Rigidbody near = Body(new Vector3(5f, 0f, 0f)), far = Body(new Vector3(0f, 0f, 25f));
		GameObject blast = Explosion(Vector3.zero);
		// With multiplier 2 the reach is 20 units, so the body 5 units away is pushed outward and
		// upward while the one 25 units away keeps zero velocity.
		blast.GetComponent<ParticleSystemMult>().multiplier = 2f;
		play.Run("wait 0.1");
		Assert.True(near.velocity.x > 0f && near.velocity.y > 0f);
		Assert.Equal(Vector3.zero, far.velocity);
	}

	static Rigidbody Body(Vector3 at) {
		GameObject go = new GameObject("Crate");
		go.transform.position = at;
		go.AddComponent<SphereCollider>();
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// Gravity is off so any velocity can only come from the blast.
		rb.useGravity = false;
		return rb;
	}

	[Fact]
	public void ParticlesScaleByTheMultiplierAndLifetimeHalfAsMuch() {
		Program play = Game.Started();
		GameObject blast = Explosion(Vector3.zero);
		// With multiplier 3, each of the two particle systems starts at size 3, speed 15 and
		// lifetime 10, and is playing.
		blast.GetComponent<ParticleSystemMult>().multiplier = 3f;
		play.Run("wait 0.02");
		ParticleSystem[] systems = blast.GetComponentsInChildren<ParticleSystem>();
		Assert.Equal(2, systems.Length);
		Assert.All(systems, s => {
			Assert.Equal(3f, s.startSize);
			Assert.Equal(15f, s.startSpeed);
			Assert.Equal(10f, s.startLifetime);
			Assert.True(s.isPlaying);
		});
	}
}
