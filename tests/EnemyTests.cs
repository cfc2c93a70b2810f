/*
 * Checks each kind of enemy in a mission of its own: tanks, army cars, bunkers, their health bars
 * and missiles, mostly with Only so that one enemy stands alone. Damage is dealt directly through
 * each enemy's HealthFunc, and shots are spotted by searching for the "EnemyShell" object or by
 * counting clones of the shell prefab with Counter.
 */
using UnityEngine;
using GlobalScripts;
using Xunit;

/// <summary>Counts the clones of a prefab it is put on.</summary>
public class Counter : MonoBehaviour
{
	/// <summary>
	/// Static, so each test sets it to 0 before counting.
	/// </summary>
	public static int started;
	void Start() { started++; }
}

public class EnemyTests
{
	static GameObject Shell() { return GameObject.Find("EnemyShell"); }

	[Fact]
	public void AnEnemyTankTurnsFiresSmokesAndTurnsIntoAWreck()
	{
		var g = Game.Mission(1);
		g.Only("Tank");
		var t = g.Enemy<AiTankBehaviour>("Tank");
		// The turret starts turned 40 degrees; within 2 s it must face world -z to within 10
		// degrees.
		t.Turret.localRotation = Quaternion.Euler(0, 40, 0);
		g.Do("Skip", "wait 2");
		Assert.InRange(Vector3.Angle(t.Turret.forward, -Vector3.forward), 0, 10);
		Assert.True(g.Until(() => Shell() != null, 5));
		// Damage adds up: 60 brings out both smokes, and two more hits of 40 bring the total to
		// 140, past 100.
		t.HealthFunc(60);
		Assert.True(t.smoke[0].activeSelf && t.smoke[1].activeSelf);
		t.HealthFunc(40);
		t.HealthFunc(40);
		Assert.Equal(1, GameMangaer.childcount);
		// The wreck appears one 0.02 s frame after the killing hit, not at once.
		g.Do("wait 0.02");
		Assert.False(t.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("TankWreck"));
	}

	[Fact]
	public void ATankOutOfRangeFiresOnlyAfterTheLaunch()
	{
		var g = Game.Mission(5);
		g.Only("Tank2");
		g.Do("Skip", "wait 7");
		Assert.Null(Shell());
		// TankShoot sets GlobalInfo.isStartlauch; only then does this tank, out of range until
		// now, fire within 7 s.
		g.Do("TankShoot");
		Assert.True(GlobalInfo.isStartlauch);
		Assert.True(g.Until(() => Shell() != null, 7));
	}

	[Fact]
	public void TheWreckThrowsItsTurretMeetsShellsAndGoes()
	{
		var g = Game.Mission(1);
		g.Only("Tank");
		g.Do("Skip");
		g.Enemy<AiTankBehaviour>("Tank").HealthFunc(100);
		g.Do("wait 0.1");
		GameObject wreck = GameObject.Find("TankWreck");
		// The wreck's first child is thrown more than a unit upward within a second, and the whole
		// wreck is gone 6 s later, so it compares equal to null.
		Transform head = wreck.transform.GetChild(0);
		float y = head.position.y;
		g.Do("wait 1", "TankShoot");
		Assert.True(head.position.y > y + 1);
		Assert.True(g.Until(() => GameObject.Find("WreckBlast") != null, 2));
		g.Do("wait 6");
		Assert.True(wreck == null);
	}

	[Fact]
	public void AnArmyCarDrivesItsWayOnceFiresAfterLaunchAndBreaksApart()
	{
		var g = Game.Mission(2);
		g.Only("ArmyCar");
		var c = g.Enemy<MoveAiArymycar>("ArmyCar");
		g.Do("Skip");
		// The car stops within 5 units of its second waypoint and then stays still, and it only
		// fires once isStartlauch is set directly.
		Assert.True(g.Until(() => !c.Isarmycarway, 20));
		Assert.InRange(Vector3.Distance(c.transform.position, c.wayPoints[1].position), 0, 5);
		Vector3 stop = c.transform.position;
		g.Do("wait 1");
		Assert.Equal(stop, c.transform.position);
		Assert.Null(Shell());
		GlobalInfo.isStartlauch = true;
		Assert.True(g.Until(() => Shell() != null, 4));
		c.HealthFunc(60);
		Assert.True(c.smoke.activeSelf);
		c.HealthFunc(40);
		c.HealthFunc(40);
		Assert.Equal(2, GameMangaer.childcount);
		g.Do("wait 0.1");
		// On death the wheels and body become free bodies, a wheel is thrown upward, the box
		// collider turns off, and the car is gone within 3 s.
		Assert.False(c.wheel[0].rigidbody.isKinematic || c.armycarbody.rigidbody.isKinematic);
		Assert.True(c.wheel[0].rigidbody.velocity.y > 0);
		Assert.False(c.GetComponent<BoxCollider>().enabled);
		g.Do("wait 3");
		Assert.True(c == null);
	}

