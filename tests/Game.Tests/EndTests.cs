/*
 * Tests the end screen that gameOver starts. They cover the totals it shows, the achievements a
 * run earns, the order and times at which its texts appear, the count-up of the kills and the
 * sound and colour given to each achievement. The GameOver helper sets the player's counts before
 * the end starts, so the screen reads those values.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;

public class EndTests {
	/// <summary>
	/// The colour that an earned achievement's texts take. Missed ones stay white.
	/// </summary>
	static readonly Color earned = new Color(148f / 255f, 1f, 148f / 255f);

	static GameCompleteScroll GameOver(Program play, int kills, int deaths, int nukes, int health = 100) {
		PlayerController.S.killCount = kills;
		PlayerController.S.deathCount = deaths;
		PlayerController.S.nukeCount = nukes;
		PlayerController.S.health = health;
		viewController.S.gameOver();
		// One frame of 0.02 s lets the end screen start, so GameCompleteScroll.S can be returned.
		play.Run("wait 0.02");
		return GameCompleteScroll.S;
	}

	static bool Shown(Text t) { return t.gameObject.activeInHierarchy; }

	[Fact]
	public void AfterTheThirdFightTheEndScreenShowsTheTotalsAndTheAchievements() {
		Program play = Game.Started();
		PlayerController.S.killCount = 1200;
		PlayerController.S.nukeCount = 3;
		_LevelManager manager = Game.All<_LevelManager>().Single();
		manager.level = LevelStatus.thirdFight;
		foreach (spawnerController s in manager.Maestros[2].GetComponentsInChildren<spawnerController>())
			s.health = 0;
		// Killing every spawner of the third fight ends the game. After 4.2 s the HUD is hidden
		// and the end canvas is shown.
		play.Run("wait 4.2");
		viewController view = viewController.S;
		Assert.False(view.healthBar.gameObject.activeSelf || view.killsText.gameObject.activeSelf || view.fuelText.gameObject.activeSelf);
		Assert.True(view.endCanvas.gameObject.activeSelf);
		// Twenty more seconds pass the last text of the chain, at 16.5 s, so every achievement has
		// been judged.
		play.Run("wait 20");
		GameCompleteScroll end = GameCompleteScroll.S;
		Assert.Equal("1200", end.kills.text);
		Assert.Equal("0", end.deaths.text);
		Assert.Equal("3", end.nukes.text);
		Text[] earnedTexts = { end.achieve1, end.achieve2, end.achieve3, end.achieve6 };
		Text[] missedTexts = { end.achieve4, end.achieve5, end.achieve7, end.achieve8, end.achieve9 };
		Assert.All(earnedTexts, t => Assert.Equal(earned, t.color));
		Assert.All(missedTexts, t => Assert.Equal(Color.white, t.color));
		// One sound plays per achievement: 4 earned play success and 5 missed play fail, 9 in all.
		Assert.Equal(4, end.success.timesPlayed);
		Assert.Equal(5, end.fail.timesPlayed);
	}

	[Theory]
	[InlineData(999, 0, 0, 100, "a1 a2 a3 a5")]
	[InlineData(1000, 0, 1, 99, "a2 a3 a6")]
	[InlineData(2499, 2, 0, 100, "a3 a5 a6")]
	[InlineData(2500, 3, 0, 100, "a5 a6 a7")]
	[InlineData(4999, 30, 0, 100, "a5 a6 a7")]
	[InlineData(5000, 31, 2, 100, "a4 a6 a7 a8")]
	[InlineData(8999, 31, 2, 100, "a4 a6 a7 a8")]
	[InlineData(9000, 31, 2, 100, "a4 a6 a7 a8 a9")]
	public void EachAchievementIsEarnedAtItsThreshold(int kills, int deaths, int nukes, int health, string expected) {
		Program play = Game.Started();
		GameCompleteScroll end = GameOver(play, kills, deaths, nukes, health);
		// Rows sit on either side of a mark. For example, 8999 and 9000 kills with the same other
		// counts differ only in a9.
		bool[] flags = { end.a1, end.a2, end.a3, end.a4, end.a5, end.a6, end.a7, end.a8, end.a9 };
		Assert.Equal(expected, string.Join(" ", Enumerable.Range(1, 9).Where(i => flags[i - 1]).Select(i => "a" + i)));
	}

	[Fact]
	public void TheChainShowsEachTextInItsOrderAndTime() {
		Program play = Game.Started();
		GameCompleteScroll end = GameOver(play, 10, 5, 0);
		(float at, Text[] texts)[] chain = {
			(2f, new[] { end.fendOff1 }), (4f, new[] { end.fendOff2 }),
			(6f, new[] { end.killsText, end.deathsText, end.nukesText }), (6.5f, new[] { end.kills, end.deaths, end.nukes }),
			(7.5f, new[] { end.yourAchieves }), (8.5f, new[] { end.achieve1, end.achieve1b }), (9.5f, new[] { end.achieve2, end.achieve2b }),
			(10.5f, new[] { end.achieve3, end.achieve3b }), (11.5f, new[] { end.achieve4, end.achieve4b }), (12.5f, new[] { end.achieve5, end.achieve5b }),
			(13.5f, new[] { end.achieve6, end.achieve6b }), (14.5f, new[] { end.achieve7, end.achieve7b }), (15.5f, new[] { end.achieve8, end.achieve8b }),
			(16.5f, new[] { end.achieve9, end.achieve9b }) };
		// Times are counted from just after GameOver's frame. Each text is checked hidden 0.05 s
		// before its time and shown 0.05 s after it. For example, the first wait is 1.95 s, and
		// the second is 4 − 0.05 − 2.05 = 1.9 s.
		float now = 0f;
		foreach ((float at, Text[] texts) in chain) {
			play.Run("wait " + (at - 0.05f - now).ToString(System.Globalization.CultureInfo.InvariantCulture));
			Assert.All(texts, t => Assert.False(Shown(t)));
			play.Run("wait 0.1");
			Assert.All(texts, t => Assert.True(Shown(t)));
			now = at + 0.05f;
		}
		Assert.Equal("5", end.deaths.text);
		// Only a5, no nukes, is earned: its texts turn the success colour with the success sound.
		Assert.Equal(earned, end.achieve5b.color);
		Assert.Equal(Color.white, end.achieve4b.color);
		Assert.Equal(1, end.success.timesPlayed);
		// Nine achievements minus the one earned leaves 8 fail sounds.
		Assert.Equal(8, end.fail.timesPlayed);
	}

	[Fact]
	public void TheKillsCountUpToTheTotalAndStopAndTheFadingTextsFadeToTheirColour() {
		Program play = Game.Started();
		GameCompleteScroll end = GameOver(play, 500, 0, 0);
		// The kills are shown from 6.5 s, so at 7 s the count is partway up to 500.
		play.Run("wait 7");
		int early = int.Parse(end.kills.text);
		Assert.InRange(early, 1, 499);
		play.Run("wait 10");
		Assert.Equal("500", end.kills.text);
		Assert.True(end.fendOff1.color.a > 0.99f);
		// fendOff2 appears 2 s after fendOff1, so it is still fading in while the first is near
		// full.
		Assert.True(end.fendOff2.color.a > 0.9f && end.fendOff2.color.a < end.fendOff1.color.a);
	}
}
