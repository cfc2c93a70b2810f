// Stand-in for the Unity 4 engine (UnityEngine): the frame loop, time, input, scenes, settings and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>What the engine does each frame; the example calls Step and Unload.</summary>
	public static class Engine
	{
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();

		/// <summary>
		/// One frame: Start for scripts not yet started, Update, coroutines, a physics step, OnGUI, then
		/// the destroys that are due.
		/// </summary>
		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			List<MonoBehaviour> scripts = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.started && s.isActiveAndEnabled))
			{
				s.started = true;
				s.Call("Start");
			}
			foreach (MonoBehaviour s in scripts.Where(s => s.started && s.isActiveAndEnabled))
				s.Call("Update");
			foreach (MonoBehaviour s in scripts)
			{
				for (int i = s.routines.Count - 1; i >= 0; i--)
				{
					if (!s.gameObject.activeInHierarchy || s.destroyed)
						s.routines.RemoveAt(i);
					else if (Time.now >= s.routines[i].Value)
						Advance(s, i);
				}
			}
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour s in scripts.Where(s => s.started && s.isActiveAndEnabled))
				s.Call("OnGUI");
			foreach (var d in destroys.Where(d => d.Value <= Time.now).ToList())
			{
				destroys.Remove(d);
				if (d.Key)
					d.Key.Kill();
			}
			Input.released = KeyCode.None;
		}

		/// <summary>Ends every object of the scene, as loading another scene does.</summary>
		public static void Unload()
		{
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToList())
				g.Kill();
			destroys.Clear();
			Physics.touching.Clear();
			Application.levelToLoad = null;
		}

		internal static void Advance(MonoBehaviour s, int i)
		{
			IEnumerator r = s.routines[i].Key;
			if (!r.MoveNext())
			{
				s.routines.RemoveAt(i);
				return;
			}
			WaitForSeconds w = r.Current as WaitForSeconds;
			s.routines[i] = new KeyValuePair<IEnumerator, double>(r, Time.now + (w != null ? w.seconds : 0));
		}
	}

	public static class Time
	{
		internal static double now;
		/// <summary>The frame's seconds times timeScale.</summary>
		public static float deltaTime;
		public static float timeScale = 1;
	}

	/// <summary>The player's keys, pointer and axes, as the example sets them.</summary>
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static KeyCode released;
		public static Vector3 mousePosition;
		public static bool GetKeyUp(KeyCode key) { return key == released; }
		public static void ReleaseKey(KeyCode key) { released = key; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
	}

	public static class Application
	{
		/// <summary>The scene that LoadLevel asked for; the example loads it after the frame.</summary>
		public static string levelToLoad;
		public static bool quitting;
		public static void LoadLevel(string name) { levelToLoad = name; }
		public static void Quit() { quitting = true; }
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
	}

	/// <summary>Settings kept for the process.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Resources
	{
		/// <summary>Nothing is loaded from asset bundles here, so nothing is freed.</summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		/// <summary>The engine's log is not on the player's screen, so it is not printed.</summary>
		public static void Log(object message) { }
	}

	public static class GUI
	{
		public static Color color = Color.white;
	}

	public class Material
	{
		public string name;
		public Color color = Color.white;
	}

	public class Texture : Object { }

	public class Renderer : Component
	{
		public Material material = new Material();
		/// <summary>Seen when active; nothing here hides it from the camera.</summary>
		public bool isVisible { get { return gameObject.activeInHierarchy; } }
		internal override void OnClone() { material = new Material { name = material.name, color = material.color }; }
	}

	public class AudioSource : Behaviour { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Camera : Behaviour
	{
		const float width = 800, height = 480;
		public float fieldOfView = 60;
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.all.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
				return g != null ? g.GetComponent<Camera>() : null;
			}
		}
		float Tan() { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / width * 2 - 1) * Tan() * width / height, (p.y / height * 2 - 1) * Tan(), 1);
			return new Ray(transform.position, transform.rotation * local);
		}
		/// <summary>Pixels from the bottom left, and z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * Tan() * width / height) + 1) / 2 * width, (l.y / (l.z * Tan()) + 1) / 2 * height, l.z);
		}
	}
}
