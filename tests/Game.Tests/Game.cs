using Xunit;
using UnityEngine;

// The scene's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene as the start builds it, driven by the start's typed input.</summary>
public static class Game {
	public static Program Started() {
		Scene.Build();
		Program play = new Program();
		play.Do("click start");
		play.Do("wait 0.02");
		return play;
	}

	public static void Run(this Program play, params string[] lines) {
		foreach (string line in lines)
			play.Do(line);
	}

	public static T[] All<T>() where T : Object {
		return Object.FindObjectsOfType<T>();
	}
}

public static class Enemies {
	// An enemy from a first-fight spawner (Kick: bat, Clap: spider, HiHat: incher), put at the
	// given ground point.
	public static enemy Put(float x, float z, string lead = "SectionLead_Kick") {
		spawnerController spawner = System.Array.Find(Game.All<spawnerController>(), s => s.transform.parent.gameObject.name == lead);
		spawner.Spawn();
		enemy e = enemy.enemies[enemy.enemies.Count - 1];
		e.transform.position = new Vector3(x, 0f, z);
		return e;
	}
}
