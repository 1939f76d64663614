/*
 * Tests the level flow. Three fights run in order, each started by driving past its mark and ended
 * when all its spawners have zero health. Each change of stage sets the view's z boundaries, the
 * respawn point, the lighting and the credits text, and the last fight leads to game over. The
 * helpers kill a fight, move the tank on z, or force a death and return where the tank reappears.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;

public class LevelTests {
	static _LevelManager Manager() { return Game.All<_LevelManager>().Single(); }

	static void KillFight(Program play, int fight) {
		// Setting the health of every spawner under the fight's Maestro to zero ends that fight.
		foreach (spawnerController s in Manager().Maestros[fight].GetComponentsInChildren<spawnerController>())
			s.health = 0;
		play.Run("wait 0.1");
	}

	static void Drive(Program play, float z) {
		Vector3 p = PlayerController.S.transform.position;
		// The tank is moved straight to the given z rather than driven there. One frame lets the
		// level notice it.
		PlayerController.S.transform.position = new Vector3(p.x, 0f, z);
		play.Run("wait 0.02");
	}

	static Vector3 Respawned(Program play) {
		viewController.S.PlayerDeath();
		play.Run("wait 0.02");
		return PlayerController.S.transform.position;
	}

	[Fact]
	public void ThreeFightsStartAtTheirMarksAndEndInGameOver() {
		Program play = Game.Started();
		viewController view = viewController.S;
		// At 5 units per second, 4.1 s covers 20.5 units, which is enough to reach the first
		// fight's start.
		play.Run("axis Vertical 1", "wait 4.1", "axis Vertical 0");
		Assert.Equal(LevelStatus.firstFight, Manager().level);
		Assert.True(Manager().Maestros[0].GetComponent<_Maestro>().startTrigger);
		Assert.False(Manager().Maestros[1].GetComponent<_Maestro>().startTrigger);

		KillFight(play, 0);
		Assert.Equal(LevelStatus.firstFightDone, Manager().level);
		Assert.Equal("Tutorial", view.completeText.GetComponent<completionTextController>().descriptiveText.text);
		Assert.Equal((-20f, 130f), (view.zMin, view.zMax));
		play.Run("wait 10");
		Assert.InRange(view.dirLight.intensity, 0.6f, 0.95f);
		Assert.Equal(new Vector3(10f, 0f, 90f), Respawned(play));

		// The second fight starts between z 89 and 91, at the respawn line.
		Drive(play, 89f);
		Assert.Equal(LevelStatus.firstFightDone, Manager().level);
		Drive(play, 91f);
		Assert.Equal(LevelStatus.secondFight, Manager().level);
		Assert.True(Manager().Maestros[1].GetComponent<_Maestro>().startTrigger);
		Assert.Equal((77f, 130f), (view.zMin, view.zMax));

		// The crickets play once, only when the second fight ends.
		Assert.Equal(0, view.crickets.timesPlayed);
		KillFight(play, 1);
		Assert.Equal(LevelStatus.secondFightDone, Manager().level);
		Assert.Equal("YnvaderZ", view.completeText.GetComponent<completionTextController>().descriptiveText.text);
		Assert.Equal(1, view.crickets.timesPlayed);
		Assert.Equal((77f, 210f), (view.zMin, view.zMax));
		float light = view.dirLight.intensity;
		play.Run("wait 5");
		Assert.True(view.dirLight.intensity < light);
		Assert.Equal(new Vector3(20f, 0f, 160f), Respawned(play));

		Drive(play, 161f);
		Assert.Equal(LevelStatus.thirdFight, Manager().level);
		Assert.Equal((145f, 210f), (view.zMin, view.zMax));
		KillFight(play, 2);
		Assert.Equal(LevelStatus.gameOver, Manager().level);
		Assert.Equal("free dancing tonigth", view.completeText.GetComponent<completionTextController>().descriptiveText.text);
		// The end canvas appears between 3.8 and 4.0 s after the third fight's kill and its 0.1 s
		// wait.
		play.Run("wait 3.8");
		Assert.False(view.endCanvas.gameObject.activeSelf);
		play.Run("wait 0.2");
		Assert.True(view.endCanvas.gameObject.activeSelf);
	}

	[Fact]
	public void TheCreditsShowTheSongThenTheLinkAndClearAfterSixSeconds() {
		Program play = Game.Started();
		completionTextController credits = viewController.S.completeText.GetComponent<completionTextController>();
		viewController.S.levelCompleteText("A Song", "a link");
		// The song title fades in first and the descriptive text about 3 s later. The link comes
		// last, and all of them fade again about six seconds after showing.
		play.Run("wait 2.9");
		Assert.True(credits.completionText.color.a > 0.5f);
		Assert.Equal(0f, credits.descriptiveText.color.a);
		play.Run("wait 1");
		Assert.True(credits.descriptiveText.color.a > 0.1f);
		Assert.Equal(0f, credits.URLText.color.a);
		play.Run("wait 6");
		Assert.Equal("a link", credits.URLText.text);
		float shown = credits.URLText.color.a;
		Assert.True(shown > 0.5f);
		play.Run("wait 0.5");
		Assert.True(credits.URLText.color.a < shown);
		Assert.True(credits.completionText.color.a < 0.99f);
	}
}
