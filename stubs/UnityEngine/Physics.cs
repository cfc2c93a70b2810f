// Stand-in for the Unity 4 engine (UnityEngine): colliders as boxes along the world axes, bodies, contacts and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Treats every collider as a box along the world axes, centred on its transform, whose size
	/// ignores rotation and scale. Step moves bodies and sends OnCollisionEnter once for each new
	/// overlap, and Raycast tests rays against the boxes.
	/// </summary>
	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.rigidbody != null)
						return t.rigidbody;
				}
				return null;
			}
		}
		internal Vector3 min { get { return transform.position - size / 2; } }
		internal Vector3 max { get { return transform.position + size / 2; } }
	}

	public class BoxCollider : Collider { }

	/// <summary>Wheels roll on the ground only; they take no part in contacts here.</summary>
	public class WheelCollider : Behaviour
	{
		public float brakeTorque;
	}

	public class Rigidbody : Component
	{
		/// <summary>Seconds over which one call of a force acts, the engine's fixed step.</summary>
		const float forceStep = 0.02f;
		public float mass = 1, drag, angularDrag;
		public bool isKinematic;
		public Vector3 velocity;
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			if (!isKinematic)
				velocity += force / mass * forceStep;
		}
		/// <summary>Pushes away from the point, weaker with distance and nothing beyond the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			if (d.magnitude < explosionRadius)
				AddForceAtPosition((d.magnitude > 1e-5f ? d.normalized : Vector3.up) * explosionForce * (1 - d.magnitude / explosionRadius), transform.position);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static List<Collider> Colliders()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		/// <summary>Moves free bodies, then tells both sides of each pair that starts to touch.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody b in GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(b => b != null && !b.isKinematic))
				b.transform.position += b.velocity * dt;
			List<Collider> all = Colliders();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Vector3 lo = Max(a.min, b.min), hi = Min(a.max, b.max);
					if (bodies[i] == bodies[j] || lo.x > hi.x || lo.y > hi.y || lo.z > hi.z)
						continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					var contact = new[] { new ContactPoint { point = (lo + hi) / 2 } };
					Send(a, new Collision { collider = b, contacts = contact });
					Send(b, new Collision { collider = a, contacts = contact });
				}
			}
			touching = now;
		}
		static void Send(Collider to, Collision c)
		{
			foreach (MonoBehaviour s in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				s.Call("OnCollisionEnter", c);
		}
		static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
		static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }

		/// <summary>The nearest collider the ray enters within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = distance };
			foreach (Collider c in Colliders())
			{
				// Entry starts at 0, so a ray that begins inside a box hits it at distance 0;
				// Unity's Raycast skips colliders that contain the origin.
				float enter = 0, leave = float.PositiveInfinity;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { c.min.x, c.min.y, c.min.z }, hi = { c.max.x, c.max.y, c.max.z };
				for (int k = 0; k < 3 && enter <= leave; k++)
				{
					if (Math.Abs(d[k]) < 1e-9f)
					{
						if (o[k] < lo[k] || o[k] > hi[k])
							enter = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
					enter = Math.Max(enter, Math.Min(t1, t2));
					leave = Math.Min(leave, Math.Max(t1, t2));
				}
				if (enter <= leave && enter < hit.distance)
					hit = new RaycastHit { collider = c, distance = enter };
			}
			return hit.collider != null;
		}
	}
}
