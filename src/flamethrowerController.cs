/*
 * While an object tagged "enemy" stays inside the flame trigger, the flamethrower counts a kill,
 * places a pooled fire-death effect at that enemy and calls the enemy's clearScreen on itself.
 */
using UnityEngine;

public class flamethrowerController : MonoBehaviour {

    public GameObject smokeDeath;
    GameObject newSmokeDeath;
    void OnTriggerStay (Collider coll)
    {
        if (coll.tag == "enemy") 
        {
            enemy theEnemy = coll.GetComponent<enemy>();
            PlayerController.S.killCount++;
            // The pooled effect comes back inactive, so it must be set active here. Otherwise the
            // pool would hand out the same object again.
            newSmokeDeath = objectPool.S.GetPooledFireDeath();
            newSmokeDeath.transform.position = coll.transform.position;
            newSmokeDeath.gameObject.SetActive(true);
            coll.GetComponent<enemy>().clearScreen(theEnemy);
        } 
        
    }
}
