/*
 * Publishes itself as the static S on Awake and, during play, tracks the gun's position flattened
 * to ground height.
 */
using UnityEngine;

public class boidManager : MonoBehaviour {
		static public boidManager S;
		public Vector3 target = Vector3.zero;

		// Use this for initialization
		void Awake () {
			S = this;
		}
		
		void Start () {
		
		}

		void LateUpdate () {
			if(viewController.S.gameStatus == gameMode.play){
				target = gunController.S.transform.position;
				target.y = 0;
			}
		}
}
