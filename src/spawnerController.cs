/*
 * Runs an enemy spawner. It spawns the configured enemy on request and flashes its emissive
 * material, which then fades back toward black. Bullets and nukes damage it only after its first
 * spawn. The first hit creates a floating health bar, and once health reaches zero it destroys
 * itself, scattering eight blood effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class spawnerController : MonoBehaviour {

    GameObject bloodSplatter;
    public GameObject bloodHit;
    GameObject blood;

    public GameObject enemyToSpawn;
    /// <summary>
    /// Health is copied into startHealth in Start. Taking damage while health still equals
    /// startHealth is what creates the health-bar canvas.
    /// </summary>
    public int health = 100;
    GameObject newEnemy;

    AudioSource thisAudio;
    Renderer render;
    Material mat;
    Color col;

    /// <summary>
    /// The spawner ignores damage until Spawn has run once.
    /// </summary>
    public bool isInvincible = true;

    public Canvas enemyCanvas;
    Canvas thisEnemyCanvas;
    public GameObject healthPanel;
    Slider healthBar;
    public int startHealth;
    int nukeDamage = 10;
    float healthBarOffset = 0.3f;

    public float lerpMod = 0.2f;

    void Start()
    {
        render = this.GetComponent<Renderer>();
        // render.material gives this renderer its own material, so the emission changes here
        // affect only this spawner.
        mat = render.material;
        col = mat.color;
        mat.EnableKeyword("_EMISSION");
        thisAudio = this.GetComponent<AudioSource>();
        startHealth = health;
    }
	
	public void Spawn ()
	{
        newEnemy = Instantiate(enemyToSpawn);
        newEnemy.transform.position = transform.position;
        if (isInvincible)
            isInvincible = false;

	}

    public void Strobe ()
    {
        // The base color is divided by its RGB length (alpha is divided too) and tripled for
        // emission. Example: (0.3, 0, 0.4) has length 0.5 and becomes (0.6, 0, 0.8).
        Color theColor = (col/Mathf.Sqrt(col.r*col.r +col.b*col.b + col.g*col.g));
        mat.SetColor("_EmissionColor", theColor*3);
        DynamicGI.SetEmissive(render, theColor);
    }
	
	public void PlayAudio ()
    {
        thisAudio.Play();
    }

    /// <summary>
    /// Each frame, the emission moves a fraction deltaTime·lerpMod of the way to black. At 60 fps
    /// with lerpMod 0.2 that is about 0.33% per frame, so a flash fades slowly. The GI emissive is
    /// kept in step with it.
    /// </summary>
    void Update ()
    {
        Color theColor = mat.GetColor("_EmissionColor");
        mat.SetColor("_EmissionColor", Color.Lerp(theColor, Color.black, Time.deltaTime*lerpMod));
        DynamicGI.SetEmissive(render, Color.Lerp(theColor, Color.black, Time.deltaTime*lerpMod));
    }

    /// <summary>
    /// A nuke costs 10 health. Example: startHealth 100: the first nuke builds the bar 2.5 above
    /// the spawner and sets it to 90.
    /// </summary>
    public void NukeHit()
    {
        if (!isInvincible)
        {
            if (health == startHealth)
            {
                thisEnemyCanvas = Instantiate(enemyCanvas);
                healthBar = thisEnemyCanvas.GetComponentInChildren<Slider>();
                healthBar.maxValue = startHealth;
                healthBar.value = startHealth;
                thisEnemyCanvas.transform.position = transform.position;
                thisEnemyCanvas.transform.position += new Vector3(0f,2.5f,0f);
            }
            health -= nukeDamage;
            healthBar.value = health;
        }
    }

    void OnTriggerEnter (Collider coll)
    {
        // The bullet goes back to its pool even while the spawner is invincible.
        if (coll.tag == "Bullet") 
        {
            bulletHit(coll);
            coll.GetComponent<gunBullets>().Hit();
        } 
    }

    /// <summary>
    /// Each bullet costs 1 health. A pooled blood spray is placed at the bullet's position at
    /// height 1, turned toward the spawner's centre at the same height.
    /// </summary>
    void bulletHit (Collider c)
    {
        if (!isInvincible)
        {
            if (health == startHealth)
            {
                thisEnemyCanvas = Instantiate(enemyCanvas);
                healthBar = thisEnemyCanvas.GetComponentInChildren<Slider>();
                healthBar.maxValue = startHealth;
                healthBar.value = startHealth;
                thisEnemyCanvas.transform.position = transform.position;
                thisEnemyCanvas.transform.position += new Vector3(0f,2.5f, 0f);
            }
            health--;
            healthBar.value = health;
            Vector3 position = transform.position;
            position.y = 1;
            Vector3 bloodVec = c.transform.position;
            bloodVec.y = 1;

            blood = objectPool.S.GetPooledBloodSpray();
            blood.transform.position = bloodVec;
            blood.transform.LookAt(position);
            blood.SetActive(true);
        }
    }


    void FixedUpdate()
    {
        // Destroy is deferred to the end of the frame, so the cleanup below still runs. Eight
        // splatters are placed at the corners and edge midpoints of a square 1 unit wide, 1 unit
        // up, each facing the spawner's base at y = 0.
        if (health <= 0)
        {
            Destroy(gameObject);
            if (thisEnemyCanvas != null)
                Destroy(thisEnemyCanvas.gameObject);
            mat.SetColor("_EmissionColor", Color.black);
            DynamicGI.SetEmissive(render, Color.black);
            Vector3 position = transform.position;
            position.y = 0;

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(0.5f,1f,0.5f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(-0.5f,1f,0.5f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(-0.5f,1f,-0.5f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(0.5f,1f,-0.5f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(0.0f,1f,0.5f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(0.0f,1f,-0.5f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(-0.5f,1f,0.0f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();

            bloodSplatter = objectPool.S.GetPooledEnemyDeath();
            bloodSplatter.transform.position = transform.position+ new Vector3(0.5f,1f,0.0f);
            bloodSplatter.transform.LookAt(position);
            bloodSplatter.SetActive(true);
            bloodSplatter.GetComponent<enemyDeathSequence>().ActivateBlood();
        }
    }

}
