/*
 * Each PlayAudio call plays instrument 0's sample, spawns an enemy while enemy.totalEnemies is
 * below maxEnemies, and strobes. The beat arguments are ignored, so this fires on every call. The
 * object destroys itself once it has no children.
 */
using UnityEngine;

public class SectionLead_Bass : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	public override void PlayAudio(float loop, float beat, float measure) {
		//Play bass throughout
		if (instruments[0] != null && instruments[0].activeSelf) {


			//Play the bass sample
			instruments[0].GetComponent<spawnerController>().PlayAudio();

			//Spawn the a slime creature
			if (enemy.totalEnemies < maxEnemies) {
				Spawn(0);
			}

			//Play flashing effect
			Strobe(0);
		}
	}

	/// <summary>
	/// Ignores i and always uses instrument 0; a destroyed instrument compares equal to null under
	/// Unity's equality and is skipped.
	/// </summary>
	public override void Spawn(int i) {
		if (instruments[0] != null && instruments[0].activeSelf) {
			instruments[0].GetComponent<spawnerController>().Spawn();
		}
	}

	public override void Strobe(int i) {
		if (instruments[0] != null && instruments[0].activeSelf) {
			instruments[0].GetComponent<spawnerController>().Strobe();
		}
	}

	void Update(){
		// Runs every frame; once all child objects are gone, the section removes itself.
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}

}
