using System;
using System.IO;
using System.Linq;
using UnityEngine;
using GlobalScripts;
using Xunit;

// The engine and GlobalInfo are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player at the example: its commands, what it printed, and the scene's parts.</summary>
public class Game
{
	public Program example;
	public StringWriter printed = new StringWriter();

	public Game(int saved = 0, bool sound = true)
	{
		Console.SetOut(printed);
		PlayerPrefs.SetInt("NightTankLevel", saved);
		GlobalInfo.isSound = GlobalInfo.isMusic = sound;
		Time.timeScale = 1;
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Mouse Y", 0);
		Input.mousePosition = Vector3.zero;
		example = new Program();
	}

	/// <summary>Starts a mission from the menu, with every level open.</summary>
	public static Game Mission(int level)
	{
		var g = new Game(4);
		g.Do("ClickLevel " + level);
		return g;
	}

	public string Do(params string[] commands)
	{
		string status = null;
		foreach (string c in commands)
			status = example.Do(c);
		return status;
	}

	public GUIController Menu { get { return (GUIController)example.controller; } }
	public GameMangaer Battle { get { return (GameMangaer)example.controller; } }
	public MyTankController Tank { get { return Battle.mytank.GetComponent<MyTankController>(); } }

	public T Enemy<T>(string name) where T : MonoBehaviour
	{
		return (T)Scenes.Enemies(Battle.Mission.First(m => m.activeSelf)).First(e => e.name == name);
	}

	/// <summary>Leaves only the named enemy standing in the mission.</summary>
	public void Only(string name)
	{
		foreach (MonoBehaviour e in Scenes.Enemies(Battle.Mission.First(m => m.activeSelf)).Where(e => e.name != name))
			e.gameObject.SetActive(false);
	}

	/// <summary>Brings every enemy of the mission to 0 through its HealthFunc.</summary>
	public void KillAll()
	{
		foreach (MonoBehaviour e in Scenes.Enemies(Battle.Mission.First(m => m.activeSelf)))
		{
			if (e is AiTankBehaviour)
				((AiTankBehaviour)e).HealthFunc(100);
			else if (e is MoveAiArymycar)
				((MoveAiArymycar)e).HealthFunc(100);
			else
				for (int i = 0; i < 3; i++)
					((BunkerScripts)e).HealthFunc();
		}
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	public bool Until(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.1f)
			Do("wait 0.1");
		return condition();
	}
}
