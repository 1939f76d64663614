/*
 * Slow boid enemy at ground height that flocks tightly. It damages the player at most once per
 * dmgPeriod within two units. On a bullet hit or nuclearExplosion it shows a pooled death effect,
 * leaves the enemies list and destroys itself.
 */
using UnityEngine;

public class enemyIncher : enemy {

	GameObject bloodSplatter;
	public float dmgTime, dmgPeriod = 1f;
	
	// Use this for initialization
	void Awake () {
		speed = 2f;
		base.Awake ();
		
		//Boid initialization values
		minVelocity = 0;
		nearDist = 20.0f;
		collisionDist = 0.85f;
		
		velocityMatchingAmount = 0.01f;
		// Pulls hard toward the neighbors' average position while barely copying their average
		// velocity.
		flockCenteringAmount = 2f;
		// Negative: the -5 scale turns the offset toward nearby collision risks into a strong push
		// away from them.
		collisionAvoidanceAmt = -5;
		attractionAmount = 0.05f;
		avoidanceAmount = 0.1f;
		
		velocityLerpAmount = 0.25f;
	}
	
	void Start () {

		Vector3 pos = transform.position;
		pos.y = 0.25f;
		transform.position = pos;
		
		dmgTime = Time.time;
		base.Start ();
	}
	
	void OnTriggerEnter (Collider coll){
		
		if (coll.tag == "Bullet") {

			Vector3 hitV = coll.GetComponent<Rigidbody>().velocity;
			hitV.y = 0;
			
			bloodSplatter = objectPool.S.GetPooledEnemyDeath();
			bloodSplatter.transform.position = transform.position;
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
	

	void FixedUpdate () {
		base.FixedUpdate ();
		
		if( (transform.position - PlayerController.S.transform.position).magnitude < 2 && Time.time - dmgTime > dmgPeriod){
			PlayerController.S.playerHit ();
			dmgTime = Time.time;
		}
	}
	
	public override void nuclearExplosion (enemy e, Vector3 v){
		
		//Get blood real quick
		bloodSplatter = objectPool.S.GetPooledEnemyDeath();
		
		
		bloodSplatter.transform.position = transform.position;
		// Unlike the bullet case, the effect faces the explosion point passed in v.
		bloodSplatter.transform.LookAt(v);
		bloodSplatter.SetActive(true);
		bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();
		
		base.nuclearExplosion (e, v);
		
		Destroy (gameObject);
	}
}
