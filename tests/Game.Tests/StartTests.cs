/*
 * Checks the state right after start: play mode, HUD bars and texts shown, swarm and start hidden,
 * tank at the origin with the gun 0.7 above, and a nuke bar whose maximum is nukeFireRate. After 2
 * s of driving forward while aiming right, the camera trails the gun 4 to 12.5 units back at
 * height 20 to 21 and leans toward the aim. The kill text catches up within one frame.
 */
using Xunit;
using UnityEngine;

public class StartTests {
	[Fact]
	public void StartShowsTheHudCreatesTheTankAndTheCameraFollowsTheGun() {
		Program play = Game.Started();
		viewController view = viewController.S;
		Assert.Equal(gameMode.play, view.gameStatus);
		Assert.True(view.healthBar.gameObject.activeSelf && view.killsText.gameObject.activeSelf && view.deathsPassiveText.gameObject.activeSelf);
		Assert.False(view.swarm.gameObject.activeSelf);
		Assert.False(view.start.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, PlayerController.S.transform.position);
		Assert.Equal(new Vector3(0f, 0.7f, 0f), gunController.S.transform.position);
		Assert.Equal(PlayerController.S.nukeFireRate, view.nukeBar.maxValue);

		play.Run("aim 15 10", "axis Vertical 1", "wait 2");
		Transform cam = Camera.main.transform, gun = gunController.S.transform;
		Assert.Equal(10f, gun.position.z, 1);
		Assert.InRange(cam.position.z - gun.position.z, -12.5f, -4f);
		Assert.InRange(cam.position.y, 20f, 21f);
		Assert.True(cam.position.x > gun.position.x, "the camera leans toward the aim");
		Assert.Equal(100f, view.healthBar.value);
		Assert.Equal(1000f, view.fuelBar.value);
		Assert.InRange(view.nukeBar.value, 1.9f, 2.1f);
		PlayerController.S.killCount = 3;
		play.Run("wait 0.02");
		Assert.Equal("3", view.killsText.text);
	}
}
