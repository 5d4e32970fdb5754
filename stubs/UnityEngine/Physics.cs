// Stand-in for the game engine (UnityEngine): plain physics. Bodies move by their velocity, colliders are
// axis-aligned boxes, a pair that begins to overlap gets OnTriggerEnter or OnCollisionEnter, and rays
// find the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 position) => this.position = position;
		public void MoveRotation(Quaternion rotation) => this.rotation = rotation;
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		/// <summary>
		/// Size and center ignore rotation and scale, whereas Unity's BoxCollider turns and scales
		/// with its object.
		/// </summary>
		internal Vector3 min => transform.position + center - size * 0.5f;
		internal Vector3 max => transform.position + center + size * 0.5f;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public readonly Collider collider;
		internal Collision(Collider collider) { this.collider = collider; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() =>
			Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

		internal static void Step()
		{
			// Bodies move only by their velocity, with no gravity and no push-back. In Unity, a
			// body falls by default and solid colliders keep bodies apart.
			foreach (var body in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
				body.position += body.velocity * Time.fixedDeltaTime;
			var now = new HashSet<(Collider, Collider)>();
			var all = Colliders();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.rigidbody == null && b.rigidbody == null || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Host.Send(a.gameObject, "OnTriggerEnter", b);
						Host.Send(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Host.Send(a.gameObject, "OnCollisionEnter", new Collision(b));
						Host.Send(b.gameObject, "OnCollisionEnter", new Collision(a));
					}
				}
			touching = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 p = a.min, q = a.max, r = b.min, s = b.max;
			return p.x < s.x && r.x < q.x && p.y < s.y && r.y < q.y && p.z < s.z && r.z < q.z;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hit = default;
			float best = maxDistance;
			foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				Vector3 o = ray.origin, d = ray.direction, lo = c.min, hi = c.max;
				float t0 = 0, t1 = best;
				if (Slab(o.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(o.y, d.y, lo.y, hi.y, ref t0, ref t1) && Slab(o.z, d.z, lo.z, hi.z, ref t0, ref t1) && t0 < best)
				{
					best = t0;
					hit = new RaycastHit { collider = c, point = o + d * t0 };
				}
			}
			return hit.collider != null;
		}

		// Narrows [t0, t1] to where the ray lies between lo and hi on one axis.
		static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
		{
			if (d == 0) return o >= lo && o <= hi;
			float a = (lo - o) / d, b = (hi - o) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
	}
}
