using UnityEngine;
using UnityEngine.UI;

public class GameCompleteLerper : MonoBehaviour {

	private int start;
	private int final;
	private int textVal;
	private float actualVal;
	private Text theText;
	public float rate = 1;

	// Use this for initialization
	void Start () {
		// Reads the total from GameCompleteScroll.S, so that component must exist in the scene.
		final = GameCompleteScroll.S.playerKills;
		theText = GetComponent<Text> ();
		textVal = 0;
		actualVal = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (textVal != final) {

			//Overshoot previous then drop to desired value
			actualVal = Mathf.Lerp(actualVal, final*1.01f, rate*Time.deltaTime);
			if (actualVal > final) {
				actualVal = final;
			}
			textVal = (int)actualVal;
		}
		theText.text = textVal.ToString();
	}
}
