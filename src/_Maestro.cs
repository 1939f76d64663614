using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Conductor that reads a beat file (first line bpm, then "loop N" headers each followed by
/// instrument rows of 17 ints) and fires section audio on every sixteenth-note step.
/// </summary>
public class _Maestro : MonoBehaviour {
	//Initialize the BeatFile
	public string theBeatFile = "0beat";

	//Create a game object to send to each section
	public GameObject[] sections;

	//We need a new beat for each bar/loop
	//Each loop has its number of beats (16,15,14... etc) it ends on
	//Store it all in an array
	//In LateUpdate, we upon interval ends, we can check to see if we are still within playable interval
	float timeBetweenBeats;
	public bool startTrigger;
	float beat;
	float bpm = 100;


	//The main section will be an array of loops (specified in .txt + beatfile)

	int[][][] loopLibrary;
	int[] totalLoopIters;
	int numLoops;
	List<int> instrumentsPerLoop;

	int currentBeat, currentLoop, loopIteration;
	int currentMeasure;
	bool endOfSong;

	//on start we will need to instantiate the loops, and read from the beatfile
	void Start () {
		//Create a reader
		StringReader reader = null;

		//Create a list holding the number of instruments in each loop
		instrumentsPerLoop = new List<int>();

		//Load the beat file
		TextAsset BF = Resources.Load<TextAsset>(theBeatFile);
		// Throws if no TextAsset named theBeatFile exists under Resources, since Load returns
		// null.
		reader = new StringReader(BF.text);

		//Read the first line (the bpm)
		string currLine = reader.ReadLine();

		//ALL THIS IS TO FIND THE SIZE OF THE MULTIARRAY
		numLoops = 1;
		string[] infoOnLine;

		//Count the instruments in the current loop
		int instrumentsInLoop = 0;

		//Skip the header line of the first loop
		currLine = reader.ReadLine();
		// First pass only counts instrument rows per loop so the jagged arrays can be sized; the
		// first "loop" header was already skipped, so numLoops starts at 1.
		while ((currLine = reader.ReadLine()) != null){

			//Split the line
			infoOnLine = currLine.Split(' ');

			//If the first index is "loop", we start a new loop
			if (infoOnLine[0] == "loop"){
				numLoops ++;
				instrumentsPerLoop.Add(instrumentsInLoop);
				instrumentsInLoop = 0;
			}else {
				instrumentsInLoop ++;
			}
		}

		//When the file ends, add the instrument count of the last loop
		instrumentsPerLoop.Add(instrumentsInLoop);

		//Create a new array to hold the number of loops • loop iterations
		totalLoopIters = new int[numLoops];

		//Do the instrumentPerLoops
		//Create the multi array for each beat
		loopLibrary = new int[numLoops][][];

		//Create a new reader to begin again at the top of the file
		reader = new StringReader(BF.text);

		//Read the first line of the document again to get the bpm
		currLine = reader.ReadLine();
		// The bpm line must parse as a float or Start throws before any arrays are filled.
		bpm = float.Parse(currLine);

		//A second index for the loop number
		int loopIndex = 0;

		//GRAB ALL VALUES
		while ((currLine = reader.ReadLine()) != null){

			//Split the line
			infoOnLine = currLine.Split(' ');

			//If the first index is "loop", we start a new loop
			if (infoOnLine[0] == "loop"){
				//Grab the second info which is the number of times this loop iterates
				totalLoopIters[loopIndex] = int.Parse(infoOnLine[1]);

			}

			//Create a 2d array of the number of instuments in each loop
			loopLibrary[loopIndex] = new int[instrumentsPerLoop[loopIndex]][];

			//Create a second array that holds the data for each instrument per loop
			for(int k = 0; k < instrumentsPerLoop[loopIndex]; k ++){

				//Create the second array to hold all song data
				loopLibrary[loopIndex][k] = new int[17];

				//Read the new line
				currLine = reader.ReadLine();

				//Split the line
				infoOnLine = currLine.Split(' ');

				//Read the numbers and assign
				for (int i = 0; i < 17; i++){
					// Index 0 is the section index into sections; indices 1 to 16 are the step
					// flags, where 1 means play on that step. A row with fewer than 17 tokens
					// throws.
					loopLibrary [loopIndex] [k] [i] = int.Parse(infoOnLine [i]);
				}

			}

			//Iterate the loop number index
			loopIndex ++;
		}

		//Find the time between beats
		timeBetweenBeats = 1f / bpm * 60f / 4f;
		
	}

	public void StartKeepingTime (){
		beat = Time.time;
		currentLoop = 0;
		currentBeat = 1;
		loopIteration = 0;
		//If the first loop's total is zero, it too will never end
		if (totalLoopIters[0] == 0){
			totalLoopIters[0] = 1000;
		}
	}

	// Update is called once per frame
	void LateUpdate () {

		//Let the game know its time to start!
		if(startTrigger){

			//When its time to play, we've either enetered game play or loading game.
			//If within interval length, play the beat.
			if (Time.time - beat >= timeBetweenBeats && !endOfSong){
				//If its the first beat
				if (currentBeat == 1 ){
					//If we are iterating the loop and have met our iteration count
					if(loopIteration >= totalLoopIters[currentLoop]){

						//Increment the loop counter
						currentLoop ++;

						//End the song if it reaches the end of the loop array
						if(currentLoop == numLoops){
							// Returning here leaves beat unchanged, but endOfSong stops all
							// further beats.
							endOfSong = true;
							return;
						}

						//If the total loops becomes zero, the loop will never end
						if (totalLoopIters[currentLoop] == 0){
							//Continue loop forever
							totalLoopIters[currentLoop] = 1000;
						}
						// Entering a new loop counts as its first pass, so iteration starts at 1,
						// not 0.
						loopIteration = 1; //The first iteration has already been counted starting loop

					}else {
						//If its not the end of the loop, iterate it!
						loopIteration ++;
					}
				}

				//Go through a loop and see if a beat exists within
				for(int k = 0; k < loopLibrary[currentLoop].Length; k ++){
					//If a beat was found && theres a corresponding instrument && were on the right slot
					if (loopLibrary [currentLoop] [k] [currentBeat] == 1){
						// A section index past the end of sections throws rather than being
						// skipped.
						if (sections [loopLibrary [currentLoop] [k] [0]] != null){
							if (sections[loopLibrary[currentLoop][k][0]].activeSelf){
								sections [loopLibrary [currentLoop] [k] [0]].GetComponent<_SectionLead> ().PlayAudio (currentLoop, currentBeat, currentMeasure);

							}
						}
					}
				}

				//Update the time since the last beat passed
				beat = beat + timeBetweenBeats;

				//Iterate the beat
				currentBeat ++;

				//If the beat exceeds the beat bar count threshold, reset the bar;
				if (currentBeat > 16){
					// Sixteen steps per measure; with bpm 100 each step is 60/100/4 = 0.15
					// seconds.
					currentBeat = 1;

					currentMeasure ++;

				}
			}
		}
	}

	private void Update(){
		//Destroy the conductor once it has no children left
		if (transform.childCount == 0){
			// Destroys the conductor as soon as it has no children, including on the first frame
			// if it starts empty.
			Destroy(this.gameObject);
		}
	}
}
