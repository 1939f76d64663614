using UnityEngine;

/// <summary>
/// Single player tank script, reached by other scripts through S. Handles movement, gun,
/// flamethrower, nuke targeting and hit flashes.
/// </summary>
public class PlayerController : MonoBehaviour {
        static public PlayerController S;
        private GameObject thisPlayer;
        public float playerSpeed = 5f;
        private Vector3 mousePos;
        private Vector3 mouseWorld;
        public int health = 100;
        private float yRotate;
        public Material tankMat;
        private Color tankCol;
        public float tankHarmRate;

        public bool ___________ui______________;
        public int killCount;
        public int deathCount;
        public int nukeCount;
        public float nukeSliderVal;

        public bool __________nuke______________;
        public float nukeRange = 12f;
        public float nukeFireRate = 5f;
        public GameObject nukeTarget;
        public float nukeTimer;
        public Light nukeLight;
        private Vector3 nukeTargetPos;

        public bool ____________gun______________;
        GameObject gun;
        private float bulletTimer;
        public float bulletFireRate = .08f;

        public bool __________fire______________;
        public float maxFuel = 1000f;
        public float currentFuel;
        public float fuelBurnRate = 100f;
        public float fuelRechargeRate = 5f;
        private bool flamethrowerActive;

        private bool nukeTargetMode;

        private void Awake()
        {
                thisPlayer = gameObject;
                // The last instance to wake owns S, so only one PlayerController should be in the
                // scene.
                S = this;
        }


        private void Start()
        {
                nukeTimer = Time.time;
                nukeSliderVal = 0;
                currentFuel = maxFuel;
                tankMat.color = new Color(0f, 25f/255f, 75f/255f);
                // tankCol is read after the colour is set, so hit flashes always fade back to this
                // colour.
                tankCol = tankMat.color;

        }


        private Vector3 tempV;

        private void FixedUpdate() {
                float xAx = Input.GetAxis("Horizontal");
                float zAx = Input.GetAxis("Vertical");

                Vector3 pos = transform.position;

                // The ray goes from just above the ground in the input direction, against layer 9
                // only.
                Ray ray = new Ray(new Vector3(pos.x, 0.5f, pos.z), new Vector3(xAx, 0f, zAx));
                int mask = 1 << 9;
                RaycastHit rhit;
                if (Physics.Raycast(ray.origin, ray.direction, out rhit, Mathf.Infinity, mask)) {
                        // The tank moves only when the ray hits something 2 or more units away, so
                        // it stops short of anything ahead. With no hit on layer 9, it does not
                        // move.
                        if (rhit.distance >= 2) {
                                tempV = new Vector3(xAx, 0f, zAx);
                                tempV = tempV.normalized;

                                // The following code has to change pos NOT transform.position directly
                                // so that the check above against the raycast still works

                                // Move this player's location using the raw Input axes
                                // in this version, movement has changed to independent x and z axis
                                pos += tempV * playerSpeed * Time.deltaTime;

                                thisPlayer.transform.position = pos;
                        }
                }

                //Update rotation
                float rotation = yRotate;
                // The heading changes when either axis is non-zero, so yRotate keeps the last
                // angle only when both are zero. For example, x = 1 and z = 1 gives Atan2(1, 1) = 45 degrees.
                if ((xAx != 0) || (zAx != 0)) {
                        rotation = Mathf.Rad2Deg * Mathf.Atan2(xAx, zAx);
                }

                //update new rotation
                yRotate = rotation;
                transform.eulerAngles = new Vector3(0, yRotate, 0);
        }

