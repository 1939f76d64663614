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
