/*
 * Fades in credits in order: the completion text at once, the song title three seconds later, the
 * URL one second after that, then clears all three six seconds on.
 */
using UnityEngine;
using UnityEngine.UI;

public class completionTextController : MonoBehaviour
{

		public Text completionText, descriptiveText,URLText;
		GameCompleteColorLerper completionLerper,descriptionLerper,URLLerper;
		string songString,URLString;

		// Use this for initialization
		void Awake ()
		{

				// The completion lerper sits on this object; the other two sit on the objects of
				// their Text components.
				completionLerper = GetComponent <GameCompleteColorLerper> ();
				descriptionLerper = descriptiveText.GetComponent<GameCompleteColorLerper>();
				URLLerper = URLText.GetComponent<GameCompleteColorLerper>();


				completionLerper.setNewDestinationValue (Color.clear);
				descriptionLerper.setNewDestinationValue (Color.clear);
				URLLerper.setNewDestinationValue (Color.clear);
		}

		public void SetUpTheNextTransition (string theSong, string theURL)
		{
				descriptiveText.text = theSong;
				URLText.text = theURL;
				initiateSongCredits ();
		}

		void initiateSongCredits ()
		{
				completionLerper.setNewDestinationValue (Color.white);
				// Invoke finds the method by its name, so renaming the target method silently
				// stops the chain.
				Invoke ("displayerSongTitle", 3);
		}

		void displayerSongTitle ()
		{
				descriptionLerper.setNewDestinationValue (Color.white);
				Invoke ("displayURLCredits", 1.0f);
		}

		void displayURLCredits ()
		{
				URLLerper.setNewDestinationValue (Color.white);
				Invoke ("clearAllText", 6.0f);
		}

		void clearAllText ()
		{
				completionLerper.setNewDestinationValue (Color.clear);
				descriptionLerper.setNewDestinationValue (Color.clear);
				URLLerper.setNewDestinationValue (Color.clear);
		}
}
