/*
 * Each time it is enabled, it deactivates itself three seconds later.
 */
using UnityEngine;

public class enemyBloodHit : MonoBehaviour {

	void OnEnable(){
		Invoke ("Remove", 3f);
	}

	void Remove(){
		gameObject.SetActive (false);
	}
}
