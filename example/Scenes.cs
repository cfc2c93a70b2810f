/*
 * Builds both scenes' object trees in code and fills the fields of the scripts on them;
 * Program.Load calls MainMenu or Battle after Engine.Unload. Battle first builds an inactive
 * Prefabs root holding the effect, shell and wreck templates. The static fields carry those
 * templates to the Tank, Car and Bunker helpers, so those helpers must run after Battle has set
 * them. Each mission is an inactive root whose children are its enemies and waypoints, and Enemies
 * counts the enemies for the briefings. The small helpers return the object they change, so calls
 * nest, as in Body(Box(Make(...))).
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's two scenes built in code, as the editor's scene files would hold them: every public
/// field of every script wired, prefabs under an inactive root.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each Battle call sets these again; every enemy of the scene shares the same three templates.
	/// </summary>
	static GameObject flame, enemyShell, wreck;

	/// <summary>
	/// Positions are local to the parent, or world positions for a root, and rotation starts as
	/// identity.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		return g;
	}
	static GameObject Off(GameObject g)
	{
		g.SetActive(false);
		return g;
	}
	static GameObject Box(GameObject g, float x, float y, float z)
	{
		g.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
		return g;
	}
	/// <summary>
	/// The template is placed under the given root. Under the inactive Prefabs root its scripts do
	/// not start or update; a copy made from it lives lifeCycle seconds.
	/// </summary>
	static GameObject Effect(GameObject prefabs, string name, float life)
	{
		GameObject g = Make(name, prefabs);
		g.AddComponent<AutoDestruct>().lifeCycle = life;
		return g;
	}
	/// <summary>
	/// A kinematic body is not pushed by physics, but its colliders still take part.
	/// </summary>
	static GameObject Body(GameObject g)
	{
		g.AddComponent<Rigidbody>().isKinematic = true;
		return g;
	}

	public static GUIController MainMenu()
	{
		GameObject ui = Make("UI Root");
		var g = ui.AddComponent<GUIController>();
		// Only MainMenu starts active; the other three panels start off, so the first status lists
		// just "MainMenu".
		g.MainMenu = Make("MainMenu", ui);
		g.ExitMenu = Off(Make("ExitMenu", ui));
		g.LevelSelect = Off(Make("LevelSelect", ui));
		g.briefingMenu = Off(Make("briefingMenu", ui));
		// gameBriefing sits inside briefingMenu, so Program.Status shows it only when both are
		// active.
		g.gameBriefing = Off(Make("gameBriefing", g.briefingMenu));
		g.gameBriefing.AddComponent<UILabel>().text = "Enemy armour holds the snow fields. Take your tank in and destroy every tank, car and bunker before the clock runs out.";
		// The UILabel is added first because TypewriterEffect takes its full text from the UILabel
		// on the same object.
		g.twe = g.gameBriefing.AddComponent<TypewriterEffect>();
		g.gameBriefing.AddComponent<AudioSource>().enabled = false;
		g.lockImage = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Buttons are named "1" to "5" so Program.Press can find them by a command's second
			// word. Each has an active "Lock" child, so all five levels start locked.
			GameObject button = Make((i + 1).ToString(), g.LevelSelect);
			button.AddComponent<UIButton>();
			g.lockImage[i] = Make("Lock", button);
		}
		g.soundt = Make("SoundOn", g.MainMenu);
		g.soundf = Make("SoundOff", g.MainMenu);
		g.musict = Make("MusicOn", g.MainMenu);
		g.musicf = Make("MusicOff", g.MainMenu);
		Make("Admob").AddComponent<AdmobAdTest>();
		return g;
	}

	public static GameMangaer Battle()
	{
		// The root is turned off before anything is placed under it, so every template below is
		// inactive.
		GameObject prefabs = Off(Make("Prefabs"));
		// One explosion template is shared by the enemy shell, the tank shell and the bullet.
		GameObject explosion = Effect(prefabs, "Explosion", 2f);
		explosion.AddComponent<HoleBehaviour>();
		flame = Effect(prefabs, "ShootFlame", 0.5f);
		enemyShell = Shell(prefabs, "EnemyShell");
		enemyShell.AddComponent<MissileBehaviour>().explosion = explosion;
		// The wreck is a 6 by 3 by 8 box tagged "destank"; every enemy tank gets it as
		// destroyTank.
		wreck = Box(Make("TankWreck", prefabs), 6, 3, 8);
		wreck.tag = "destank";
		var d = wreck.AddComponent<AiTankDesroy>();
		d.head = Make("Head", wreck, 0, 1, 0);
		d.explosionPos = Make("ExplosionPoint", wreck, 0, -1, 0).transform;

		var touch = Make("Controller").AddComponent<TouchController>();
		// The player's tank is a 6 by 3 by 8 box on a kinematic body, tagged "mytank".
		GameObject tank = Body(Box(Make("MyTank"), 6, 3, 8));
		tank.tag = "mytank";
		tank.AddComponent<RadarSystem>().enabled = false;
		tank.AddComponent<AudioSource>().enabled = false;
		var my = tank.AddComponent<MyTankController>();
		Make("Body", tank).AddComponent<Renderer>();
		GameObject head = Make("Head", tank, 0, 1, 0);
		Make("Turret", head).AddComponent<Renderer>();
		GameObject carron = Make("Carron", head, 0, 0, 2);
		carron.AddComponent<Renderer>();
		// The offsets add up with the tank at the origin: head (0, 1, 0), barrel (0, 1, 2), muzzle
		// (0, 1, 6).
		my.carronSP = Make("Muzzle", carron, 0, 0, 4).transform;
		GameObject gunTurret = Make("GunTurret", head, 1, 0, 0);
		GameObject gunCarron = Make("GunCarron", gunTurret);
		// The machine-gun muzzle ends at (1, 1, 7), beside the main gun.
		my.gunSP = Make("GunMuzzle", gunCarron, 0, 0, 7).transform;
		my.tankShootFlame = flame;
		my.tankShell = Shell(prefabs, "TankShell");
		my.tankShell.AddComponent<ShellBehaviour>().explosion = explosion;
		my.tankShell.AddComponent<AitankExp>().destroytankpar = Effect(prefabs, "WreckBlast", 1f);
		my.gunShell = Shell(prefabs, "Bullet");
		var bullet = my.gunShell.AddComponent<ShellBehaviour>();
		bullet.explosion = explosion;
		// Bullets deal 5 instead of ShellBehaviour's default 35, which the tank shell keeps.
		bullet.damage = 5;
		// As a child of the head, the camera turns with the turret, 3 up and 10 behind it. The
		// MainCamera tag lets Camera.main find it.
		GameObject cam = Make("Main Camera", head, 0, 3, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var cc = cam.AddComponent<CameraController>();
		cc.touch = touch.gameObject;
		cc.turret = head.transform;
		cc.carron = carron.transform;
		cc.gunTurret = gunTurret.transform;
		cc.gunCarron = gunCarron.transform;
		cam.AddComponent<SmoothFollow>().enabled = false;

		var m = Make("GameMangaer").AddComponent<GameMangaer>();
		m.mytank = tank;
		m.Lisenter = Make("Listener");
		m.rain = Off(Make("Rain"));
		m.storm = Off(Make("Storm"));
		m.gav3 = Make("GAv3").AddComponent<GoogleAnalyticsV3>();
		m.damageTankMat = new Material { name = "damaged" };
		m.mytankdestroy = Make("MyTankWreck", prefabs);
		m.mytankdestroypar = Effect(prefabs, "MyTankParticles", 3f);
		m.briefingcamera = Make("BriefingCamera", null, 0, 60, -80);
		m.briefingcamera.AddComponent<Camera>();
		// The in-game UI hangs far from the field, in front of its own camera.
		m.mainNGUIcamera = Off(Make("InGameUI", null, 0, 5000, 0));
		// The UI root starts off, so Camera.main still finds only the tank's camera.
		m.NGUIcamera = m.mainNGUIcamera.AddComponent<Camera>();
		m.ingame = Make("ingame", m.mainNGUIcamera);
		// Only the fire button and the slider get box colliders; the health sprite and clock have
		// none.
		m.firebutton = Box(Make("FireButton", m.ingame, 7.2f, -3.8f, 10), 2, 2, 1).AddComponent<UISprite>();
		m.myHealth = Make("Health", m.ingame).AddComponent<UISprite>();
		m.timelabel = Make("Clock", m.ingame).AddComponent<UILabel>();
		m.zoominslightimg = Make("ZoomIn", m.ingame);
		m.zoomoutslightimg = Off(Make("ZoomOut", m.ingame));
		m.slight = Off(Make("sight", m.mainNGUIcamera));
		// The slider hangs under the inactive sight, so it shows only while the sight is on.
		m.slider = Box(Make("Slider", m.slight, 8.2f, 0, 10), 1, 6, 1).AddComponent<UISlider>();
		m.missionCom = Off(Make("missionComplete", m.mainNGUIcamera));
		m.complete = Off(Make("complete", m.mainNGUIcamera));
		m.missionFail = Off(Make("missionFail", m.mainNGUIcamera));
		m.pauseMenu = Off(Make("pauseMenu", m.mainNGUIcamera));

		m.mytankpos = new Transform[5];
		m.briefingLabel = new GameObject[5];
		m.Mission = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// All five start points share (0, 1.5, 0), the point each enemy faces.
			m.mytankpos[i] = Make("StartPoint" + (i + 1), null, 0, 1.5f, 0).transform;
			m.Mission[i] = Off(Make("Mission" + (i + 1)));
			m.briefingLabel[i] = Off(Make("Briefing" + (i + 1), m.briefingcamera));
			m.briefingLabel[i].AddComponent<AudioSource>();
		}
		// The calls below give missions one to five 2, 3, 3, 3 and 4 enemies.
		Tank(m.Mission[0], "Tank", 0, 150);
		Car(m.Mission[0], "ArmyCar", 60, 104);
		Tank(m.Mission[1], "Tank", -50, 160);
		// Cars given positions patrol WayPoints; a car given none stands still.
		Car(m.Mission[1], "ArmyCar", 100, 100, new Vector3(60, 0, 110), new Vector3(30, 0, 130));
		Bunker(m.Mission[1], "Bunker", 0, 200, 1);
		Tank(m.Mission[2], "Tank", 40, 170);
		Tank(m.Mission[2], "Tank2", -40, 170);
		Bunker(m.Mission[2], "Bunker", 0, 210, 1);
		Tank(m.Mission[3], "Tank", 0, 160);
		Car(m.Mission[3], "ArmyCar", -100, 100, new Vector3(-60, 0, 110), new Vector3(-30, 0, 130));
		Bunker(m.Mission[3], "Bunker3", 0, 300, 3);
		Tank(m.Mission[4], "Tank", 0, 170);
		Tank(m.Mission[4], "Tank2", 80, 240);
		Car(m.Mission[4], "ArmyCar", -60, 110);
		Bunker(m.Mission[4], "Bunker3", 0, 290, 3);
		// Waypoints are mission children too, but Enemies drops them, so the counts are 2, 3, 3, 3
		// and 4.
		m.MissionNumber = m.Mission.Select(g => Enemies(g).Length).ToArray();
		for (int i = 0; i < 5; i++)
			m.briefingLabel[i].AddComponent<UILabel>().text = "Mission " + (i + 1) + ": destroy all " + m.MissionNumber[i] + " enemies before the clock runs out.";
		return m;
	}

	static GameObject Shell(GameObject prefabs, string name)
	{
		// A shell is a 4-second effect with a 1 by 1 by 1 box on a kinematic body.
		return Body(Box(Effect(prefabs, name, 4f), 1, 1, 1));
	}
	/// <summary>The enemy scripts standing in a mission group.</summary>
	public static MonoBehaviour[] Enemies(GameObject mission)
	{
		// Checks tank, then car, then bunker scripts. A child with none of them, such as a
		// waypoint, gives null and is filtered out.
		return Enumerable.Range(0, mission.transform.childCount).Select(i => mission.transform.GetChild(i).gameObject)
			.Select(g => (MonoBehaviour)g.GetComponent<AiTankBehaviour>() ?? (MonoBehaviour)g.GetComponent<MoveAiArymycar>() ?? g.GetComponent<BunkerScripts>())
			.Where(e => e != null).ToArray();
	}

	/// <summary>An enemy standing on the field, facing the start point.</summary>
	static GameObject Enemy(GameObject mission, string name, float x, float z, float size)
	{
		// Boxes are size by 3 by size+2, so tanks and cars are 6 by 3 by 8 and bunkers 8 by 3 by
		// 10.
		GameObject g = Box(Make(name, mission, x, 1.5f, z), size, 3, size + 2);
		g.transform.LookAt(new Vector3(0, 1.5f, 0));
		return g;
	}
	static GameObject Bar(GameObject enemy)
	{
		GameObject g = Make("HealthBar", enemy, 0, 4, 0);
		g.AddComponent<Renderer>();
		return g;
	}
	/// <summary>Turret, barrel, muzzle, gyro base and gyro of a tank or car.</summary>
	static Transform[] Gun(GameObject enemy)
	{
		// Tank and Car read the array by index, so this order must stay. The gyro hangs on the
		// enemy, not the turret, so it does not turn with the gun.
		GameObject turret = Make("Turret", enemy, 0, 1, 0);
		GameObject carron = Make("Carron", turret, 0, 0, 1);
		return new[] { turret.transform, carron.transform, Make("CarronSP", carron, 0, 0, 5).transform,
			Make("GyroBase", turret).transform, Make("Gyro", enemy).transform };
	}

	static void Tank(GameObject mission, string name, float x, float z)
	{
		GameObject t = Enemy(mission, name, x, z, 6);
		var a = t.AddComponent<AiTankBehaviour>();
		a.Wheel = new[] { Make("WheelL", t, -3, -1, 0).AddComponent<WheelCollider>(), Make("WheelR", t, 3, -1, 0).AddComponent<WheelCollider>() };
		Transform[] gun = Gun(t);
		a.Turret = gun[0];
		a.Carron = gun[1];
		a.carronSP = gun[2];
		a.gyroBase = gun[3];
		a.gyro = gun[4];
		a.smoke = new[] { Off(Make("Smoke1", t)), Off(Make("Smoke2", t)) };
		a.myHealthbar = Bar(t);
		a.myHealthbar.AddComponent<EnemyTankHealth>();
		a.AiTankShootFlame = flame;
		a.AiTankShell = enemyShell;
		a.destroyTank = wreck;
	}

	static void Car(GameObject mission, string name, float x, float z, params Vector3[] way)
	{
		GameObject c = Enemy(mission, name, x, z, 6);
		var a = c.AddComponent<MoveAiArymycar>();
		// The car's AutoDestruct is added disabled.
		c.AddComponent<AutoDestruct>().enabled = false;
		a.armycarbody = Body(Make("Body", c));
		a.wheel = new GameObject[4];
		for (int i = 0; i < 4; i++)
			a.wheel[i] = Body(Make("Wheel" + i, c, i < 2 ? -3 : 3, -1, i % 2 == 0 ? -3 : 3));
		Transform[] gun = Gun(c);
		a.Turret = gun[0];
		a.Carron = gun[1];
		a.carronSP = gun[2];
		a.gyroBase = gun[3];
		a.gyro = gun[4];
		a.smoke = Off(Make("Smoke", c));
		a.myHealthbar = Bar(c);
		a.AiTankShootFlame = flame;
		a.AiTankShell = enemyShell;
		a.speed = 10;
		a.rotatespeed = 360;
		// Waypoints hang under the mission, so they stay put while the car moves. Each takes y 1.5
		// in place of the given y.
		a.wayPoints = way.Select((p, i) => Make("WayPoint" + i, mission, p.x, 1.5f, p.z).transform).ToArray();
		a.Isarmycarway = way.Length > 0;
	}

	static void Bunker(GameObject mission, string name, float x, float z, int muzzles)
	{
		GameObject b = Enemy(mission, name, x, z, 8);
		b.AddComponent<Renderer>();
		var s = b.AddComponent<BunkerScripts>();
		s.carrons = new Transform[muzzles];
		s.carronSPs = new Transform[muzzles];
		for (int i = 0; i < muzzles; i++)
		{
			// Cannons are 3 apart and centred: with 3 muzzles, i - 1 gives x of -3, 0 and 3; with
			// 1 muzzle, x is 0.
			s.carrons[i] = Make("Cannon" + i, b, (i - (muzzles - 1) / 2f) * 3, 1, 2).transform;
			s.carronSPs[i] = Make("Muzzle", s.carrons[i].gameObject, 0, 0, 6).transform;
		}
		s.bunkerShell = enemyShell;
		s.bunkerFlame = flame;
		s.hpLine = new Texture();
		s.myHealthbar = Bar(b);
		s.myHealthbar.AddComponent<BunkerHealth>();
	}
}
