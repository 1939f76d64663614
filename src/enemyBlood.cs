using UnityEngine;

/// <summary>
/// A single blood droplet flung by a death splatter.
/// </summary>
public class enemyBlood : MonoBehaviour {
	Rigidbody blood;
	float speed = 7f;
	
	void Awake (){
		blood = GetComponent<Rigidbody> ();
	}

	public void Bloodshed (Vector3 dir){

		//Apply a force in the direction of the bullet
		float addX = dir.x + Random.Range(-0.2f,0.2f) ;
		float addY = 0f ;
		float addZ = dir.z + Random.Range(-0.2f,0.2f) ;
		// Direction is jittered by up to 0.2 on x and z, then normalized, so every droplet moves
		// at exactly speed 7.
		blood.velocity = new Vector3(addX, addY, addZ).normalized * speed;
		
	}

}
