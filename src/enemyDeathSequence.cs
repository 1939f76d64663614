/*
 * Pooled death effect. Awake records each blood piece's local position, and ActivateBlood launches
 * every piece along the back-from-front direction. After 4.2 seconds, CleanUp restores positions
 * and rotations, then deactivates the object for reuse.
 */
using UnityEngine;

public class enemyDeathSequence : MonoBehaviour {
	public enemyBlood[] bloodspots;
	private Vector3[] bloodLocations;
	public GameObject back, front;
	public AudioSource squish;

	// Set up the position of everything
	void Awake(){
		squish = GetComponent<AudioSource>();
		bloodspots = gameObject.GetComponentsInChildren<enemyBlood> ();
		bloodLocations = new Vector3[bloodspots.Length];


		for (int i=0; i < bloodLocations.Length; i++){
			bloodLocations[i] = bloodspots[i].transform.localPosition;
		}
	}

	void OnEnable(){
		// Randomizes pitch within 0.9 to 1.1 each time the pooled object is reused.
		squish.pitch = 1 + Random.Range (-0.1f, 0.1f);
	}

	public void ActivateBlood (){
		//Get the direction

		Vector3 dir = -(front.transform.position - back.transform.position);

		foreach (enemyBlood spots in bloodspots){
			spots.Bloodshed (dir);
		}

		//Reset everything after a delay
		Invoke ("CleanUp", 4.2f);
	}


	void CleanUp (){
		for (int i=0; i < bloodLocations.Length; i++){
			bloodspots[i].transform.localPosition = bloodLocations[i];
			bloodspots[i].transform.rotation = Quaternion.Euler (Vector3.zero);
		}

		gameObject.SetActive (false);
	}

}
