/*
 * Keeps the gun 0.7 above the player and turns it on the Y axis toward the point under the mouse
 * cursor. It fires pooled bullets from the spawner and launches nukes toward a chosen point. The
 * static S gives other scripts access to the latest instance, which is set in Awake.
 */
using UnityEngine;

public class gunController : MonoBehaviour {

    public static gunController S;
	public GameObject bullets;
    public GameObject spawner;
    public GameObject target;
    public GameObject nuke;
    public GameObject flameThrower;
	
	Vector3 mousePos;
	Vector3 mouseWorld;

    GameObject newBullet;
    GameObject newNuke;

    void Awake()
    {
        S = this;
    }

    void FixedUpdate ()
    {
        transform.position = PlayerController.S.transform.position + new Vector3(0f,0.7f,0f);
        mousePos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        // Only layer 8 is tested, so the cursor ray ignores all other colliders.
        int mask = 1 << 8;
        RaycastHit hit;
		if (Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity, mask)){
			Vector3 pos = PlayerController.S.transform.position;
			// The player's height is dropped so the yaw is measured on the ground plane. The angle
			// is negated when the hit is left of the player, giving a signed rotation from +Z.
			Vector3 relativePos = hit.point - new Vector3(pos.x,0,pos.z);
            float angle = Vector3.Angle(new Vector3(0, 0, 1) ,relativePos);
            if (hit.point.x - PlayerController.S.transform.position.x < 0)
                angle *= -1;
            transform.eulerAngles = new Vector3(0f,angle,0f);
		}
    }

	public void Fire(){
        // The bullet is placed at the spawner and aimed while still inactive, and only then
        // activated.
        newBullet = objectPool.S.GetPooledBullet();
		newBullet.transform.position = spawner.transform.position;
        newBullet.GetComponent<gunBullets>().Fire();
        newBullet.gameObject.SetActive(true);
	}

    public void FireNuke(Vector3 target)
    {
        newNuke = Instantiate(nuke);
        newNuke.transform.position = transform.position + new Vector3(0f, 0f, 0f);
        // This must be called right after Instantiate, before the nuke's Start runs, because Start
        // reads the target to work out the launch.
        newNuke.GetComponent<nukeController>().initiateTarget(target);
    }
}
