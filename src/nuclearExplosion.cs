/*
 * Resolves a nuke blast when it is created. Every enemy within range is killed and counted, and
 * every spawner within range takes nuke damage. Its light then shrinks steadily, and the object
 * destroys itself after four seconds.
 */
using UnityEngine;

public class nuclearExplosion : MonoBehaviour {

    enemy[] enemiesOnScreen;
    spawnerController[] spawners;
    public Light thisLight;
    float fadeRate = 8f;
    public float range = 3f;

    // Use this for initialization
    void Start () 
    {
        enemiesOnScreen = FindObjectsOfType<enemy>();
        foreach (enemy e in enemiesOnScreen)
        {
            // Distance is measured in 3D from the blast. Each enemy gets the blast point with y
            // flattened to 0.
            Vector3 v = e.transform.position-transform.position;
            if (v.magnitude < range)
            {
                Vector3 position = transform.position;
                position.y = 0;
                PlayerController.S.killCount++;
                e.GetComponent<enemy>().nuclearExplosion(e, position);
            }
        }

        spawners = FindObjectsOfType<spawnerController>();
        foreach (spawnerController spawner in spawners)
        {
            Vector3 v = spawner.transform.position-transform.position;
            if (v.magnitude < range)
            {
                spawner.GetComponent<spawnerController>().NukeHit();
            }
        }
        Invoke("explosionFade", 4f);
    }

    void Update()
    {
        // The light range shrinks by 8 units per second, about 32 units over the object's
        // four-second life.
        thisLight.range -= fadeRate*Time.deltaTime;
    }

    void explosionFade()
    {
        Destroy (this.gameObject);
    }
}
