using UnityEngine;

public class SectionLead_HiHat : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	/// <summary>
	/// Plays on every beat it is called for. Reaching maxEnemies stops only spawning.
	/// </summary>
	public override void PlayAudio(float loop, float beat, float measure) {
		//Play hi-hat throughout
		if (instruments[0] != null && instruments[0].activeSelf) {


			//Play the hi-hat sample
			instruments[0].GetComponent<spawnerController>().PlayAudio();

			//Spawn the a slime creature
			if (enemy.totalEnemies < maxEnemies) {
				Spawn(0);
			}

			//Play flashing effect
			Strobe(0);
		}
	}

	public override void Spawn(int i) {
		//Spawn some of the time
		if (Random.Range (0f, 1f) > 0.5f) {
			if (instruments [i] != null && instruments [i].activeSelf) {
				instruments [i].GetComponent<spawnerController> ().Spawn ();
			}
		}
	}

	public override void Strobe(int i) {
		if (instruments[i] != null && instruments[i].activeSelf) {
			instruments[i].GetComponent<spawnerController>().Strobe();
		}
	}

	void Update(){
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}

}
