/*
 * On beat 11 plays instruments[1]; on every other beat it plays instruments[0]. Each played
 * instrument also spawns an enemy while enemy.totalEnemies is under maxEnemies, and strobes. The
 * section destroys itself when no children remain.
 */
using UnityEngine;

public class SectionLead_HighHat : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	public override void PlayAudio(float loop, float beat, float measure) {
		// beat is a float compared exactly with 11. If instruments[1] is missing or inactive, that
		// beat plays nothing, with no fallback to instrument 0.
		if (beat == 11) {
			if (instruments[1] != null && instruments[1].activeSelf) {
				instruments[1].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn(1);
				}

				//Play flashing effect
				Strobe(1);
			}
		}
		else {
			if (instruments[0] != null && instruments[0].activeSelf) {
				instruments[0].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn(0);
				}

				//Play flashing effect
				Strobe(0);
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
	/// Checked each frame; no children left means the section removes itself.
	/// </summary>
	void Update(){
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}
}
