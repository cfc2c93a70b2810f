/*
 * Fires the player's weapons at a single enemy and reads its remaining health through pd. The main
 * gun needs a reload before each shot, and the machine gun keeps firing only while its button is
 * held.
 */
using UnityEngine;
using Xunit;

public class FireTests
{
	[Fact]
	public void TheMainGunFiresOneShellWhenReloadedAndItDamages()
	{
		var g = Game.Mission(1);
		g.Only("Tank");
		// A shot straight after Skip fires nothing because the gun has not reloaded; after a
		// second it does.
		g.Do("Skip", "TankShoot");
		Assert.Null(GameObject.Find("TankShell"));
		g.Do("wait 1");
		Assert.Contains("reload 0.97", g.Do("TankShoot"));
		Assert.NotNull(GameObject.Find("TankShell"));
		Assert.Contains("reload 0.93", g.Do("TankShoot"));
		var t = g.Enemy<AiTankBehaviour>("Tank");
		Assert.True(g.Until(() => t.pd < 100, 2));
		g.Do("wait 1");
		// One shell takes 35, so pd goes from 100 to 65.
		Assert.Equal(65, t.pd);
	}

	[Fact]
	public void BulletsFlyWhilePressedAndStopOnRelease()
	{
		var g = Game.Mission(1);
		g.Only("ArmyCar");
		var c = g.Enemy<MoveAiArymycar>("ArmyCar");
		// The sight is turned toward the car and the gun is held for 1.5 s; the car's health must
		// fall but not to 0, and stay the same after release.
		g.Do("Skip", "sight", "aim 1 0", "wait 1.5", "aim 0 0", "BulletShootPress", "wait 1.5", "BulletShootRelease", "wait 1");
		float pd = c.pd;
		Assert.InRange(pd, 1, 90);
		g.Do("wait 1");
		Assert.Equal(pd, c.pd);
	}

	[Fact]
	public void Mission1IsWonByAimingAndFiring()
	{
		var g = Game.Mission(1);
		PlayerPrefs.SetInt("NightTankLevel", 0);
		var t = g.Enemy<AiTankBehaviour>("Tank");
		var c = g.Enemy<MoveAiArymycar>("ArmyCar");
		g.Do("Skip", "sight", "wait 1");
		// Each loop fires at most 20 shells, 0.6 s apart, until the enemy is at 0.
		for (int i = 0; i < 20 && t.pd > 0; i++)
			g.Do("TankShoot", "wait 0.6");
		g.Do("aim 1 0", "wait 1.5", "aim 0 0");
		for (int i = 0; i < 20 && c.pd > 0; i++)
			g.Do("TankShoot", "wait 0.6");
		Assert.True(g.Until(() => g.Battle.missionCom.activeSelf, 7));
		Assert.Equal(1, PlayerPrefs.GetInt("NightTankLevel"));
	}
}
