/*
 * Pre-builds inactive copies of four effect and bullet prefabs under this object. It hands out the
 * first inactive copy on request, and creates and keeps another copy when all are in use. The
 * static S is set in Awake, and the lists are created there too, while filling happens in Start.
 */
using UnityEngine;
using System.Collections.Generic; 

public class objectPool : MonoBehaviour {

	public static objectPool S;
	GameObject go;

	public List<GameObject> enemyDeath;
	public GameObject enemyDeathFX;
	public int enemyDeathFXAmount = 150;

    public List<GameObject> fireDeath;
    public GameObject fireDeathFX;
    public int fireDeathFXAmount = 50;

	public List<GameObject> bloodSpray;
	public GameObject bloodSprayFX;
	public int bloodSprayFXAmount = 20;

    public List<GameObject> bullets;
    public GameObject bullet;
    public int bulletAmount = 20;

	void Awake () {
		S = this;
		enemyDeath = new List<GameObject> ();
		bloodSpray = new List<GameObject>();
        bullets = new List<GameObject>();
        fireDeath = new List<GameObject>();
	}

	void Start () {
		InitiateObjectPool ();
	}

	/// <summary>
	/// Each copy is parented here and deactivated, so an inactive object counts as free.
	/// </summary>
	void InitiateObjectPool (){
		for (int i=0; i < enemyDeathFXAmount; i++) {
			go = Instantiate (enemyDeathFX);
			go.transform.parent = transform;
			go.SetActive (false);
			enemyDeath.Add (go);
		}

        for (int i=0; i < fireDeathFXAmount; i++) {
            go = Instantiate(fireDeathFX);
            go.transform.parent = transform;
            go.SetActive(false);
            fireDeath.Add(go);
        }


		for (int i=0; i < bloodSprayFXAmount; i++) {
			go = Instantiate (bloodSprayFX);
			go.transform.parent = transform;
			go.SetActive (false);
			bloodSpray.Add (go);
		}

        for(int i = 0; i < bulletAmount; i++)
        {
            go = Instantiate(bullet);
            go.transform.parent = transform;
            go.SetActive(false);
            bullets.Add(go);
        }
	}

	/// <summary>
	/// This is a linear scan for the first free copy. A returned object stays inactive until the
	/// caller activates it, so callers must call SetActive(true). Otherwise the next request gets
	/// the same object.
	/// </summary>
	public GameObject GetPooledEnemyDeath (){
		for (int i=0; i<enemyDeath.Count; i++){
			if (!enemyDeath[i].activeInHierarchy){
				go = enemyDeath[i];
				return go;
			}
		}

		// When every copy is busy, the pool grows. Example: with all 150 enemy-death effects
		// active, the next request adds a 151st, and the list never shrinks.
		go = Instantiate(enemyDeathFX);
		go.transform.parent = transform;
		enemyDeath.Add (go);
		return go;
	}

    public GameObject GetPooledFireDeath()
    {
        for (int i=0; i<fireDeath.Count; i++){
            if (!fireDeath[i].activeInHierarchy){
                go = fireDeath[i];
                return go;
            }
        }

        go = Instantiate(fireDeathFX);
        go.transform.parent = transform;
        fireDeath.Add (go);
        return go;
    }

    public GameObject GetPooledBloodSpray (){
		for (int i=0; i<bloodSpray.Count; i++){
			if (!bloodSpray[i].activeInHierarchy){
				go = bloodSpray[i];
				return go;
			}
		}

		go = Instantiate(bloodSprayFX);
		go.transform.parent = transform;
		bloodSpray.Add (go);
		return go;
	}

    /// <summary>
    /// Same rule as the other getters: a free bullet is returned inactive, and gunController.Fire
    /// activates it.
    /// </summary>
    public GameObject GetPooledBullet ()
    {
            for (int i=0; i<bullets.Count; i++){
                if (!bullets[i].activeInHierarchy){
                    return bullets[i];
                }
            }

            go = Instantiate(bullet);
            go.transform.parent = transform;
            bullets.Add (go);
        return go;
    }
	
}