	[Fact]
	public void BunkersFireFromTheirMuzzlesAndThreeHitsDestroyThem()
	{
		var g = Game.Mission(2);
		g.Only("Bunker");
		var b = g.Enemy<BunkerScripts>("Bunker");
		// Counter on the shell prefab counts every shell fired, since each clone runs Start once:
		// one shell in 6.5 s in mission 2.
		b.bunkerShell.AddComponent<Counter>();
		Counter.started = 0;
		g.Do("Skip", "wait 6.5");
		Assert.Equal(1, Counter.started);
		b.HealthFunc();
		g.Do("wait 0.02");
		// One hit out of three leaves the colour green, two turn it red, and the third switches
		// the bunker off at once.
		Assert.Equal(Color.green, GUI.color);
		b.HealthFunc();
		g.Do("wait 0.02");
		Assert.Equal(Color.red, GUI.color);
		b.HealthFunc();
		Assert.False(b.gameObject.activeSelf);
		Assert.Equal(2, GameMangaer.childcount);

		g = Game.Mission(4);
		g.Only("Bunker3");
		g.Enemy<BunkerScripts>("Bunker3").bunkerShell.AddComponent<Counter>();
		Counter.started = 0;
		g.Do("Skip", "wait 3");
		// Bunker3 in mission 4 holds fire until the launch, then fires 3 to 5 shells in half a
		// second.
		Assert.Equal(0, Counter.started);
		GlobalInfo.isStartlauch = true;
		g.Do("wait 0.5");
		Assert.InRange(Counter.started, 3, 5);
	}

	[Fact]
	public void HealthBarsFaceThePlayerShrinkTurnRedAndHideInPause()
	{
		var g = Game.Mission(2);
		g.Do("Skip");
		var t = g.Enemy<AiTankBehaviour>("Tank");
		var b = g.Enemy<BunkerScripts>("Bunker");
		t.HealthFunc(60);
		b.HealthFunc();
		b.HealthFunc();
		g.Do("wait 0.02");
		Transform bar = t.myHealthbar.transform;
		Assert.Equal(4f, bar.localScale.x, 3);
		Assert.Equal(0.018f, b.myHealthbar.transform.localScale.x, 4);
		Assert.Equal(Color.red, bar.renderer.material.color);
		Assert.Equal(Color.red, b.myHealthbar.renderer.material.color);
		// The tank's bar must point at the player tank to within 0.1 degrees; pausing hides both
		// bars.
		Assert.InRange(Vector3.Angle(bar.forward, g.Battle.mytank.transform.position - bar.position), 0, 0.1f);
		g.Do("Pause");
		Assert.False(t.myHealthbar.activeSelf || b.myHealthbar.activeSelf);
	}

	[Fact]
	public void AMissileHomesHitsForATenthAndItsEffectGoes()
	{
		var g = Game.Mission(1);
		GameObject prefab = g.Enemy<AiTankBehaviour>("Tank").AiTankShell;
		// A missile placed far away, heading along -x, turns 1 to 90 degrees within 0.2 s, so it
		// homes in.
		var away = (GameObject)Object.Instantiate(prefab, new Vector3(0, 2.5f, -100), Quaternion.LookRotation(-Vector3.right));
		g.Do("wait 0.2");
		Assert.InRange(Vector3.Angle(away.transform.forward, -Vector3.right), 1, 90);
		Object.Instantiate(prefab, new Vector3(0, 2.5f, 60), Quaternion.LookRotation(-Vector3.forward));
		Assert.True(g.Until(() => g.Tank.mytankHealth < 1, 2));
		// One missile hit takes exactly a tenth: health goes from 1 to 0.9.
		Assert.Equal(0.9f, g.Tank.mytankHealth, 4);
		GameObject explosion = GameObject.Find("Explosion");
		g.Do("wait 0.1");
		// The explosion turns to face the camera and is gone within 2 s.
		Assert.InRange(Vector3.Angle(explosion.transform.forward, Camera.main.transform.position - explosion.transform.position), 0, 0.1f);
		g.Do("wait 2");
		Assert.True(explosion == null);
	}

	[Fact]
	public void ClampAngleWrapsOneTurnThenClamps()
	{
		// A value beyond a full turn is wrapped once, then clamped: 370 becomes 10; -370 becomes
		// -10 and is clamped to 0; 800 becomes 440 and is clamped to 360.
		Assert.Equal(10f, CameraController.ClampAngle(370, -360, 360));
		Assert.Equal(0f, CameraController.ClampAngle(-370, 0, 90));
		Assert.Equal(360f, CameraController.ClampAngle(800, -360, 360));
	}
}
