/*
 * Drives whole missions through the Game helper: each test loads a level with Game.Mission, feeds
 * text commands to Do, and checks both the status line that the last command returns and the scene
 * objects held by the GameMangaer controller. Timing rests on "wait" commands and on Until, which
 * steps in tenths of a second up to a limit.
 */
using UnityEngine;
using GlobalScripts;
using Xunit;

public class BattleTests
{
	[Fact]
	public void MissionsStartWithTheirGroupWeatherClockAndEnemies()
	{
		var g = Game.Mission(3);
		// Mission numbers start at 1 and the Mission array at 0, so level 3 shows group 2; it has
		// rain without the storm.
		Assert.True(g.Battle.Mission[2].activeSelf && g.Battle.rain.activeSelf && !g.Battle.storm.activeSelf);
		Assert.Equal(3, GameMangaer.childcount);
		Assert.Contains("[Analytics] screen Level_3", g.printed.ToString());
		// A short wait makes Do return a status line; "wait 0" in the mission 5 check below reads
		// it without moving time on.
		Assert.Contains("mission 3 | clock 03:00", g.Do("wait 0.3"));
		Assert.True(g.Battle.briefingLabel[2].activeInHierarchy);
		g = Game.Mission(5);
		Assert.True(g.Battle.rain.activeSelf && g.Battle.storm.activeSelf);
		Assert.Contains("mission 5 | clock 05:00 | health 1.00 | reload 0.96 | enemies left 4:", g.Do("wait 0"));
	}

	[Fact]
	public void EnemiesIdleThroughTheBriefingUntil14SecondsOrSkip()
	{
		var g = Game.Mission(1);
		// The briefing lasts 14 seconds: at 13.9 s the battle has not started and no enemy has
		// fired, and at 14.1 s it has.
		g.Do("wait 13.9");
		Assert.False(g.Battle.isstart);
		Assert.Null(GameObject.Find("EnemyShell"));
		Assert.Null(GameObject.Find("Controller"));
		g.Do("wait 0.2");
		Assert.True(g.Battle.isstart && g.Battle.mytank.GetComponent<RadarSystem>().enabled);
		Assert.NotNull(GameObject.Find("Controller"));
		Assert.Contains("panels: ingame |", g.Do("wait 0"));
		g = Game.Mission(1);
		// Escape during the briefing starts the battle at once and swaps the briefing camera for
		// the battle camera.
		g.Do("key Escape");
		Assert.True(g.Battle.isstart && g.Battle.mainNGUIcamera.activeSelf && !g.Battle.briefingcamera.activeSelf);
	}

