using UnityEngine;

public class SectionLead_HiHat_4 : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	public override void PlayAudio(float loop, float beat, float measure) {
		//Play different pitch every fourth beat
		if (beat == 3f || beat == 7f || beat == 11f || beat == 15f) {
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
		else {
			if (instruments[1] != null && instruments[1].activeSelf) {
				instruments[1].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn(1);
				}

				//Play flashing effect
				Strobe(1);
			}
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
