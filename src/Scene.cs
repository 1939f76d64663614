using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

/// <summary>
/// The game's scene, created in code as the editor would have saved it: camera and HUD, ground and
/// walls, the end screen, the prefabs under an inactive holder, the object pool and the three
/// fights. There is no art: materials are plain colours.
/// </summary>
public static class Scene {

	public static void Build() {
		// The reset comes first: every component made below registers in Engine.components, and a
		// fresh build must not find the previous scene's.
		Engine.Reset();
		// Static state starts fresh, as it does when Unity loads the scene.
		enemy.enemies = null;
		enemy.totalEnemies = 0;

		GameObject prefabs = Make("Prefabs", null, Vector3.zero);
		// The holder is inactive, so templates never wake or show in FindObjectsOfType; each
		// template keeps its own active flag, so a clone of it starts active.
		prefabs.SetActive(false);

		GameObject cam = Make("Main Camera", null, new Vector3(0f, 20.7f, -5f));
		cam.tag = "MainCamera";
		// Pitched 65 degrees down from 20.7 up and 5 back, it looks ahead along +Z over the field.
		cam.transform.eulerAngles = new Vector3(65f, 0f, 0f);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		viewController view = cam.AddComponent<viewController>();
		view.dirLight = Make("Directional Light", null, new Vector3(0f, 30f, 0f)).AddComponent<Light>();

		// Centre z 95 and depth 250 give ground from z -30 to 220 and x -30 to 30; the side walls
		// sit on those edges, the south and north ones 5 units inside.
		GameObject terrain = Box("Terrain", null, new Vector3(0f, -0.5f, 95f), new Vector3(60f, 1f, 250f));
		terrain.layer = 8;
		terrain.tag = "Terrain";
		Box("Wall West", null, new Vector3(-30f, 1f, 95f), new Vector3(1f, 4f, 250f)).layer = 9;
		Box("Wall East", null, new Vector3(30f, 1f, 95f), new Vector3(1f, 4f, 250f)).layer = 9;
		Box("Wall South", null, new Vector3(0f, 1f, -25f), new Vector3(60f, 4f, 1f)).layer = 9;
		Box("Wall North", null, new Vector3(0f, 1f, 215f), new Vector3(60f, 4f, 1f)).layer = 9;

		// The HUD
		GameObject hud = Make("HUD", null, Vector3.zero);
		hud.AddComponent<Canvas>();
		// The bars start hidden; Program takes a shown health bar to mean the game has left the
		// title screen.
		view.healthBar = Bar("Health Bar", hud, 100f);
		view.nukeBar = Bar("Nuke Bar", hud, 1f);
		view.fuelBar = Bar("Fuel Bar", hud, 1000f);
		view.healthText = Label("Health", hud, "Health", false);
		view.nukeText = Label("Nuke", hud, "Nuke", false);
		view.fuelText = Label("Fuel", hud, "Fuel", false);
		view.killsPassiveText = Label("Kills Label", hud, "Kills", false);
		view.killsText = Label("Kills", hud, "0", false);
		view.deathsPassiveText = Label("Deaths Label", hud, "Deaths", false);
		view.deathsText = Label("Deaths", hud, "0", false);
		view.swarm = Label("Title", hud, "SWARM", true);
		view.start = Make("Start", hud, Vector3.zero).AddComponent<Button>();
		view.start.onClick.AddListener(view.pressStart);
		// Fading texts start clear; Program skips text below half alpha, so these print only once
		// they fade in.
		view.completeText = Fading("Complete", hud, "Fight complete", Color.clear);
		completionTextController credits = view.completeText.gameObject.AddComponent<completionTextController>();
		credits.completionText = view.completeText;
		credits.descriptiveText = Fading("Song", hud, "", Color.clear);
		credits.URLText = Fading("Link", hud, "", Color.clear);

		// The end screen
		GameObject end = Make("End Canvas", null, Vector3.zero);
		// The end screen stays inactive, so none of its texts are found until it is shown.
		end.SetActive(false);
		view.endCanvas = end.AddComponent<Canvas>();
		GameCompleteScroll scroll = end.AddComponent<GameCompleteScroll>();
		scroll.success = Make("Success Sound", end, Vector3.zero).AddComponent<AudioSource>();
		scroll.fail = Make("Fail Sound", end, Vector3.zero).AddComponent<AudioSource>();
		scroll.fendOff1 = Fading("Fend Off 1", end, "You fended off the swarm", Color.clear);
		scroll.fendOff2 = Fading("Fend Off 2", end, "...for now", Color.clear);
		// Fading made these active, so they are hidden again here.
		scroll.fendOff1.gameObject.SetActive(false);
		scroll.fendOff2.gameObject.SetActive(false);
		scroll.killsText = Label("Kills Label", end, "Kills", false);
		scroll.deathsText = Label("Deaths Label", end, "Deaths", false);
		scroll.nukesText = Label("Nukes Label", end, "Nukes", false);
		scroll.kills = Label("Kills", end, "0", false);
		scroll.kills.gameObject.AddComponent<GameCompleteLerper>();
		scroll.deaths = Label("Deaths", end, "0", false);
		scroll.nukes = Label("Nukes", end, "0", false);
		scroll.yourAchieves = Label("Achievements", end, "Your achievements", false);
		// Pairs of name and description: achievement i takes entries 2i and 2i+1.
		string[] achievements = {
			"Untouchable", "No deaths at full health",
			"Survivor", "No deaths",
			"Tough", "Fewer than 3 deaths",
			"Persistent", "More than 30 deaths",
			"Conventional", "No nukes",
			"Exterminator", "1000 kills",
			"Annihilator", "2500 kills",
			"Plague", "5000 kills",
			"Over 9000", "9000 kills" };
		for (int i = 0; i < 9; i++) {
			// Fields are found by name, so GameCompleteScroll needs public fields achieve1 to
			// achieve9 and achieve1b to achieve9b; a missing one makes GetField return null and
			// the SetValue call throw.
			typeof(GameCompleteScroll).GetField("achieve" + (i + 1)).SetValue(scroll, Label("Achievement " + (i + 1), end, achievements[2 * i], false));
			typeof(GameCompleteScroll).GetField("achieve" + (i + 1) + "b").SetValue(scroll, Label("Achievement " + (i + 1) + "b", end, achievements[2 * i + 1], false));
		}

		// Prefabs
		GameObject bullet = Make("Bullet", prefabs, Vector3.zero);
		bullet.tag = "Bullet";
		bullet.AddComponent<gunBullets>();
		bullet.AddComponent<Rigidbody>().useGravity = false;
		Sphere(bullet, 0.25f, true);

		GameObject explosion = Make("Explosion", prefabs, Vector3.zero);
		Light blast = explosion.AddComponent<Light>();
		blast.intensity = 8f;
		blast.range = 30f;
		explosion.AddComponent<nuclearExplosion>().thisLight = blast;
		explosion.AddComponent<ParticleSystemMult>();
		explosion.AddComponent<ExplosivePhysics>();
		Make("Fireball", explosion, Vector3.zero).AddComponent<ParticleSystem>();
		Make("Smoke", explosion, Vector3.zero).AddComponent<ParticleSystem>();

		GameObject nuke = Make("Nuke", prefabs, Vector3.zero);
		nuke.AddComponent<nukeController>().explosion = explosion;
		nuke.AddComponent<Rigidbody>();
		Sphere(nuke, 0.3f, true);

		GameObject enemyDeathFX = Make("Enemy Death FX", prefabs, Vector3.zero);
		enemyDeathFX.AddComponent<AudioSource>();
		enemyDeathSequence death = enemyDeathFX.AddComponent<enemyDeathSequence>();
		death.back = Make("back", enemyDeathFX, new Vector3(0f, 0f, -0.5f));
		death.front = Make("front", enemyDeathFX, new Vector3(0f, 0f, 0.5f));
		for (int i = 0; i < 5; i++) {
			// Five drops 0.1 apart, from x -0.2 to 0.2.
			GameObject drop = Make("Blood " + i, enemyDeathFX, new Vector3(0.1f * (i - 2), 0f, 0f));
			drop.AddComponent<Rigidbody>().useGravity = false;
			drop.AddComponent<enemyBlood>();
		}

		GameObject fireDeathFX = Make("Fire Death FX", prefabs, Vector3.zero);
		fireDeathFX.AddComponent<ParticleSystem>();
		fireDeathFX.AddComponent<fireDeathSequence>();

		GameObject bloodSprayFX = Make("Blood Spray FX", prefabs, Vector3.zero);
		bloodSprayFX.AddComponent<ParticleSystem>();
		bloodSprayFX.AddComponent<enemyBloodHit>();

		GameObject tank = Make("Tank", prefabs, Vector3.zero);
		PlayerController player = tank.AddComponent<PlayerController>();
		player.tankMat = new Material();
		player.tankHarmRate = 2f;
		player.nukeTarget = Make("Nuke Target", tank, Vector3.zero);
		player.nukeTarget.SetActive(false);
		player.nukeLight = Make("Nuke Light", tank, new Vector3(0f, 2f, 0f)).AddComponent<Light>();
		view.thePlayer = tank;

		// The gun is its own prefab, not a child of the tank, and is handed to the view beside it.
		GameObject gun = Make("Gun", prefabs, new Vector3(0f, 0.7f, 0f));
		gunController gc = gun.AddComponent<gunController>();
		gc.bullets = bullet;
		gc.nuke = nuke;
		gc.spawner = Make("Muzzle", gun, new Vector3(0f, 0f, 1f));
		gc.target = Make("Aim", gun, new Vector3(0f, 0f, 5f));
		gc.flameThrower = Make("Flame", gun, new Vector3(0f, 0f, 3f));
		// A trigger sphere of radius 2 centred 3 units ahead of the gun.
		Sphere(gc.flameThrower, 2f, true);
		gc.flameThrower.AddComponent<flamethrowerController>().smokeDeath = fireDeathFX;
		gc.flameThrower.SetActive(false);
		view.theGun = gun;

		GameObject bat = Enemy<enemyBat>("Bat", prefabs, 0.5f);
		GameObject spider = Enemy<enemySpider>("Spider", prefabs, 1f);
		GameObject incher = Enemy<enemyIncher>("Incher", prefabs, 0.75f);

		GameObject healthCanvas = Make("Spawner Health", prefabs, Vector3.zero);
		Canvas spawnerCanvas = healthCanvas.AddComponent<Canvas>();
		Make("Bar", healthCanvas, Vector3.zero).AddComponent<Slider>();

		// The pool and the boids
		objectPool pool = Make("Object Pool", null, Vector3.zero).AddComponent<objectPool>();
		pool.enemyDeathFX = enemyDeathFX;
		pool.fireDeathFX = fireDeathFX;
		pool.bloodSprayFX = bloodSprayFX;
		pool.bullet = bullet;
		Make("Boid Manager", null, Vector3.zero).AddComponent<boidManager>();

		// The three fights, each a conductor with its section leads and their spawners
		GameObject f1 = Conductor("beat1");
		Lead<SectionLead_Kick>(f1, 1, 8f, bat, spawnerCanvas, new Vector3(-10f, 1f, 40f));
		Lead<SectionLead_Clap>(f1, 1, 8f, spider, spawnerCanvas, new Vector3(10f, 1f, 40f));
		Lead<SectionLead_HiHat>(f1, 1, 8f, incher, spawnerCanvas, new Vector3(-5f, 1f, 48f));
		Lead<SectionLead_Bass>(f1, 1, 8f, bat, spawnerCanvas, new Vector3(5f, 1f, 48f));
		GameObject f2 = Conductor("beat2");
		Lead<SectionLead_BassDrum>(f2, 1, 20f, spider, spawnerCanvas, new Vector3(-18f, 1f, 105f));
		Lead<SectionLead_HiHat_1>(f2, 2, 20f, bat, spawnerCanvas, new Vector3(-12f, 1f, 105f));
		Lead<SectionLead_HiHat_4>(f2, 2, 20f, incher, spawnerCanvas, new Vector3(3f, 1f, 105f));
		Lead<SectionLead_Shaker>(f2, 4, 20f, spider, spawnerCanvas, new Vector3(12f, 1f, 105f));
		Lead<SectionLead_BassLine>(f2, 8, 20f, bat, spawnerCanvas, new Vector3(-10.5f, 1f, 120f));
		GameObject f3 = Conductor("beat3");
		Lead<SectionLead_HiHat_Open>(f3, 1, 30f, incher, spawnerCanvas, new Vector3(-15f, 1f, 175f));
		Lead<SectionLead_HighHat>(f3, 2, 30f, spider, spawnerCanvas, new Vector3(-6f, 1f, 175f));
		Lead<SectionLead_Tom>(f3, 1, 30f, bat, spawnerCanvas, new Vector3(6f, 1f, 175f));
		Lead<SectionLead_Sine>(f3, 8, 30f, incher, spawnerCanvas, new Vector3(-10.5f, 1f, 195f));
		Make("Level Manager", null, Vector3.zero).AddComponent<_LevelManager>().Maestros = new[] { f1, f2, f3 };

		// The scene loads and shows its first frame.
		Engine.Run(Time.fixedDeltaTime);
	}

