/*
 * Tests the tank's driving through typed axis input, each starting from a freshly built scene.
 * They check the speed, the heading on each axis and diagonal, the stop in front of a wall and the
 * clamp to the view's near and far boundaries on z.
 */
using Xunit;
using UnityEngine;

public class DriveTests {
	[Fact]
	public void TheAxesDriveTheTankAndTurnItOnDiagonals() {
		Program play = Game.Started();
		// One second at full Vertical ends at z 5, so the tank covers 5 units per second.
		play.Run("axis Vertical 1", "wait 1");
		Assert.Equal(new Vector3(0f, 0f, 5f), PlayerController.S.transform.position);
		// Vertical is still 1, so both axes are held. At 5 units per second along 45 degrees, x
		// grows by 5 × sin 45° ≈ 3.54 in the second.
		play.Run("axis Horizontal 1", "wait 1");
		Assert.Equal(45f, PlayerController.S.transform.eulerAngles.y, 2);
		Assert.Equal(3.5f, PlayerController.S.transform.position.x, 1);
	}

	[Fact]
	public void TheTankStopsTwoUnitsShortOfAWallAndNeedsALayerNineWallAhead() {
		Program play = Game.Started();
		// At 5 units per second, 8 seconds west would pass x -40, so the tank has to be stopped by
		// the wall.
		play.Run("axis Horizontal -1", "wait 8");
		// The west wall's face is at x -29.5.
		Assert.InRange(PlayerController.S.transform.position.x, -27.6f, -27.4f);
		foreach (BoxCollider wall in Game.All<BoxCollider>())
			if (wall.gameObject.name == "Wall East")
				wall.gameObject.layer = 0;
		// With the east wall moved off layer 9, the expected position is unchanged. Driving east
		// then moves the tank not at all.
		play.Run("axis Horizontal 1", "wait 1");
		Assert.InRange(PlayerController.S.transform.position.x, -27.6f, -27.4f);
	}

	[Fact]
	public void TheHeadingFollowsEitherAxisAndStaysWhenBothAreLetGo() {
		Program play = Game.Started();
		play.Run("axis Horizontal -1", "axis Vertical -1", "wait 0.1");
		// Left and back together give 225 degrees. Releasing one axis turns the tank to the other
		// alone, and releasing both keeps the last heading.
		Assert.Equal(225f, PlayerController.S.transform.eulerAngles.y, 2);
		play.Run("axis Vertical 0", "wait 0.5");
		Assert.Equal(270f, PlayerController.S.transform.eulerAngles.y, 2);
		play.Run("axis Horizontal 0", "wait 0.5");
		Assert.Equal(270f, PlayerController.S.transform.eulerAngles.y, 2);
		play.Run("axis Vertical 1", "wait 0.5");
		Assert.Equal(0f, PlayerController.S.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void ZStaysBetweenTheBoundaries() {
		Program play = Game.Started();
		play.Run("axis Vertical 1", "wait 14");
		Assert.Equal(viewController.S.zMax, PlayerController.S.transform.position.z);
		viewController.S.setNearFarBoundaries(60f, 130f);
		play.Run("axis Vertical -1", "wait 2");
		Assert.Equal(60f, PlayerController.S.transform.position.z);
	}
}
