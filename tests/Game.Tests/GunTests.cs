/*
 * Tests the gun turret. It turns toward the aimed ground point and fires pooled bullets on Fire1,
 * repeating while the button is held. It fires nothing while the flame is on or space is held, and
 * a spent bullet is reused from the pool.
 */
using System.Linq;
using Xunit;
using UnityEngine;

public class GunTests {
	static int Flying() { return objectPool.S.bullets.Count(b => b.activeInHierarchy); }

	[Fact]
	public void TheGunTurnsToTheMouseAndFire1FiresPooledBulletsThatSwitchOff() {
		Program play = Game.Started();
		// Aiming at (10, 10) puts the point 45 degrees to the right of straight ahead.
		play.Run("aim 10 10", "wait 0.1");
		Assert.Equal(45f, gunController.S.transform.eulerAngles.y, 0.5f);
		play.Run("hold Fire1", "wait 0.02");
		Assert.Equal(1, Flying());
		GameObject bullet = objectPool.S.bullets.First(b => b.activeInHierarchy);
		play.Run("wait 0.1");
		Vector3 heading = bullet.GetComponent<Rigidbody>().velocity.normalized;
		// A direction of 45 degrees has both x and z near 0.707.
		Assert.InRange(heading.x, 0.69f, 0.72f);
		Assert.InRange(heading.z, 0.69f, 0.72f);
		play.Run("release Fire1", "wait 0.6");
		// Bullets switch themselves off within 0.6 s, so none are still flying.
		Assert.Equal(0, Flying());
	}

	[Fact]
	public void TheGunTurnsToEitherSideOfTheTank() {
		Program play = Game.Started();
		play.Run("aim -10 0", "wait 0.1");
		Assert.Equal(270f, gunController.S.transform.eulerAngles.y, 0.5f);
		play.Run("aim 10 0", "wait 0.1");
		Assert.Equal(90f, gunController.S.transform.eulerAngles.y, 0.5f);
		play.Run("aim 0 -10", "wait 0.1");
		Assert.Equal(180f, gunController.S.transform.eulerAngles.y, 0.5f);
	}

	[Fact]
	public void Fire1RepeatsWhileHeldButNotWithTheFlameOnOrANukeAimed() {
		Program play = Game.Started();
		play.Run("aim 0 20", "hold Fire1", "wait 0.4");
		// Once on the press, then each frame of 0.02 s that is more than 0.08 s after the last.
		Assert.InRange(Flying(), 4, 6);
		// Waiting 0.6 s first clears the earlier bullets, so any count above zero would come from
		// Fire1 while the flame is lit.
		play.Run("release Fire1", "wait 0.6", "hold Fire2", "wait 0.1", "hold Fire1", "wait 0.3");
		Assert.Equal(0, Flying());
		// The test's name calls holding space aiming a nuke.
		play.Run("release Fire1", "release Fire2", "wait 0.1", "hold space", "wait 0.1", "hold Fire1", "wait 0.3");
		Assert.Equal(0, Flying());
	}

	[Fact]
	public void ThePoolHandsOutASpentBulletAgain() {
		Program play = Game.Started();
		play.Run("aim 0 20", "hold Fire1", "wait 0.02", "release Fire1");
		GameObject first = objectPool.S.bullets.First(b => b.activeInHierarchy);
		play.Run("wait 0.5");
		Assert.False(first.activeInHierarchy);
		play.Run("hold Fire1", "wait 0.02");
		Assert.True(first.activeInHierarchy);
		// The pool did not grow: the spent bullet was handed out again instead.
		Assert.Equal(objectPool.S.bulletAmount, objectPool.S.bullets.Count);
	}
}
