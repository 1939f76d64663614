/*
 * Runs one spider enemy. It tunes its flocking weights at creation and places itself on the ground
 * plane. Each physics step it damages the player at a limited rate while close, and raises its
 * avoidance weight when the gun's aim ray hits it first. When a bullet or a nuke kills it, it
 * places a pooled blood-splatter effect, turned to match the hit, before it is destroyed.
 */
using UnityEngine;

public class enemySpider : enemy {

    GameObject bloodSplatter;
    public float dmgTime;
    public float dmgPeriod = 1f;

    /// <summary>
    /// speed is set before base.Awake runs, so base.Awake sees 4.25. The weights below are set
    /// after it, so they replace anything base.Awake assigns to them.
    /// </summary>
    void Awake() 
    {
        speed = 4.25f;
        base.Awake();
        minVelocity = 0f;
        nearDist = 10f;
        collisionDist = 3f;
        velocityMatchingAmount = 0.01f;
        flockCenteringAmount = 0.0f;
        collisionAvoidanceAmt = -0.25f;
        attractionAmount = 0.02f;
        avoidanceAmount = 0.5f;
        velocityLerpAmount = 0.25f;
    }

    /// <summary>
    /// The spider is moved onto y = 0. dmgTime starts at spawn time, so the player can't be hurt
    /// until dmgPeriod has passed since spawning.
    /// </summary>
    new void Start ()
    {    
        Vector3 position = transform.position;
        position.y = 0;
        transform.position = position;
        dmgTime = Time.time;
        base.Start();
    }
    

    void OnTriggerEnter (Collider coll)
    {
        // Bullet velocity is flattened, and the splatter looks at the point behind the spider
        // along that velocity, so its forward axis points back against the shot.
        if (coll.tag == "Bullet") 
        {
            Vector3 bulletVelocity = coll.GetComponent<Rigidbody>().velocity;
            bulletVelocity.y = 0;
            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position;
            bloodSplatter.transform.LookAt(transform.position - bulletVelocity);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();
            // Destroy is deferred to the end of the frame, so the bullet's Hit below still runs
            // and returns the bullet to its pool.
            PlayerController.S.killCount++;
            removeEnemy(this);
            Destroy(gameObject);
            coll.GetComponent<gunBullets>().Hit();
        } 
        
    }

    /// <summary>
    /// Velocity is zeroed on every physics step while the spider overlaps terrain.
    /// </summary>
    void OnTriggerStay (Collider coll)
    {
        if (coll.tag == "Terrain") 
        {
            velocity = Vector3.zero;
        } 
        
    }

    new void FixedUpdate()
    {
        base.FixedUpdate();
        // Contact damage happens at most once per dmgPeriod. Example: a hit at t = 11.02 with
        // dmgPeriod 1 blocks any further hit until t passes 12.02, however long the spider stays
        // within 2 units.
        if ((transform.position - PlayerController.S.transform.position).magnitude < 2f)
        {
            if (Time.time - dmgTime > dmgPeriod)
            {
                PlayerController.S.playerHit();
                dmgTime = Time.time;
            }
        }

        // This is only checked within 10 units of the player. A ray from the gun at height 0.25
        // along the aim direction sets 10 when this spider is the first thing hit. It resets to
        // 0.5 when the ray hits nothing, and leaves the value as it is when the ray hits something
        // else.
        if ((transform.position - PlayerController.S.transform.position).magnitude < 10f)
        {
            RaycastHit hit;
            Vector3 gunDirection = gunController.S.target.transform.position-gunController.S.spawner.transform.position;
            Vector3 gunPosition = gunController.S.transform.position;
            gunPosition.y = 0.25f;
            if (Physics.Raycast(gunPosition, gunDirection, out hit, 10f))
            {
                if (hit.collider.gameObject == this.gameObject)
                {
                    avoidanceAmount = 10f;
                }
            }
            else
                avoidanceAmount = 0.5f;
        }
    }

    /// <summary>
    /// v is the blast point, so the splatter faces the explosion. The spider is destroyed after the
    /// base handling.
    /// </summary>
    public override void nuclearExplosion(enemy e, Vector3 v)
    {
        
        bloodSplatter = objectPool.S.GetPooledEnemyDeath();
        bloodSplatter.transform.position = transform.position;
        bloodSplatter.transform.LookAt(v);
        bloodSplatter.SetActive(true);
        bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();
        base.nuclearExplosion(e, v);
        Destroy(this.gameObject);
    }
}
