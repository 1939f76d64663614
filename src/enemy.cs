using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Flocking enemy. Neighbour and steering work runs in a coroutine at 0.05 to 0.15 s intervals;
/// LateUpdate only smooths and moves each frame.
/// </summary>
public class enemy : MonoBehaviour {

	//Keep track of all the enemies within the game
	static public List<enemy> enemies;

	static public float totalEnemies;
	public float TOTALENEMIES;

	//Basic boid things
	public Vector3 velocity;
	public Vector3 newVelocity;
	public Vector3 newPosition;
	public float speed;
	public Vector3 target = Vector3.zero;
	public List<enemy> neighbors;
	public List<enemy> collisionRisks;
	public enemy closest;

	public float minVelocity;
	public float nearDist;
	public float collisionDist;

	public float velocityMatchingAmount;
	public float flockCenteringAmount;
	public float collisionAvoidanceAmt;
	public float attractionAmount;
	public float avoidanceAmount;

	public float velocityLerpAmount;

	/// <summary>
	/// Subclasses set speed before calling this so Start can aim the first velocity at the player.
	/// </summary>
	protected void Awake (){

		if(viewController.S.gameStatus == gameMode.play){
			//Enemy target is the player
			target = gunController.S.transform.position;
			target.y = 0;
		}

		velocity = Vector3.zero;

		// The static list is shared by every enemy type and only created once.
		if (enemies == null){
			enemies = new List<enemy>();
		}

		//Add the script's gameobject to the array of gameobjects in enemies
		enemies.Add (this);

		neighbors = new List<enemy>();
		collisionRisks = new List<enemy>();

	}

	// Use this for initialization
	protected void Start () {
	
		Vector3 dir = target - transform.position;
		velocity = dir.normalized * speed;
	
		//Start the boid calculations
		StartCoroutine("BOIDCalculations");
	}

	IEnumerator BOIDCalculations(){
		while(true) {
			//If we need to update boids - Find all our neighbors
			List<enemy> neighbors = GetNeighbors(this);


			// Both counts track the list size so they stay in step with removeEnemy.
			totalEnemies = enemies.Count;
			TOTALENEMIES = totalEnemies;

			//Hand make them follow the rules
			newVelocity = velocity;
			newPosition = transform.position;

			// Null only when this is the sole enemy; averages are skipped then, avoiding division
			// by zero.
			if (neighbors != null){

				Vector3 neighborVel = GetAverageVelocity(neighbors);

				//Add a little of that neighbors velocity
				newVelocity += neighborVel * velocityMatchingAmount;

				//Get the averages
				Vector3 neighborOffsetCenter = GetAveragePosition(neighbors) -  transform.position;

				//Bring a little of the offset the newVelocity
				newVelocity += neighborOffsetCenter*flockCenteringAmount;
			}

			//Add velocity in the opposite direction of the collision risks
			Vector3 dist = Vector3.zero;
			if(collisionRisks != null){
				if(collisionRisks.Count > 0){
					Vector3 collisionAveragePos = GetAveragePosition(collisionRisks);
					dist = collisionAveragePos - transform.position;
					// Collision amounts are negative in subclasses, so adding this pushes away
					// from crowded neighbours.
					newVelocity += dist * collisionAvoidanceAmt;
				}
			}

			//Attraction to the target
			dist = target - transform.position;
			// Outside the avoidance radius the boid is pulled toward the target in proportion to
			// distance; inside it, it is pushed back by a fixed amount.
			if (dist.magnitude > avoidanceAmount){
				newVelocity += dist * attractionAmount;
			} else {
				newVelocity -= dist.normalized * avoidanceAmount;
			}

			//Generate new data every set period of milliseconds within this window
			yield return new WaitForSeconds(Random.Range (0.05f,0.15f));
		}
	}

	// Update is called once per frame
	protected void LateUpdate () {

		//Do some smoothing
		velocity = (1-velocityLerpAmount)*velocity + velocityLerpAmount * newVelocity;
		
		//Do some velocity caps
		if (velocity.magnitude > speed){
			velocity = velocity.normalized * speed;
		}


		//Cap minimum speed of the boid
		if (velocity.magnitude < minVelocity){
			// A zero velocity stays zero here because its normalized form is zero.
			velocity = velocity.normalized * minVelocity;
		}

		//Look ahead
		newPosition = transform.position + velocity * Time.deltaTime;
		// Height is kept so each subtype stays at the y set in its own Start.
		newPosition.y = transform.position.y;
		transform.LookAt (newPosition);


		transform.position = newPosition;

	}

	protected void FixedUpdate (){
		if(viewController.S.gameStatus == gameMode.play){
			//Enemy target is the player
			target = gunController.S.transform.position;
			target.y = 0;
		}
	}

	//Get the neighbors within a certain distance
	public List<enemy> GetNeighbors(enemy eoi){

		//Assuem there are no neighbors closer than this
		float minDist = float.MaxValue;
		closest = null;

		//Reset the neighbors and collision risks lists
		neighbors.Clear();
		collisionRisks.Clear();

		//For each enemy within the enemies list
		foreach (enemy e in enemies){
			//If it's us, then skip
			if (e == eoi){
				continue;
			}

			//Get the direction and distance between the enemy of interest and current enemy
			Vector3 dir = e.transform.position - eoi.transform.position;
			float dist = dir.magnitude;

			//Keeptrack of the min distance
			if (dist < minDist){
				minDist = dist;
				closest = e;
			}

			//Add to neighbors if its within the near distance
			if (dist < nearDist){
				neighbors.Add (e);
			}

			//Add to collision risks if the distance is within the collisin distance
			if (dist < collisionDist){
				collisionRisks.Add (e);
			}
		}

		//If there are no neighbors, add the closest to neighbors
		if (neighbors.Count == 0){
			if (closest == null){
				return null;
			}
			neighbors.Add (closest);
		}

		return neighbors;

	}

	//This gets the average position between all boids in the list
	public Vector3 GetAveragePosition(List<enemy>someBoids){
		Vector3 sum = Vector3.zero;
		foreach(enemy e in someBoids){
			sum += e.transform.position;
		}
		// Callers must pass a non-empty list, or the result is NaN.
		return sum / someBoids.Count;
	}

	//This gets the velocity between a list of enemies
	public Vector3 GetAverageVelocity(List<enemy>someEnemies){
		Vector3 sum = Vector3.zero;
		foreach(enemy e in someEnemies){
			sum += e.velocity;
		}
		return sum / someEnemies.Count;
	}

	protected void removeEnemy (enemy e){
		enemies.Remove(e);
		totalEnemies = enemies.Count;
		TOTALENEMIES = totalEnemies;
	}

	/// <summary>
	/// Subclasses spawn effects and destroy the object; the base only unregisters.
	/// </summary>
	public virtual void nuclearExplosion (enemy e, Vector3 center){

		//explode like crazy
		removeEnemy (e);
	}

	public void clearScreen (enemy e){
		Destroy(e.gameObject);
		removeEnemy (e);
	}



}
