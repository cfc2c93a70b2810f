/*
 * Runs the game as a text loop. The constructor builds the menu scene. Main prints its status,
 * then passes each input line to Do, which sets input state, a slider or a controller method and
 * then runs frames through Engine.Step. Status reads the fields of whichever controller the
 * current scene made. A scene change happens only between frames: Run checks
 * Application.levelToLoad after each step and rebuilds through Load.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game. It loads "MainMenu", reads a player's commands
/// from standard input, runs frames and prints one status line after each command.
/// </summary>
public class Program
{
	/// <summary>
	/// One frame is 1/60 s, so "wait 2" runs 120 frames.
	/// </summary>
	const float frame = 1 / 60f;
	/// <summary>
	/// Holds a GUIController in the menu and a GameMangaer in the battle; Press and Status cast it
	/// to match.
	/// </summary>
	public MonoBehaviour controller;
	public string scene;

	public static void Main()
	{
		var game = new Program();
		Console.WriteLine(game.Status());
		string line;
		// Quitting is checked before reading, so no line is read once a frame has called Quit.
		while (!Application.quitting && (line = Console.ReadLine()) != null)
			Console.WriteLine(game.Do(line));
		if (Application.quitting)
			Console.WriteLine("[Application] quit");
	}

	public Program()
	{
		// Application.quitting is static, so it must be cleared before a new game runs any frames.
		Application.quitting = false;
		Load("MainMenu");
	}

	/// <summary>Builds the scene that LoadLevel names and runs its first frame; "Loading" leads to the battle.</summary>
	void Load(string name)
	{
		// Unload also clears levelToLoad, so the request that led here does not load the scene
		// again on the next frame.
		Engine.Unload();
		// Any name but "MainMenu", such as "Loading", builds the battle.
		scene = name == "MainMenu" ? name : "SnowBattleField";
		controller = scene == "MainMenu" ? (MonoBehaviour)Scenes.MainMenu() : Scenes.Battle();
		// This first frame runs the new scripts' Start, so Status shows their setup; it can itself
		// lead to another Load.
		Run(1);
	}

	void Run(int frames)
	{
		for (int i = 0; i < frames && !Application.quitting; i++)
		{
			Engine.Step(frame);
			if (Application.levelToLoad != null)
				Load(Application.levelToLoad);
		}
	}

	static float Number(string[] words, int i)
	{
		// Invariant culture makes "0.5" parse the same under any locale.
		return float.Parse(words[i], CultureInfo.InvariantCulture);
	}

	/// <summary>One command: wait, key, aim, mouse, slider, or a button of the scene's controller.</summary>
	public string Do(string line)
	{
		// RemoveEmptyEntries drops repeated spaces; a blank line only reports status and runs no
		// frame.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		KeyCode key;
		if (w.Length == 0)
			return Status();
		if (w[0] == "wait")
		{
			// "wait 0.5" gives Math.Round(30) = 30 frames; "wait 0.01" gives 0.6, rounded to 1.
			Run((int)Math.Round(Number(w, 1) * 60));
			return Status();
		}
		// Engine.Step clears the released key after each frame, so the key counts only in the
		// single frame Run(1) runs below. A name that KeyCode lacks falls through to the later
		// branches.
		if (w[0] == "key" && Enum.TryParse(w[1], out key))
			Input.ReleaseKey(key);
		else if (w[0] == "aim")
		{
			// Axes stay set across frames until another aim command changes them.
			Input.SetAxis("Mouse X", Number(w, 1));
			Input.SetAxis("Mouse Y", Number(w, 2));
		}
		else if (w[0] == "mouse")
			Input.mousePosition = new Vector3(Number(w, 1), Number(w, 2), 0);
		else if (w[0] == "slider" && controller is GameMangaer)
			((GameMangaer)controller).slider.value = Number(w, 1);
		else if (!Press(w))
		{
			Console.WriteLine("unknown command: " + line);
			return Status();
		}
		Run(1);
		return Status();
	}

	/// <summary>Calls the controller's public method; a UIButton argument is the button of that name.</summary>
	bool Press(string[] w)
	{
		// DeclaredOnly limits commands to methods the controller's own class declares, matched by
		// exact name.
		MethodInfo m = controller.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		if (m == null)
			return false;
		object[] args = null;
		if (m.GetParameters().Length == 1)
		{
			Transform panel = ((GUIController)controller).LevelSelect.transform;
			// The buttons are LevelSelect's children named "1" to "5". A missing argument matches
			// nothing, so the command is reported as unknown.
			Transform button = Enumerable.Range(0, panel.childCount).Select(panel.GetChild).FirstOrDefault(t => w.Length > 1 && t.name == w[1]);
			if (button == null)
				return false;
			args = new object[] { button.GetComponent<UIButton>() };
		}
		m.Invoke(controller, args);
		return true;
	}

	public string Status()
	{
		if (controller is GUIController)
		{
			var g = (GUIController)controller;
			// Lists the 1-based numbers of active locks; with locks 2 to 5 active this gives " 2 3
			// 4 5".
			string s = "MainMenu | panels:" + Names(g.MainMenu, g.ExitMenu, g.LevelSelect, g.briefingMenu)
				+ " | locked:" + string.Concat(g.lockImage.Select((l, i) => l.activeSelf ? " " + (i + 1) : ""))
				+ " | sound " + (g.soundt.activeSelf ? "on" : "off") + " (volume " + AudioListener.volume + ")"
				+ " | music " + (g.musict.activeSelf ? "on" : "off");
			if (g.gameBriefing.activeInHierarchy)
				s += " | briefing \"" + g.gameBriefing.GetComponent<UILabel>().text + "\" audio " + (g.gameBriefing.GetComponent<AudioSource>().enabled ? "on" : "off");
			return s;
		}
		var m = (GameMangaer)controller;
		// FindIndex is 0-based, so the first active mission, Mission1, gives 1.
		int level = Array.FindIndex(m.Mission, g => g.activeSelf) + 1;
		return string.Format(CultureInfo.InvariantCulture,
			"SnowBattleField | mission {0} | clock {1}{2} | health {3:0.00} | reload {4:0.00} | enemies left {5}:{6} | panels:{7} | fov {8:0} | time x{9:0.00}",
			level, m.timelabel.text, m.timelabel.gradientTop.Equals(Color.red) ? " red" : "", m.myHealth.fillAmount, m.firebutton.fillAmount,
			GameMangaer.childcount, string.Concat(Scenes.Enemies(m.Mission[level - 1]).Select(e => " " + e.name + " " + Pd(e))),
			Names(m.briefingcamera, m.ingame, m.slight, m.missionCom, m.complete, m.missionFail, m.pauseMenu),
			Camera.main != null ? Camera.main.fieldOfView : 0, Time.timeScale);
	}

	static string Names(params GameObject[] panels)
	{
		// activeInHierarchy leaves out a panel whose parent is inactive, even if the panel itself
		// is active.
		return string.Concat(panels.Where(p => p.activeInHierarchy).Select(p => " " + p.name));
	}

	static float Pd(MonoBehaviour enemy)
	{
		// Unboxing to float requires each enemy type to declare a public float field named pd.
		return (float)enemy.GetType().GetField("pd").GetValue(enemy);
	}
}
