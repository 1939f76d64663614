using UnityEngine;

public class SectionLead_BassLine : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	public override void PlayAudio(float loop, float beat, float measure) {
		// The measure picks a pair of slots: measure 4k uses 0/1, 4k+1 uses 2/3, 4k+2 uses 4/5 and
		// 4k+3 uses 6/7. For example, measure 5 gives instNum 2. instruments needs eight entries.
		int instNum = 0;
		//Play bass notes at measure change
		if ((measure + 3) % 4 == 0f) {
			instNum = 2;
		}
		if ((measure + 2) % 4 == 0f) {
			instNum = 4;
		}
		if ((measure + 1) % 4 == 0f) {
			instNum = 6;
		}

		//Play different pitch every fourth beat
		if (beat == 1f || beat == 5f || beat == 9f || beat == 13f) {
			if (instruments[instNum + 1] != null && instruments[instNum + 1].activeSelf) {
				instruments[instNum + 1].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn(instNum + 1);
				}

				//Play flashing effect
				Strobe(instNum + 1);
			}
		}
		else {
			if (instruments[instNum] != null && instruments[instNum].activeSelf) {
				instruments[instNum].GetComponent<spawnerController> ().PlayAudio ();

				//Spawn the a slime creature
				if (enemy.totalEnemies < maxEnemies) {
					Spawn(instNum);
				}

				//Play flashing effect
				Strobe(instNum);
			}
		}
	}

	public override void Spawn(int i) {
		//Spawn some of the time
		if (Random.Range (0f, 1f) > 0.33f) {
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