	void Update () {

                // The first press fires at once and starts the timer for the held-button repeat
                // below.
                if (Input.GetButtonDown("Fire1") && !nukeTargetMode && !flamethrowerActive) {
                        gunController.S.Fire();
                        bulletTimer = Time.time;
                }
                // While held, the gun fires every bulletFireRate seconds: 0.08 s gives about 12
                // shots per second. It is blocked while targeting or using the flamethrower.
                if (Input.GetButton("Fire1") && Time.time - bulletTimer > bulletFireRate && !nukeTargetMode && !flamethrowerActive) {
                        gunController.S.Fire();
                        bulletTimer = Time.time;
                }

                //flamethrower controls
                //keep 'currentFuel' between 0 and maxFuel
                if (currentFuel < 0) currentFuel = 0;

                // Starting needs at least fuelBurnRate fuel, which is one second of burning: 100
                // units at the default 100 per second.
                if (Input.GetButtonDown("Fire2") && !nukeTargetMode && currentFuel >= fuelBurnRate) {
                        flamethrowerActive = true;
                        gunController.S.flameThrower.SetActive(true);
                }
                if (Input.GetButton("Fire2")) {
                        // Holding Fire2 shuts the flame off once targeting starts or fuel runs
                        // out. It does not restart until Fire2 is pressed again.
                        if (nukeTargetMode || (currentFuel <= 0)) {
                                flamethrowerActive = false;
                                gunController.S.flameThrower.SetActive(false);
                        }
                }
                if (Input.GetButtonUp("Fire2")) {
                        flamethrowerActive = false;
                        gunController.S.flameThrower.SetActive(false);
                }

                //flamethrower actions
                if (flamethrowerActive) {
                        currentFuel -= fuelBurnRate * Time.deltaTime;
                }
                //refuel
                if (currentFuel < maxFuel) {
                        // Recharge also runs while burning, so with the defaults fuel drops by 95
                        // per second. Any value below 0 is clamped at the top of the next frame.
                        currentFuel += Time.deltaTime * fuelRechargeRate;
                        if (currentFuel > maxFuel) currentFuel = maxFuel;
                }


                // ################
                // ## Nuke Logic ##
                // ################

                // Update the nuclear
                float theTime = Time.time - nukeTimer;
                if ( theTime > nukeFireRate) {
                        // The slider value is capped at nukeFireRate. The light shows only once
                        // the cooldown is over.
                        nukeSliderVal = nukeFireRate;
 			nukeLight.gameObject.SetActive (true);
                } else {
                        nukeSliderVal = theTime;
			nukeLight.gameObject.SetActive (false);
                }

                // Target a nuke by holding down the button
                if (Input.GetKeyDown("space")) {
                        nukeTargetMode = true;
                        nukeTarget.SetActive(true);
                }
                if (Input.GetKey("space")) {
                        // Get the mouse position in world coordinates
                        mousePos = Input.mousePosition;
                        Ray ray = Camera.main.ScreenPointToRay(mousePos);
                        // Aim is taken from layer 8 only. If the ray misses, nukeTargetPos keeps
                        // its last value and that is where the nuke goes.
                        int mask = 1 << 8;
                        RaycastHit rhit;
                        if (Physics.Raycast(ray.origin, ray.direction, out rhit, Mathf.Infinity, mask)) {
                                nukeTargetPos = rhit.point;

                                // We don't need to know how high it is in the
                                // air, so put the target just above the ground
                                nukeTargetPos.y = 0.1f;

                                // Restrict the target to the maximum range
                                // Set up a vector from the player to the n' target
                                Vector3 v = nukeTargetPos - thisPlayer.transform.position;
                                // The range is measured from the player's position, including
                                // height. For example, a point 20 units away with range 12 is
                                // pulled in to 12 units along the same direction.
                                if (v.magnitude > nukeRange) {
                                        // Keep the vector pointing the right direction, but
                                        // set its length to the maximum range
                                        v = v.normalized * nukeRange;
                                        nukeTargetPos = thisPlayer.transform.position + v;
                                }
                                nukeTarget.transform.position = nukeTargetPos;
                        }
                }

                // fire the nuke when button is released
                if (Input.GetKeyUp("space")) {
                        // Releasing space before the cooldown ends fires nothing, but targeting
                        // still ends.
                        if ((Time.time-nukeTimer) > nukeFireRate) {
                                gunController.S.FireNuke(nukeTargetPos);
                                nukeCount++;
                                nukeTimer = Time.time;
                        }
                        nukeTargetMode = false;
                        nukeTarget.SetActive(false);
                }

                // Reset the tank color
                if (tankMat.color != tankCol) {
                        // The flash fades back at a speed set by tankHarmRate. A rate of 0 leaves
                        // it bright.
                        tankMat.color = Color.Lerp(tankMat.color, tankCol, tankHarmRate * Time.deltaTime);
                }


                //keep player in right boundaries because camera moves differently than tanks
                if (transform.position.z > viewController.S.zMax) {
                        Vector3 tempPos = transform.position;
                        tempPos.z = viewController.S.zMax;
                        transform.position = tempPos;
                }
                if (transform.position.z < viewController.S.zMin) {
                        Vector3 tempPos = transform.position;
                        tempPos.z = viewController.S.zMin;
                        transform.position = tempPos;
                }
	}



        //attack methods
        public void playerHit() {
                // Each hit costs 1 health and brightens the tank by 0.2 white. At 100 health,
                // death comes on the 100th hit.
                health--;
                tankMat.color += Color.white*0.2f;
                if (health <= 0) {
                        viewController.S.PlayerDeath();
                        tankMat.color = tankCol;
                }
        }


}