	[Fact]
	public void TheClockTurnsRedAndTheTimeOutFailsTheMission()
	{
		var g = Game.Mission(1);
		// No enemy is named "none", so every enemy is switched off and only the clock can end the
		// mission.
		g.Only("none");
		// After 109.5 s the clock reads 00:10 without red, and one second later it reads 00:09 in
		// red, so the colour changes between those two readings.
		Assert.Contains("clock 00:10 |", g.Do("Skip", "wait 109.5"));
		Assert.Contains("clock 00:09 red |", g.Do("wait 1"));
		Assert.True(g.Until(() => g.Battle.missionFail.activeSelf, 15));
		Assert.Contains("clock 00:00 red", g.Do("wait 1"));
		// A failed mission stops game time.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TheSightZoomsAndAimsOnlyOffTheUi()
	{
		var g = Game.Mission(1);
		Transform head = g.Battle.mytank.transform.GetChild(1);
		// The aim is given before the sight opens and leaves the head pointing straight ahead; the
		// same input turns it 20 to 21 degrees once the sight is open.
		g.Do("Skip", "aim 1 0", "wait 1");
		Assert.InRange(Vector3.Angle(Vector3.forward, head.forward), 0, 0.01f);
		Assert.Contains("panels: ingame sight | fov 35", g.Do("sight", "slider 0.5"));
		Assert.True(g.Battle.zoomoutslightimg.activeSelf && !g.Battle.zoominslightimg.activeSelf);
		g.Do("wait 1");
		float aimed = Vector3.Angle(Vector3.forward, head.forward);
		Assert.InRange(aimed, 20, 21);
		// With the pointer over the slider, the head turns at most half a degree further during a
		// second of aiming.
		g.Do("mouse 740 240", "wait 1");
		Assert.True(g.Battle.isslider);
		Assert.InRange(Vector3.Angle(Vector3.forward, head.forward), aimed, aimed + 0.5f);
		Assert.Contains("panels: ingame | fov 60", g.Do("sight"));
		Assert.True(g.Battle.zoominslightimg.activeSelf);
	}

	[Fact]
	public void PauseResumeAndHome()
	{
		var g = Game.Mission(1);
		g.Do("Skip");
		// Escape during the battle opens the pause menu and sets time to zero; Resume brings back
		// the battle panels at normal speed.
		Assert.Contains("panels: pauseMenu | fov 60 | time x0.00", g.Do("key Escape"));
		Assert.True(GlobalInfo.isPause);
		Assert.Contains("panels: ingame | fov 60 | time x1.00", g.Do("Resume"));
		Assert.StartsWith("MainMenu", g.Do("Pause", "returnHome"));
	}

	[Fact]
	public void KillingEveryEnemyCompletesTheMissionAndSavesProgress()
	{
		var g = Game.Mission(1);
		// Mission saves progress 4, so it is reset to 0 here to show that winning mission 1 stores
		// exactly 1.
		PlayerPrefs.SetInt("NightTankLevel", 0);
		g.Do("Skip");
		g.Enemy<AiTankBehaviour>("Tank").HealthFunc(100);
		g.Enemy<MoveAiArymycar>("ArmyCar").HealthFunc(100);
		// Both enemies are at 0 within 4.5 s, but the complete panel only shows during the
		// following second.
		Assert.Contains("enemies left 0", g.Do("wait 4.5"));
		Assert.False(g.Battle.missionCom.activeSelf);
		Assert.Contains("panels: missionComplete", g.Do("wait 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("NightTankLevel"));
		Assert.StartsWith("SnowBattleField | mission 2 | clock 03:00", g.Do("NextLevel"));
	}

	[Fact]
	public void LosingLeavesAWreckAndFailsTheMission()
	{
		var g = Game.Mission(1);
		g.Do("Skip");
		// The tank is left with a tenth of its health, and the test waits up to 20 s for the
		// health bar to empty.
		g.Tank.mytankHealth = 0.1f;
		Assert.True(g.Until(() => g.Battle.myHealth.fillAmount == 0, 20));
		g.Do("wait 0.1");
		Assert.NotNull(GameObject.Find("MyTankWreck"));
		Assert.NotNull(GameObject.Find("MyTankParticles"));
		Assert.False(g.Battle.mytank.activeSelf);
		// After the loss the camera leaves the tank, follows with SmoothFollow and the game runs
		// slowed down.
		Assert.Null(Camera.main.transform.parent);
		Assert.True(Camera.main.GetComponent<SmoothFollow>().enabled && Time.timeScale < 1);
		Assert.True(g.Until(() => g.Battle.missionFail.activeSelf, 5));
		Assert.StartsWith("MainMenu", g.Do("key Escape"));
	}

	[Fact]
	public void DamagedLookResetAndBriefingSound()
	{
		var g = Game.Mission(2);
		g.Do("disableSound");
		Assert.False(g.Battle.briefingLabel[1].GetComponent<AudioSource>().enabled);
		g.Tank.mytankHealth = 0.4f;
		g.Do("wait 0.1");
		// The object is reached by the path "MyTank/Head/Carron"; below half health it wears
		// damageTankMat.
		Assert.Same(g.Battle.damageTankMat, GameObject.Find("MyTank/Head/Carron").renderer.material);
		Transform tank = g.Battle.mytank.transform;
		// The tank is tilted on three axes; resetFunc must stand it upright within 0.05 degrees at
		// a height of 2.5.
		tank.rotation = Quaternion.Euler(30, 40, 10);
		g.Do("resetFunc");
		Assert.InRange(Vector3.Angle(Vector3.up, tank.up), 0, 0.05f);
		Assert.Equal(2.5f, tank.position.y, 3);
	}

	[Fact]
	public void ReplayPlaysTheMissionJustWonAndTheLastOneAfterFullCompletion()
	{
		var g = Game.Mission(4);
		g.KillAll();
		g.Do("wait 5.5");
		Assert.True(g.Battle.missionCom.activeSelf);
		// Replay after winning mission 4 plays mission 4 again; after mission 5, the last one, it
		// plays mission 5 again.
		Assert.StartsWith("SnowBattleField | mission 4 |", g.Do("Replay"));
		g = Game.Mission(5);
		g.KillAll();
		g.Do("wait 5.5");
		Assert.True(g.Battle.complete.activeSelf);
		Assert.StartsWith("SnowBattleField | mission 5 |", g.Do("Replay"));
	}
}
