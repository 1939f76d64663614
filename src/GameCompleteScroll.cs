/*
 * Reads the player's final kills, nukes and deaths from PlayerController.S, decides nine
 * achievement flags from them, then plays a timed end screen. Each reveal step turns on its Text
 * objects and uses Invoke to schedule the next step by method name, so the steps form one chain
 * started from Start. Awake publishes the instance as S so other scripts can read playerKills in
 * their own Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteScroll : MonoBehaviour {

	/// <summary>
	/// Set in Awake, which runs before any Start, so scripts reading S.playerKills in Start find
	/// the instance.
	/// </summary>
	public static GameCompleteScroll S;
	public Text fendOff1;
	public Text fendOff2;

	public Text kills;
	public Text deaths;
	public Text nukes;

	public Text killsText;
	public Text deathsText;
	public Text nukesText;

	public Text yourAchieves;

	/// <summary>
	/// Each achievement has a pair of Texts that are shown and tinted together.
	/// </summary>
	public Text achieve1;
	public Text achieve1b;
	public Text achieve2;
	public Text achieve2b;
	public Text achieve3;
	public Text achieve3b;
	public Text achieve4;
	public Text achieve4b;
	public Text achieve5;
	public Text achieve5b;
	public Text achieve6;
	public Text achieve6b;
	public Text achieve7;
	public Text achieve7b;
	public Text achieve8;
	public Text achieve8b;
	public Text achieve9;
	public Text achieve9b;
	/// <summary>
	/// Decided once in Start; ShowAchieveN reads the matching aN.
	/// </summary>
	public bool a1 = false;
	public bool a2 = false;
	public bool a3 = false;
	public bool a4 = false;
	public bool a5 = false;
	public bool a6 = false;
	public bool a7 = false;
	public bool a8 = false;
	public bool a9 = false;
	public int playerKills = 0;
	public int playerDeaths = 0;
	public int playerNukes = 0;
	/// <summary>
	/// Pale green (148/255 on red and blue) given to both Texts of an earned achievement; unearned
	/// ones keep their own color.
	/// </summary>
	private Color yesAchieve = new Color (148f/255f, 1f, 148f/255f);
	private Color noAchieve = new Color (1f, 148f/255f, 148f/255f);

	public AudioSource success;
	public AudioSource fail;

	void Awake(){
		S = this;
	}

	// Use this for initialization
	void Start () {

		// Values are copied once, so later changes on PlayerController do not reach this screen.
		playerKills = PlayerController.S.killCount;
		playerNukes = PlayerController.S.nukeCount;
		playerDeaths = PlayerController.S.deathCount;

		// a1 needs zero deaths and health exactly 100, so a1 implies a2, and a2 implies a3.
		if (playerDeaths == 0 && PlayerController.S.health == 100) {
			a1 = true;
		}
		if (playerDeaths == 0) {
			a2 = true;
		}
		if (playerDeaths < 3) {
			a3 = true;
		}
		// More than 30 deaths; it can never be true together with a2 or a3.
		if (playerDeaths > 30) {
			a4 = true;
		}
		if (playerNukes == 0) {
			a5 = true;
		}
		// Kill thresholds stack: 3000 kills sets a6 and a7 only, 9000 sets a6 through a9.
		if (playerKills >= 1000) {
			a6 = true;
		}
		if (playerKills >= 2500) {
			a7 = true;
		}
		if (playerKills >= 5000) {
			a8 = true;
		}
		if (playerKills >= 9000) {
			a9 = true;
		}

		// Timeline from Start: first line at 2s, second at 4s, total labels at 6s, values at 6.5s,
		// header at 7.5s, then one achievement per second from 8.5s to 16.5s.
		Invoke ("ShowFendOff1", 2f);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void ShowFendOff1() {
		fendOff1.gameObject.SetActive (true);
		// Needs a GameCompleteColorLerper on the same object, or GetComponent returns null and the
		// call throws, breaking the chain.
		fendOff1.GetComponent<GameCompleteColorLerper> ().setNewDestinationValue (Color.white);
		Invoke ("ShowFendOff2", 2f);
	}

	void ShowFendOff2() {
		fendOff2.gameObject.SetActive (true);
		fendOff2.GetComponent<GameCompleteColorLerper> ().setNewDestinationValue (Color.white);
		Invoke ("ShowTotals", 2f);
	}

	void ShowTotals() {
		killsText.gameObject.SetActive (true);
		deathsText.gameObject.SetActive (true);
		nukesText.gameObject.SetActive (true);
		// Invoke finds the method by its name string, so renaming a step without changing this
		// string stops the sequence.
		Invoke ("TabulateTotals", 0.5f);
	}

	void TabulateTotals() {
		kills.gameObject.SetActive (true);
		deaths.gameObject.SetActive (true);
		nukes.gameObject.SetActive (true);
		deaths.text = playerDeaths.ToString();
		nukes.text = playerNukes.ToString();
		Invoke ("ShowAchieve", 1f);
	}

	void ShowAchieve() {
		yourAchieves.gameObject.SetActive (true);
		Invoke ("ShowAchieve1", 1f);
	}

	/// <summary>
	/// Each achievement step shows both Texts, plays the success or fail sound, and tints only on
	/// success.
	/// </summary>
	void ShowAchieve1() {
		achieve1.gameObject.SetActive (true);
		achieve1b.gameObject.SetActive (true);
		if (a1) {
			success.Play ();
			achieve1.color = yesAchieve;
			achieve1b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve2", 1f);
	}

	void ShowAchieve2() {
		achieve2.gameObject.SetActive (true);
		achieve2b.gameObject.SetActive (true);
		if (a2) {
			success.Play ();
			achieve2.color = yesAchieve;
			achieve2b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve3", 1f);
	}

	void ShowAchieve3() {
		achieve3.gameObject.SetActive (true);
		achieve3b.gameObject.SetActive (true);
		if (a3) {
			success.Play ();
			achieve3.color = yesAchieve;
			achieve3b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve4", 1f);
	}

	void ShowAchieve4() {
		achieve4.gameObject.SetActive (true);
		achieve4b.gameObject.SetActive (true);
		if (a4) {
			success.Play ();
			achieve4.color = yesAchieve;
			achieve4b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve5", 1f);
	}

	void ShowAchieve5() {
		achieve5.gameObject.SetActive (true);
		achieve5b.gameObject.SetActive (true);
		if (a5) {
			success.Play ();
			achieve5.color = yesAchieve;
			achieve5b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve6", 1f);
	}

	void ShowAchieve6() {
		achieve6.gameObject.SetActive (true);
		achieve6b.gameObject.SetActive (true);
		if (a6) {
			success.Play ();
			achieve6.color = yesAchieve;
			achieve6b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve7", 1f);
	}

	void ShowAchieve7() {
		achieve7.gameObject.SetActive (true);
		achieve7b.gameObject.SetActive (true);
		if (a7) {
			success.Play ();
			achieve7.color = yesAchieve;
			achieve7b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve8", 1f);
	}

	void ShowAchieve8() {
		achieve8.gameObject.SetActive (true);
		achieve8b.gameObject.SetActive (true);
		if (a8) {
			success.Play ();
			achieve8.color = yesAchieve;
			achieve8b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
		Invoke ("ShowAchieve9", 1f);
	}

	/// <summary>
	/// Last step: it schedules nothing, so the sequence ends here.
	/// </summary>
	void ShowAchieve9() {
		achieve9.gameObject.SetActive (true);
		achieve9b.gameObject.SetActive (true);
		if (a9) {
			success.Play ();
			achieve9.color = yesAchieve;
			achieve9b.color = yesAchieve;
		}
		else {
			fail.Play ();
		}
	}
}
