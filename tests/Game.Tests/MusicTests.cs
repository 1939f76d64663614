/*
 * Tests the beat-driven music that drives spawning. ConductorTests write a beat file made of a
 * tempo line, "loop" lines and sixteen-step rows. They hang Recorder leads under a fresh _Maestro,
 * advance game time with play.Run, and read back each recorded call. SectionLeadTests use the
 * leads already in the started game: they call PlayAudio directly or let the fight run. They then
 * check which spawners play their sample, strobe and spawn enemies, and when leads and their
 * conductor are destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using UnityEngine;

// A section lead that only records the conductor's calls.
public class Recorder : _SectionLead {
	/// <summary>
	/// Each entry is {loop, beat, measure, Time.time} in that order, so tests read c[0] for the
	/// loop index, c[1] for the step, c[2] for the measure and c[3] for the time of the call.
	/// </summary>
	public List<float[]> calls = new List<float[]>();
	public override void PlayAudio(float loop, float beat, float measure) { calls.Add(new[] { loop, beat, measure, Time.time }); }
}

public class ConductorTests {
	/// <summary>
	/// Builds one beat-file row: the section number, then sixteen 0/1 flags for steps 1 to 16.
	/// Row(0, 3, 11) gives "0 0 0 1 0 0 0 0 0 0 0 1 0 0 0 0 0".
	/// </summary>
	static string Row(int section, params int[] steps) {
		return section + " " + string.Join(" ", Enumerable.Range(1, 16).Select(s => steps.Contains(s) ? "1" : "0"));
	}

	// A conductor with recording sections, set going as the level manager does.
	static Recorder[] Conduct(Program play, int sections, params string[] beatFile) {
		// The file lands in Resources as test_beats.txt, and the maestro is given the name without
		// its extension; every call overwrites the same file.
		File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "test_beats.txt"), beatFile);
		GameObject conductor = new GameObject("Test Conductor");
		_Maestro maestro = conductor.AddComponent<_Maestro>();
		maestro.theBeatFile = "test_beats";
		// Section i gets the Recorder leads[i], so a row numbered i in the beat file drives
		// leads[i].
		maestro.sections = new GameObject[sections];
		var leads = new Recorder[sections];
		for (int i = 0; i < sections; i++) {
			maestro.sections[i] = new GameObject("Section " + i);
			maestro.sections[i].transform.SetParent(conductor.transform);
			leads[i] = maestro.sections[i].AddComponent<Recorder>();
		}
		play.Run("wait 0.02");
		maestro.StartKeepingTime();
		maestro.startTrigger = true;
		return leads;
	}

	[Fact]
	public void TheBpmSetsASixteenthNoteStep() {
		Program play = Game.Started();
		// At 120 bpm a sixteenth step is 60/120/4 = 0.125 s, so all sixteen steps fall inside
		// about 2 s and the 16th call comes 15 × 0.125 = 1.875 s after the first; loop 100 keeps
		// the song running past the end of the wait.
		Recorder lead = Conduct(play, 1, "120", "loop 100", Row(0, Enumerable.Range(1, 16).ToArray()))[0];
		play.Run("wait 2.01");
		Assert.Equal(16, lead.calls.Count);
		Assert.Equal(15 * 60f / 120f / 4f, lead.calls[15][3] - lead.calls[0][3], 0.03f);
	}

	[Fact]
	public void ALoopPlaysItsIterationsThenTheNextAndTheSongEnds() {
		Program play = Game.Started();
		// At 240 bpm a sixteen-step measure lasts 1 s. "loop 2" plays section 0 in measures 0 and
		// 1, then "loop 1" plays section 1 once in measure 2 with loop index 1; no further calls
		// arrive in the remaining seconds, so the song has ended.
		Recorder[] leads = Conduct(play, 2, "240", "loop 2", Row(0, 1), "loop 1", Row(1, 1));
		play.Run("wait 6");
		Assert.Equal(new float[] { 0, 1 }, leads[0].calls.Select(c => c[2]));
		Assert.Equal(new float[] { 2 }, leads[1].calls.Select(c => c[2]));
		Assert.Equal(1f, leads[1].calls[0][0]);
	}

	[Fact]
	public void ALoopOfCountZeroPlaysOnWhetherFirstOrLater() {
		Program play = Game.Started();
		// A count of zero keeps repeating: after one measure of section 0, section 1 plays about
		// once a second for the rest of the 10 s, hence 8 to 10 calls; the second conductor starts
		// with the zero loop and runs alongside the first.
		Recorder[] leads = Conduct(play, 2, "240", "loop 1", Row(0, 1), "loop 0", Row(1, 1));
		Recorder first = Conduct(play, 1, "240", "loop 0", Row(0, 1))[0];
		play.Run("wait 10");
		Assert.Single(leads[0].calls);
		Assert.InRange(leads[1].calls.Count, 8, 10);
		Assert.InRange(first.calls.Count, 8, 10);
	}

	[Fact]
	public void EachRowCallsItsSectionOnItsOwnStepsOnly() {
		Program play = Game.Started();
		// Several rows can follow one loop line, and each section fires only on its own steps; the
		// beat value is the 1-based step, so three 1 s measures give steps 3 and 11 three times
		// for section 0 and step 16 three times for section 1.
		Recorder[] leads = Conduct(play, 2, "240", "loop 3", Row(0, 3, 11), Row(1, 16));
		play.Run("wait 3.5");
		Assert.Equal(new float[] { 3, 11, 3, 11, 3, 11 }, leads[0].calls.Select(c => c[1]));
		Assert.Equal(new float[] { 16, 16, 16 }, leads[1].calls.Select(c => c[1]));
	}
}

public class SectionLeadTests {
	/// <summary>
	/// Counts how often the spawner's AudioSource has played, through its timesPlayed value.
	/// </summary>
	static int Played(GameObject spawner) { return spawner.GetComponent<AudioSource>().timesPlayed; }

	[Fact]
	public void InAFightTheLeadsPlayStrobeAndSpawnFromTheirSpawners() {
		Program play = Game.Started();
		_Maestro conductor = Game.All<_Maestro>().First(m => m.theBeatFile == "beat1");
		spawnerController[] spawners = conductor.GetComponentsInChildren<spawnerController>();
		// Drives the tank forward for 4.5 s, then stops and lets the fight run for 3 s; afterwards
		// only the beat1 conductor's spawners have played and glow, while the beat2 conductor's
		// have not played at all.
		play.Run("axis Vertical 1", "wait 4.5", "axis Vertical 0", "wait 3");
		Assert.All(spawners, s => Assert.True(Played(s.gameObject) > 0));
		Assert.All(spawners, s => Assert.True(s.GetComponent<Renderer>().material.GetColor("_EmissionColor").a > 0f));
		Assert.Contains(spawners, s => !s.isInvincible);
		Assert.NotEmpty(enemy.enemies);
		Assert.DoesNotContain(Game.All<_Maestro>().First(m => m.theBeatFile == "beat2").GetComponentsInChildren<spawnerController>(), s => Played(s.gameObject) > 0);
	}

	/// <summary>
	/// Each row names a lead type, the beat and measure passed to PlayAudio, and the indices of its
	/// instruments that should play once; every other instrument must not play. For example,
	/// BassLine at beat 5, measure 1 plays only instrument 3, and Shaker at beat 9 plays the pair 2
	/// and 3.
	/// </summary>
	[Theory]
	[InlineData("SectionLead_BassLine", 1, 0, 1)]
	[InlineData("SectionLead_BassLine", 2, 0, 0)]
	[InlineData("SectionLead_BassLine", 5, 1, 3)]
	[InlineData("SectionLead_BassLine", 2, 2, 4)]
	[InlineData("SectionLead_BassLine", 13, 7, 7)]
	[InlineData("SectionLead_Sine", 1, 4, 0)]
	[InlineData("SectionLead_Sine", 2, 1, 3)]
	[InlineData("SectionLead_Sine", 1, 2, 4)]
	[InlineData("SectionLead_Sine", 9, 3, 7)]
	[InlineData("SectionLead_HiHat_1", 9, 0, 0)]
	[InlineData("SectionLead_HiHat_1", 3, 0, 1)]
	[InlineData("SectionLead_HiHat_4", 7, 0, 0)]
	[InlineData("SectionLead_HiHat_4", 1, 0, 1)]
	[InlineData("SectionLead_HighHat", 11, 0, 1)]
	[InlineData("SectionLead_HighHat", 3, 0, 0)]
	[InlineData("SectionLead_Shaker", 5, 0, 0, 1)]
	[InlineData("SectionLead_Shaker", 9, 0, 2, 3)]
	[InlineData("SectionLead_Kick", 7, 3, 0)]
	public void EachKindPlaysItsOwnSpawnerOnTheBeatAndMeasure(string kind, float beat, float measure, params int[] expected) {
		Game.Started();
		_SectionLead lead = Game.All<_SectionLead>().First(l => l.GetType().Name == kind);
		// instruments is read through dynamic because the array lives on each lead type rather
		// than on _SectionLead.
		GameObject[] instruments = ((dynamic)lead).instruments;
		lead.PlayAudio(0, beat, measure);
		Assert.Equal(Enumerable.Range(0, instruments.Length).Select(i => expected.Contains(i) ? 1 : 0), instruments.Select(Played));
	}

	[Fact]
	public void TheShakerFirstSpawnsBothOfEachPairWithoutTheCap() {
		Game.Started();
		SectionLead_Shaker shaker = Game.All<SectionLead_Shaker>().Single();
		// Even with totalEnemies set to 1000, beats 5 and 6 spawn from all four shaker spawners,
		// leaving each one vulnerable and four enemies in the list.
		enemy.totalEnemies = 1000;
		shaker.PlayAudio(0, 5, 0);
		shaker.PlayAudio(0, 6, 0);
		Assert.All(shaker.instruments, s => Assert.False(s.GetComponent<spawnerController>().isInvincible));
		Assert.Equal(4, enemy.enemies.Count);
	}

	[Fact]
	public void TheSampleAndTheStrobePlayWhenTheCapStopsTheSpawning() {
		Program play = Game.Started();
		// Only leads with a single spawner are checked. totalEnemies is set to that lead's
		// maxEnemies so the spawn is refused, yet the sample plays, the spawner glows red and
		// stays invincible. enemy.enemies stays null because no enemy was ever made.
		foreach (_SectionLead lead in Game.All<_SectionLead>().Where(l => ((dynamic)l).instruments.Length == 1)) {
			GameObject spawner = ((dynamic)lead).instruments[0];
			enemy.totalEnemies = ((dynamic)lead).maxEnemies;
			lead.PlayAudio(0, 1, 0);
			Assert.Equal(1, Played(spawner));
			Assert.True(spawner.GetComponent<Renderer>().material.GetColor("_EmissionColor").r > 0f);
			Assert.True(spawner.GetComponent<spawnerController>().isInvincible);
		}
		Assert.Null(enemy.enemies);
	}

	[Fact]
	public void AStrobedSpawnerGlowsAndTheGlowDecays() {
		Program play = Game.Started();
		spawnerController spawner = Game.All<spawnerController>()[0];
		Material mat = spawner.GetComponent<Renderer>().material;
		Color c = mat.color;
		// The glow is three times the normalized base colour: a base of (0.6, 0.8, 0) has length
		// 1, so emission red becomes 1.8, and after 1 s it has decayed to between 70% and 90% of
		// that.
		float length = Mathf.Sqrt(c.r * c.r + c.g * c.g + c.b * c.b);
		spawner.Strobe();
		Assert.Equal(3f * c.r / length, mat.GetColor("_EmissionColor").r, 0.001f);
		play.Run("wait 1");
		Assert.InRange(mat.GetColor("_EmissionColor").r, 0.7f * 3f * c.r / length, 0.9f * 3f * c.r / length);
	}

	[Fact]
	public void ALeadWithNoSpawnersLeftGoesAndThenItsConductor() {
		Program play = Game.Started();
		_Maestro conductor = Game.All<_Maestro>().First(m => m.theBeatFile == "beat1");
		_SectionLead[] leads = conductor.GetComponentsInChildren<_SectionLead>();
		spawnerController[] spawners = conductor.GetComponentsInChildren<spawnerController>();
		// Zeroing every spawner but the first removes each lead left with no spawners within 0.1
		// s, leaving one lead and the conductor. Zeroing the last spawner then removes all leads
		// and the conductor; Unity's overloaded == reports destroyed objects as null.
		foreach (spawnerController s in spawners.Skip(1))
			s.health = 0;
		play.Run("wait 0.1");
		Assert.Equal(1, leads.Count(l => l != null));
		Assert.False(conductor == null);
		spawners[0].health = 0;
		play.Run("wait 0.1");
		Assert.All(leads, l => Assert.True(l == null));
		Assert.True(conductor == null);
	}
}
