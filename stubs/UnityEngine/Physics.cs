// Stand-in for the Unity engine's physics, plain: box colliders, trigger enter/exit, a character controller that stands on colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal static int count;
		internal int id = ++count;

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ext = Vector3.zero;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = r * new Vector3((i & 1) == 0 ? half.x : -half.x, (i & 2) == 0 ? half.y : -half.y, (i & 4) == 0 ? half.z : -half.z);
				ext = new Vector3(Math.Max(ext.x, Math.Abs(corner.x)), Math.Max(ext.y, Math.Abs(corner.y)), Math.Max(ext.z, Math.Abs(corner.z)));
			}
			return new Bounds(transform.TransformPoint(center), ext * 2);
		}
	}

	/// <summary>
	/// Only None and Below exist in this stub; Unity's CollisionFlags also has Sides and Above.
	/// </summary>
	[Flags]
	public enum CollisionFlags { None = 0, Below = 4 }

	public sealed class CharacterController : Collider
	{
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center;
		public float stepOffset = 0.3f;
		public bool isGrounded;
		internal Bounds? sweptFrom;
		internal Vector3 sweptTo;
		internal int sweptFrame;

		internal override Bounds WorldBounds()
		{
			return new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2));
		}

		float Bottom(Vector3 pos) { return pos.y + center.y - height / 2; }

		// Moves by motion and stands on the top of the highest non-trigger collider met below.
		public CollisionFlags Move(Vector3 motion)
		{
			// Unlike Unity's CharacterController, sideways and upward motion is never blocked or
			// slid along here; only the landing on a top below is resolved.
			if (!sweptFrom.HasValue || sweptFrame != Engine.FrameCount)
				sweptFrom = WorldBounds();
			sweptFrame = Engine.FrameCount;
			Vector3 old = transform.position;
			Vector3 p = old + motion;
			isGrounded = false;
			if (motion.y <= 0)
			{
				float oldBottom = Bottom(old), newBottom = Bottom(p), best = float.NegativeInfinity;
				foreach (Collider c in Physics.Live())
				{
					if (c.isTrigger || c.gameObject == gameObject || c is CharacterController)
						continue;
					Bounds b = c.WorldBounds();
					float top = b.max.y;
					if (top > oldBottom + stepOffset || top < newBottom - 0.001f || top <= best)
						continue;
					if (p.x + radius < b.min.x || p.x - radius > b.max.x || p.z + radius < b.min.z || p.z - radius > b.max.z)
						continue;
					best = top;
				}
				if (best > float.NegativeInfinity)
				{
					p.y += best - newBottom;
					isGrounded = true;
				}
			}
			transform.position = p;
			sweptTo = transform.position;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	/// <summary>
	/// Fields only: nothing here moves a body or applies gravity, unlike Unity's Rigidbody.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		public bool freezeRotation;
		public bool isKinematic;
		public bool useGravity = true;
	}

	/// <summary>
	/// Empty, unlike Unity's Collision, which carries the contacts and the other collider.
	/// </summary>
	public sealed class Collision { }

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		public void Encapsulate(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			Vector3 lo = new Vector3(Math.Min(a.x, c.x), Math.Min(a.y, c.y), Math.Min(a.z, c.z)), hi = new Vector3(Math.Max(b.x, d.x), Math.Max(b.y, d.y), Math.Max(b.z, d.z));
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}
	}

	// Trigger pairs: a trigger overlapping another collider where one side has a Rigidbody or a CharacterController.
	public static class Physics
	{
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		internal static void Reset() { touching.Clear(); }

		internal static List<Collider> Live()
		{
			List<Collider> live = new List<Collider>();
			foreach (GameObject go in Engine.all)
				if (go.activeSelf && !go.destroyed)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
							live.Add((Collider)c);
			return live;
		}

		static bool HasBody(GameObject go) { return go.GetComponent<Rigidbody>() != null || go.GetComponent<CharacterController>() != null; }

		/// <summary>
		/// Sends only OnTriggerEnter and OnTriggerExit; Unity also sends OnTriggerStay and
		/// collision messages.
		/// </summary>
		internal static void Step()
		{
			List<Collider> live = Live();
			Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>();
			foreach (Collider c in live)
			{
				Bounds b = c.WorldBounds();
				CharacterController cc = c as CharacterController;
				// The path of last frame's moves, unless the object was put somewhere else since.
				if (cc != null && cc.sweptFrom.HasValue)
				{
					if (cc.sweptFrame == Engine.FrameCount - 1 && cc.transform.position == cc.sweptTo)
						b.Encapsulate(cc.sweptFrom.Value);
					cc.sweptFrom = null;
				}
				bounds[c] = b;
			}
			Dictionary<long, Collider[]> now2 = new Dictionary<long, Collider[]>();
			foreach (Collider a in live)
			{
				if (!HasBody(a.gameObject))
					continue;
				foreach (Collider b in live)
				{
					if (b.gameObject == a.gameObject || !(a.isTrigger || b.isTrigger))
						continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					if (now2.ContainsKey(key) || !bounds[a].Intersects(bounds[b]))
						continue;
					now2[key] = new Collider[] { a, b };
				}
			}
			foreach (KeyValuePair<long, Collider[]> pair in now2)
				if (!touching.ContainsKey(pair.Key))
					Send(pair.Value, "OnTriggerEnter");
			foreach (KeyValuePair<long, Collider[]> pair in touching)
				if (!now2.ContainsKey(pair.Key) && pair.Value[0] && pair.Value[1])
					Send(pair.Value, "OnTriggerExit");
			touching = now2;
		}

		static void Send(Collider[] pair, string message)
		{
			Notify(pair[0], pair[1], message);
			Notify(pair[1], pair[0], message);
		}

		static void Notify(Collider self, Collider other, string message)
		{
			if (!self || !other || !self.gameObject.activeSelf || !other.gameObject.activeSelf)
				return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
					Engine.Call(c, message, other);
		}
	}
}
