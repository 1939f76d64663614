using UnityEngine;

public class SectionLead_Sine : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	public override void PlayAudio(float loop, float beat, float measure) {
		// Uses the same measure-to-pair mapping as BassLine: measures 4k through 4k+3 select slots
		// 0, 2, 4 and 6 plus the next slot. Eight instruments are needed.
		int instNum = 0;
		//Pick notes at measure change
		if ((measure + 3) % 4 == 0f) {
			instNum = 2;
		}
		if ((measure + 2) % 4 == 0f) {
			instNum = 4;
		}
		if ((measure + 1) % 4 == 0f) {
			instNum = 6;
		}

		//Play different pitch on the first beat
		if (beat == 1f) {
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
		else {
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
	}

	/// <summary>
	/// No random roll here, so maxEnemies is the only limit on spawning.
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

	void Update(){
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}

}
