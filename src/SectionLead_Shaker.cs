/*
 * Beat 5 drives instrument pair 0 and 1, and every other beat drives pair 2 and 3. In each pair
 * both play and strobe, but the second spawns only when the first is null. The first call also
 * spawns and strobes extra enemies without checking maxEnemies.
 */
using UnityEngine;

public class SectionLead_Shaker : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;
	/// <summary>
	/// Cleared only in the non-5 branch. A first call on beat 5 therefore repeats the beat-5 burst
	/// on every beat 5 until a different beat arrives.
	/// </summary>
	private bool firstTime = true;

	public override void PlayAudio(float loop, float beat, float measure) {

		if (beat == 5) {
			if (firstTime) {
				// Start-up burst; it does not check maxEnemies.
				Spawn (0);
				Spawn (1);

				Strobe (0);
				Strobe (1);
			}

			if (instruments [0] != null && instruments [0].activeSelf) {
				instruments [0].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn (0);
				}

				//Play flashing effect
				Strobe (0);
			}

			if (instruments [1] != null && instruments [1].activeSelf) {
				instruments [1].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (instruments [0] == null && enemy.totalEnemies < maxEnemies) {
					Spawn (1);
				}

				//Play flashing effect
				Strobe (1);
			}
		}
		else {
			if (firstTime) {
				Spawn (2);
				Spawn (3);

				Strobe (2);
				Strobe (3);

				firstTime = false;
			}

			if (instruments [2] != null && instruments [2].activeSelf) {
				instruments [2].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn (2);
				}

				//Play flashing effect
				Strobe (2);
			}

			if (instruments [3] != null && instruments [3].activeSelf) {
				instruments [3].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (instruments [2] == null && enemy.totalEnemies < maxEnemies) {
					Spawn (3);
				}

				//Play flashing effect
				Strobe (3);
			}
		}

	}

	public override void Spawn(int i) {
		if (instruments[i] != null && instruments[i].activeSelf) {
			instruments[i].GetComponent<spawnerController>().Spawn();
		}
	}

	public override void Strobe(int i) {
		if (instruments[i] != null && instruments[i].activeSelf) {
			instruments[i].GetComponent<spawnerController>().Strobe();
		}
	}

	/// <summary>
	/// Runs every frame; the section is destroyed once it has no child objects.
	/// </summary>
	void Update(){
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}

}
