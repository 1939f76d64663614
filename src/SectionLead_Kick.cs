using UnityEngine;

public class SectionLead_Kick : _SectionLead {

	public float maxEnemies;
	public GameObject[] instruments;

	/// <summary>
	/// Sound and strobe fire on every call, even when the enemy cap blocks spawning.
	/// </summary>
	public override void PlayAudio(float loop, float beat, float measure) {
		//Play kick throughout
		if (instruments[0] != null && instruments[0].activeSelf) {


			//Play the kick sample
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
