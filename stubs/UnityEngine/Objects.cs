// Stand-in for the Unity 4 engine (UnityEngine): objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's objects, game objects, components, transforms and scripts: a destroyed
	/// object equals null, Instantiate clones a whole hierarchy and points the clone's references
	/// at its own parts, and script messages and coroutines are called by reflection.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>A destroyed object tests false and equals null, as in the engine.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones the whole hierarchy; references inside the clone point at the clone's own parts.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(null, map);
			foreach (Object o in map.Values.ToList())
			{
				if (o is Component)
					((Component)o).Remap(map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return map[original];
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
		internal virtual void Kill() { destroyed = true; }
		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; Unity's SetActive also calls OnEnable or OnDisable on the object's
		/// scripts, which this stub never does.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Finds an active object by name, or by a path "a/b/c" of names down the hierarchy.</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			return all.FirstOrDefault(g => g.activeInHierarchy && g.EndsWith(names, names.Length - 1));
		}
		bool EndsWith(string[] names, int i)
		{
			if (name != names[i])
				return false;
			return i == 0 || transform.parent != null && transform.parent.gameObject.EndsWith(names, i - 1);
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				// MemberwiseClone leaves List fields shared between original and clone, and Remap
				// only copies arrays; Unity gives each clone its own copies of serialized lists.
				var k = (Component)c.Copy();
				k.gameObject = go;
				k.OnClone();
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in transform.children.ToList())
				child.gameObject.CloneTree(go.transform, map);
			return go;
		}
		internal override void Kill()
		{
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Kill();
			foreach (Component c in components)
				c.Kill();
			transform.parent = null;
			all.Remove(this);
			base.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual void OnClone() { }

		/// <summary>Points the references of a clone's component at the clone's own parts.</summary>
		internal void Remap(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object o = f.GetValue(this) as Object;
					Array list = f.GetValue(this) as Array;
					if (o != null && map.ContainsKey(o))
						f.SetValue(this, map[o]);
					else if (list != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						list = (Array)list.Clone();
						for (int i = 0; i < list.Length; i++)
						{
							Object e = list.GetValue(i) as Object;
							if (e != null && map.ContainsKey(e))
								list.SetValue(map[e], i);
						}
						f.SetValue(this, list);
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool started;
		internal List<KeyValuePair<IEnumerator, double>> routines = new List<KeyValuePair<IEnumerator, double>>();

		internal override void OnClone()
		{
			started = false;
			routines = new List<KeyValuePair<IEnumerator, double>>();
		}

		/// <summary>Calls a script's message (Start, Update, OnGUI, OnCollisionEnter ...) by name, private or not.</summary>
		internal void Call(string message, params object[] args)
		{
			string key = GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try
			{
				m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>Runs the routine up to its first yield now, then on later frames once its wait is over.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			routines.Add(new KeyValuePair<IEnumerator, double>(routine, Time.now));
			Engine.Advance(this, routines.Count - 1);
			return new Coroutine();
		}
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return mParent; }
			// The local scale is left as it is, while Unity's parent setter also adjusts
			// localScale to keep the world scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (mParent != null)
					mParent.children.Remove(this);
				mParent = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position
		{
			// World position ignores the parents' scale here, while Unity scales localPosition by
			// it: a child at local (1,0,0) under a parent scaled 2 sits 1 unit away here and 2
			// units away in Unity.
			get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
			set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = (mParent == null ? value.normalized : Quaternion.Inverse(mParent.rotation) * value.normalized); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		/// <summary>Turns about the local axis by an angle in radians.</summary>
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 worldUp)
		{
			if ((target - position).magnitude > 1e-5f)
				rotation = Quaternion.LookRotation(target - position, worldUp);
		}
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}
}
