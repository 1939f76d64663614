/*
 * Each PlayAudio call plays instrument 0's sample, spawns while enemy.totalEnemies is below
 * maxEnemies, and strobes. The beat arguments are unused. The section destroys itself when it has
 * no children left.
 */
using UnityEngine;

public class SectionLead_BassDrum : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	public override void PlayAudio(float loop, float beat, float measure) {
		//Play bass drum throughout
		if (instruments[0] != null && instruments[0].activeSelf) {


			//Play the bass drum sample
			instruments[0].GetComponent<spawnerController>().PlayAudio();

			//Spawn the slime creature
			if (enemy.totalEnemies < maxEnemies) {
				Spawn(0);
			}

			//Play flashing effect
			Strobe(0);
		}
	}

	/// <summary>
	/// Uses the given index, so an i outside the instruments array throws IndexOutOfRangeException
	/// before the null check.
	/// </summary>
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
	/// Per-frame check; the section is destroyed once its child count reaches zero.
	/// </summary>
	void Update(){
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}

}
