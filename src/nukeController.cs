/*
 * Launches a physics projectile at a fixed 50° elevation with just enough speed to land on its
 * target, keeps it turned along its path, and creates an explosion when it touches terrain.
 */
using UnityEngine;

public class nukeController : MonoBehaviour {

    public GameObject explosion;
    private Vector3 target;
    private Vector3 start;
    private Rigidbody thisNuke;
    private float speed;
    private float angle = 50f;

    void Start () 
    {
        start = transform.position;
        // The horizontal direction is normalized, and y is then set to tan 50°. After normalizing
        // again, the velocity rises at exactly 50°.
        Vector3 theDirection = target-start;
        theDirection.y = 0;
        float distance = theDirection.magnitude;
        theDirection = theDirection.normalized;
        theDirection.y = Mathf.Tan(angle*Mathf.Deg2Rad);
        // From range R = v²·sin2θ / g: v = sqrt(g·d / (2·sinθ·cosθ)). Example: d = 10 gives
        // sqrt(98 / 0.985) ≈ 9.97. It lands on target only for equal launch and landing heights
        // under 9.8 gravity.
        speed = Mathf.Sqrt((9.8f * distance)/(2 * Mathf.Sin(angle*Mathf.Deg2Rad)*Mathf.Cos(angle*Mathf.Deg2Rad)));
        thisNuke = GetComponent<Rigidbody>();
        thisNuke.velocity = theDirection.normalized * speed;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The nuke looks at the point behind it along the velocity, so its forward axis stays
        // opposite to its flight.
        transform.LookAt(transform.position - thisNuke.velocity);
	}

    void OnTriggerEnter (Collider coll)
    {
        if (coll.tag == "Terrain") 
        {
            explosion = Instantiate(explosion);
            explosion.transform.position = transform.position;
            Destroy(gameObject);
        } 
        
    }

    public void initiateTarget(Vector3 v)
    {
        target = v;
    }
}
