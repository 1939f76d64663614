/*
 * Drives the main camera and the HUD. pressStart shows the HUD and creates the player and gun at
 * the checkpoint. Each physics step then moves the camera smoothly toward a point ahead of the
 * gun's facing, and copies the player's health, nuke, fuel and kill values to the HUD. PlayerDeath
 * clears enemies and respawns the player while keeping the counters, and gameOver hides the HUD
 * and shows the end canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public enum gameMode {
		splash,
		play
}

public class viewController : MonoBehaviour {

	public static viewController S;
	public gameMode gameStatus;

	enemy [] enemiesOnScreen;

    public float zMin;
    public float zMax;

	Camera gameCam;
	Vector3 gameCamCurrentCenter;
	Vector3 gameCamTarget;
	Vector3 gameCamNewLoc;
    Vector3 gameCamOffset;
	Vector3 playerAngle;
	Vector3 checkpoint = Vector3.zero;

    public Light dirLight;
    float dirLightIntense = 1f;
    public AudioSource crickets;

    public GameObject thePlayer;
    public GameObject theGun;
    GameObject player;
    GameObject gun;
    public Slider healthBar;
    public Slider nukeBar;
    public Slider fuelBar;
    public Text healthText;
    public Text nukeText;
    public Text fuelText;
    public Text killsPassiveText;
    public Text killsText;
    public Text deathsPassiveText;
    public Text deathsText;
    public Text completeText;
    public Text swarm;
    public Button start;
    public Canvas endCanvas;

	void Awake(){
		S= this;
        
    }

    void Start()
    {
        gameCam = GetComponent<Camera>();
        crickets = GetComponent<AudioSource>();
    }

    public void pressStart()
    {
        healthBar.gameObject.SetActive(true);
        nukeBar.gameObject.SetActive(true);
        fuelBar.gameObject.SetActive(true);
        healthText.gameObject.SetActive(true);
        nukeText.gameObject.SetActive(true);
        fuelText.gameObject.SetActive(true);
        killsText.gameObject.SetActive(true);
        deathsText.gameObject.SetActive(true);
        killsPassiveText.gameObject.SetActive(true);
        deathsPassiveText.gameObject.SetActive(true);
        swarm.gameObject.SetActive(false);
        start.gameObject.SetActive(false);
        setupPlayer();
        zMin= -20;
        zMax = 55;
        gameStatus = gameMode.play;
        nukeBar.maxValue = PlayerController.S.nukeFireRate;
        // This adds +12.5 on z, reversing the offset FixedUpdate applies, so the camera stays
        // where it is on the first step.
        gameCamCurrentCenter = transform.position - gunController.S.transform.position - new Vector3(0f,0f,-12.5f);

    }
	
	void FixedUpdate () {
		if (player != null) {
			playerAngle = gunController.S.transform.eulerAngles;
            gameCamTarget = Vector3.zero;
            // The target is 7.5 units from the centre, in the direction of the gun's yaw, at
            // height 20.
            gameCamTarget.x = Mathf.Sin(playerAngle.y*Mathf.Deg2Rad)*7.5f;
            gameCamTarget.z = Mathf.Cos(playerAngle.y*Mathf.Deg2Rad)*7.5f;
            gameCamTarget.y = 20;
            // With t = 0.995, the centre moves 0.5% of the way to the target each step. Example:
            // from x = 0 toward 7.5 it moves 0.0375.
            gameCamNewLoc = Vector3.Lerp(gameCamTarget, gameCamCurrentCenter, 0.995f);
            gameCamCurrentCenter = gameCamNewLoc;
            // The smoothed offset is added to the gun's position, shifted 12.5 back on z.
            gameCamNewLoc = gameCamNewLoc + gunController.S.transform.position + new Vector3(0f,0f,-12.5f);
			gameCam.transform.position = gameCamNewLoc;
            healthBar.value = PlayerController.S.health;
            nukeBar.value = PlayerController.S.nukeSliderVal;
            fuelBar.value = PlayerController.S.currentFuel;
            killsText.text = ""+PlayerController.S.killCount;
        }
        
        // Intensity moves 0.15% of the remaining gap toward the value set through
        // setLightIntensity on each physics step.
        if (dirLight.intensity != dirLightIntense)
            dirLight.intensity = Mathf.Lerp(dirLight.intensity, dirLightIntense, 0.0015f);
    }

    public void levelCompleteText(string songName, string URL)
    {
        completeText.GetComponent<completionTextController>().SetUpTheNextTransition(songName, URL);
    }

	/// <summary>
	/// The gun starts 0.7 above the checkpoint, matching the offset gunController keeps each step.
	/// </summary>
	void setupPlayer(){
		player = Instantiate (thePlayer);
		player.transform.position = checkpoint;
		gun = Instantiate (theGun);
		gun.transform.position = checkpoint + new Vector3(0,0.7f,0f);
		
	}

    /// <summary>
    /// Each enemy's own clearScreen is called before the current player and gun are destroyed.
    /// </summary>
    void clearScreen()
    {
        enemiesOnScreen = FindObjectsOfType<enemy>();
        foreach (enemy e in enemiesOnScreen)
        {
            e.GetComponent<enemy>().clearScreen(e);
        }

        Destroy(player.gameObject);
        Destroy(gun.gameObject);
    }

    public void PlayerDeath()
    {
        // The counters are read before the respawn and written back through PlayerController.S
        // afterwards, so the totals carry over. The death count goes up by one, and only the
        // deaths text is updated here.
        int storeKillCount = PlayerController.S.killCount;
        int storeDeathCount = PlayerController.S.deathCount + 1;
        int storeNukeCount = PlayerController.S.nukeCount;
        clearScreen();
        setupPlayer();
        PlayerController.S.killCount = storeKillCount;
        PlayerController.S.deathCount = storeDeathCount;
        PlayerController.S.nukeCount = storeNukeCount;
        deathsText.text = ""+PlayerController.S.deathCount;
    }

	/// <summary>
	/// The player and gun are placed at the checkpoint on the next setupPlayer, at game start or
	/// after a death.
	/// </summary>
	public void setCheckpoint (Vector3 v){
		checkpoint = v;
	}

    public void setNearFarBoundaries(float min, float max)
    {
        zMin = min;
        zMax = max;
    }

    public void setLightIntensity(float i)
    {
        dirLightIntense = i;
    }

    public void gameOver()
    {
        healthBar.gameObject.SetActive(false);
        nukeBar.gameObject.SetActive(false);
        fuelBar.gameObject.SetActive(false);
        healthText.gameObject.SetActive(false);
        nukeText.gameObject.SetActive(false);
        fuelText.gameObject.SetActive(false);
        killsText.gameObject.SetActive(false);
        deathsText.gameObject.SetActive(false);
        killsPassiveText.gameObject.SetActive(false);
        deathsPassiveText.gameObject.SetActive(false);
        endCanvas.gameObject.SetActive(true);
    }
}
