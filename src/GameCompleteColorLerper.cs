/*
 * Fades the attached Text's color toward a target set by setNewDestinationValue, moving part of
 * the remaining gap every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteColorLerper : MonoBehaviour {

	private Color currentCol;
	private Color destinationCol;
	public float lerpRate = 0.5f;
	Text currentText;

	// Use this for initialization
	void Start () {
		currentText = GetComponent<Text> ();
		currentCol = currentText.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (currentCol != destinationCol) {
			// Each frame moves deltaTime*lerpRate of the remaining gap, e.g. 0.5 at 60 fps is
			// under 1%, so the fade slows as it nears the target.
			Color lerpedColor = Color.Lerp (currentCol, destinationCol, Time.deltaTime * lerpRate);
			currentText.color = lerpedColor;
			currentCol = lerpedColor;
		}
	}

	public void setNewDestinationValue(Color c)
	{
		destinationCol = c;
	}
}
