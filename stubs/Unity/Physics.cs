// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders are axis-aligned
// boxes; rigidbodies fly under forces and gravity and report the first collider their path
// crosses; triggers report overlaps as they begin and end; a CharacterController stops at solids.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }

		internal void Bounds(Vector3 position, out Vector3 min, out Vector3 max)
		{
			var scale = transform.lossyScale;
			var c = position + Vector3.Scale(scale, Center);
			var e = Vector3.Scale(scale, Size) / 2;
			e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
			min = c - e;
			max = c + e;
		}

		internal bool Solid { get { return !destroyed && enabled && gameObject.activeInHierarchy && !isTrigger; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
		internal override Vector3 Center { get { return center; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f;
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
		internal override Vector3 Center { get { return center; } }

		/// <summary>
		/// First pushes out of any solid it was put inside, the shortest way; then moves one axis at
		/// a time and stops each at the face of any solid it would newly enter.
		/// </summary>
		public void Move(Vector3 motion)
		{
			var others = Physics.Solids().Where(c => c.transform.root != transform.root).ToArray();
			foreach (var other in others)
			{
				Vector3 min, max, omin, omax;
				Bounds(transform.position, out min, out max);
				other.Bounds(other.transform.position, out omin, out omax);
				if (!Physics.Overlap(min, max, omin, omax)) continue;
				var push = Vector3.zero;
				float shortest = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (omax[i] - min[i] < shortest) { shortest = omax[i] - min[i]; push = Vector3.zero; push[i] = shortest; }
					if (max[i] - omin[i] < shortest) { shortest = max[i] - omin[i]; push = Vector3.zero; push[i] = -shortest; }
				}
				transform.position += push;
			}
			for (int axis = 0; axis < 3; axis++)
			{
				var from = transform.position;
				var to = from;
				to[axis] += motion[axis];
				Vector3 min0, max0, min, max;
				Bounds(from, out min0, out max0);
				Bounds(to, out min, out max);
				foreach (var other in others)
				{
					Vector3 omin, omax;
					other.Bounds(other.transform.position, out omin, out omax);
					if (!Physics.Overlap(min, max, omin, omax) || Physics.Overlap(min0, max0, omin, omax)) continue;
					to[axis] = motion[axis] > 0 ? to[axis] - (max[axis] - omin[axis]) : to[axis] + (omax[axis] - min[axis]);
					Bounds(to, out min, out max);
				}
				transform.position = to;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true, isKinematic;

		public void AddForce(Vector3 force) { velocity += force / mass * Host.FrameTime; }
	}

	public static class Physics
	{
		internal static readonly HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();

		internal static IEnumerable<Collider> Solids() { return Object.FindObjectsOfType<Collider>().Where(c => c.Solid); }

		internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] - 1e-4f || amax[i] <= bmin[i] + 1e-4f) return false;
			return true;
		}

		/// <summary>The distance along the ray at which it enters the box, or null; a ray that starts inside does not hit it.</summary>
		static float? Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max)
		{
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1e-8)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) return null;
					continue;
				}
				double a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near >= 0 && near <= far ? (float?)near : null;
		}

		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Transform ignore, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (var c in Solids())
			{
				// Triggers never enter Solids, so no ray hits them, unlike Unity's
				// Physics.Raycast, which hits triggers by default because
				// Physics.queriesHitTriggers starts true.
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (ignore != null && c.transform.root == ignore)) continue;
				Vector3 min, max;
				c.Bounds(c.transform.position, out min, out max);
				var d = Enter(origin, direction, min, max);
				if (d != null && d.Value <= maxDistance && d.Value < hit.distance)
					hit = new RaycastHit { distance = d.Value, point = origin + direction * d.Value, collider = c };
			}
			return hit.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, null, out hitInfo);
		}

		internal static void Step()
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic || body.destroyed) continue;
				if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				var from = body.transform.position;
				var path = body.velocity * Time.deltaTime;
				RaycastHit hit;
				if (path.sqrMagnitude > 0 && Cast(from, path.normalized, path.magnitude, -1, body.transform.root, out hit))
				{
					body.transform.position = hit.point;
					body.velocity = Vector3.zero;
					var own = body.GetComponent<Collider>();
					// OnCollisionEnter goes out on every step whose path hits, even for a body
					// with no Collider, whose Collision then carries a null collider, and there is
					// no OnCollisionStay or OnCollisionExit; Unity sends Enter once per contact
					// and needs a collider on both bodies.
					hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own, contacts = new[] { new ContactPoint { point = hit.point } } });
					body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider, contacts = new[] { new ContactPoint { point = hit.point } } });
				}
				else body.transform.position = from + path;
			}
			var all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					// Any pair with a trigger counts, with or without a Rigidbody, and no
					// OnTriggerStay is sent; Unity reports trigger contacts only when at least one
					// of the two has a Rigidbody.
					if (!all[i].isTrigger && !all[j].isTrigger) continue;
					Vector3 amin, amax, bmin, bmax;
					all[i].Bounds(all[i].transform.position, out amin, out amax);
					all[j].Bounds(all[j].transform.position, out bmin, out bmax);
					if (Overlap(amin, amax, bmin, bmax)) now.Add(Tuple.Create(all[i], all[j]));
				}
			foreach (var pair in now.Where(p => !overlaps.Contains(p))) Report(pair, "OnTriggerEnter");
			foreach (var pair in overlaps.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToArray()) Report(pair, "OnTriggerExit");
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		static void Report(Tuple<Collider, Collider> pair, string message)
		{
			if (!pair.Item1.destroyed) pair.Item1.gameObject.SendMessage(message, pair.Item2);
			if (!pair.Item2.destroyed) pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}
	}
}