	static GameObject Make(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		// SetParent keeps the local position, so the position set here is relative to the parent.
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Box(string name, GameObject parent, Vector3 localPosition, Vector3 size) {
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	static void Sphere(GameObject go, float radius, bool trigger) {
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
	}

	static Text Label(string name, GameObject parent, string text, bool active) {
		GameObject go = Make(name, parent, Vector3.zero);
		Text t = go.AddComponent<Text>();
		t.text = text;
		go.SetActive(active);
		return t;
	}

	static Text Fading(string name, GameObject parent, string text, Color color) {
		Text t = Label(name, parent, text, true);
		t.color = color;
		t.gameObject.AddComponent<GameCompleteColorLerper>();
		return t;
	}

	static Slider Bar(string name, GameObject parent, float max) {
		GameObject go = Make(name, parent, Vector3.zero);
		Slider s = go.AddComponent<Slider>();
		s.maxValue = max;
		go.SetActive(false);
		return s;
	}

	static GameObject Enemy<T>(string name, GameObject prefabs, float radius) where T : enemy {
		GameObject go = Make(name, prefabs, Vector3.zero);
		go.tag = "enemy";
		go.AddComponent<T>();
		Sphere(go, radius, false);
		return go;
	}

	static GameObject Conductor(string beatFile) {
		GameObject go = Make("Conductor " + beatFile, null, Vector3.zero);
		_Maestro maestro = go.AddComponent<_Maestro>();
		maestro.theBeatFile = beatFile;
		// Starts empty; each Lead call grows it by one, in call order.
		maestro.sections = new GameObject[0];
		return go;
	}

	// Adds a section lead to the conductor's sections, with its spawners in a row 3 units apart.
	static void Lead<T>(GameObject conductor, int count, float maxEnemies, GameObject enemyToSpawn, Canvas canvas, Vector3 first) where T : _SectionLead {
		_Maestro maestro = conductor.GetComponent<_Maestro>();
		GameObject go = Make(typeof(T).Name, conductor, Vector3.zero);
		// dynamic sets maxEnemies and instruments by name at run time, so a lead type without them
		// fails there rather than at compile time.
		dynamic lead = go.AddComponent<T>();
		GameObject[] instruments = new GameObject[count];
		for (int i = 0; i < count; i++) {
			// Spawners run along +x from first: eight starting at x -10.5 end at x 10.5.
			GameObject s = Box("Spawner " + (i + 1), go, first + new Vector3(3f * i, 0f, 0f), new Vector3(2f, 2f, 2f));
			spawnerController spawner = s.AddComponent<spawnerController>();
			spawner.enemyToSpawn = enemyToSpawn;
			spawner.enemyCanvas = canvas;
			// 0.6f * i is a float, so there is no integer division: colours run from (0.2, 0.3,
			// 0.8) toward (0.8, 0.3, 0.2); i 1 of 4 gives (0.35, 0.3, 0.65).
			s.AddComponent<Renderer>().sharedMaterial = new Material { color = new Color(0.2f + 0.6f * i / count, 0.3f, 0.8f - 0.6f * i / count) };
			s.AddComponent<AudioSource>();
			instruments[i] = s;
		}
		lead.maxEnemies = maxEnemies;
		lead.instruments = instruments;
		// Resize swaps in a copy one longer; the new lead goes in the last slot.
		System.Array.Resize(ref maestro.sections, maestro.sections.Length + 1);
		maestro.sections[maestro.sections.Length - 1] = go;
	}
}
