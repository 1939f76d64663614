/*
 * Fast boid enemy held at a fixed height. It damages the player at most once per dmgPeriod while
 * within two units. On a bullet hit or nuclearExplosion it spawns a pooled blood effect, leaves
 * the shared enemies list and destroys itself.
 */
using UnityEngine;

public class enemyBat : enemy {

	GameObject bloodSplatter;
	public float dmgTime, dmgPeriod = 1f;

	// Use this for initialization
	void Awake () {
		speed = 5.75f;
		base.Awake ();
		
		//Boid initialization values
		minVelocity = 0;
		nearDist = 20.0f;
		collisionDist = 0.5f;
		
		velocityMatchingAmount = 0.5f;
		flockCenteringAmount = 0.05f;
		// Negative, so the pull toward the average collision-risk position in enemy becomes a push
		// away from it.
		collisionAvoidanceAmt = -1;
		attractionAmount = 0.02f;
		avoidanceAmount = 0.75f;
		
		velocityLerpAmount = 0.25f;
	}
	
	void Start () {

		Vector3 pos = transform.position;
		pos.y = 0.8f;
		transform.position = pos;

		dmgTime = Time.time;
		base.Start ();
	}

	void OnTriggerEnter (Collider coll){

		if (coll.tag == "Bullet") {
			
			//Get blood real quick
			Vector3 hitV = coll.GetComponent<Rigidbody>().velocity;
			hitV.y = 0;

			bloodSplatter = objectPool.S.GetPooledEnemyDeath();
			bloodSplatter.transform.position = transform.position;
			// Points the effect opposite the bullet's flattened velocity before its blood is
			// launched.
			bloodSplatter.transform.LookAt(transform.position - hitV);
			bloodSplatter.SetActive(true);
			bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();
			
			PlayerController.S.killCount++;
			
			//remove it from the boid manager
			removeEnemy (this);
			
			//Destroy this object
			Destroy (gameObject);
			
			// Count the hit
			coll.GetComponent<gunBullets>().Hit();
			
		} 
	}

	void OnTriggerStay(Collider coll){

		//If it's colliding with the terrain, velocity should go to zero
		if(coll.tag == "Terrain"){
			velocity = Vector3.zero;
		}
	}

	void FixedUpdate () {
		base.FixedUpdate ();

		// Example: with dmgPeriod 1 and the last hit at 10.0 s, a bat within two units next deals
		// damage at the first physics step after 11.0 s.
		if( (transform.position - PlayerController.S.transform.position).magnitude < 2 && Time.time - dmgTime > dmgPeriod){
			PlayerController.S.playerHit ();
			dmgTime = Time.time;
		}
	}

	public override void nuclearExplosion (enemy e, Vector3 v){

		//Get blood real quick
		bloodSplatter = objectPool.S.GetPooledEnemyDeath();
		
		
		bloodSplatter.transform.position = transform.position;
		bloodSplatter.transform.LookAt(v);
		bloodSplatter.SetActive(true);
		bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

		base.nuclearExplosion (e, v);

		Destroy (gameObject);
	}
}
