/*
 * Moves one pooled bullet. Fire launches it from the gun's spawner toward the aim target, and Hit
 * deactivates it so the pool can reuse it. Hit is called when the bullet strikes something or
 * after a set duration.
 */
using UnityEngine;

public class gunBullets : MonoBehaviour {

    Vector3 spawnLoc;
    Vector3 target;
    Vector3 direction;
    public Rigidbody thisBullet;
    public float speed = 50f;
    public float duration = 0.5f;

    void Awake()
    {
        thisBullet = GetComponent<Rigidbody>();
    }
    void OnEnable()
    {
    }

    public void Fire()
    {
        spawnLoc = gunController.S.spawner.transform.position;
        target = gunController.S.target.transform.position;
        // Jitter: y moves by a random amount in [-0.02, 0] and x by one in [-0.02, 0.02], giving a
        // slight downward-biased spread.
        target.y += Random.Range(-0.01f, 0.01f) - 0.01f;
        target.x += Random.Range(-0.02f, 0.02f);
        direction = target-spawnLoc;
        thisBullet.velocity = direction.normalized *speed;
        // Vector3.Angle is unsigned (0–180). Negating it when x < 0 turns it into a signed yaw
        // from +Z.
        float angle = Vector3.Angle(new Vector3(0, 0, 1), direction);
        if (direction.x < 0)
            angle *= -1;
        transform.eulerAngles = new Vector3(90f,angle,0f);
        Invoke("Hit", duration);
    }

    /// <summary>
    /// Cancelling here stops a pending Hit from an earlier shot from deactivating the bullet after
    /// it has been fired again.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }
    
    public void Hit()
    {
        gameObject.SetActive(false);
    }
}
