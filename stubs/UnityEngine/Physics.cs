// Stand-in for the Unity engine: Physics, RaycastHit, Collider, BoxCollider and Rigidbody. Trigger overlaps are worked
// out each frame from the boxes' world bounds and call OnTriggerEnter/Stay/Exit(Collider), as Unity does when one of
// the two carries a Rigidbody.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's RaycastHit also gives the point, normal and distance of the hit; this one carries
	/// only the collider, so transform is all that can be read from it.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider collider_;

		public Transform transform { get { return collider_ == null ? null : collider_.transform; } }
	}

	// Abstract here: the game's colliders are all boxes.
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract void WorldBounds(out Vector3 min, out Vector3 max);
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The bounds are the axis-aligned box around the eight transformed corners, so a turned
		/// box reaches wider than Unity's exact oriented box: a unit cube turned 45° about y spans
		/// about 1.41 along x and z here, not 1.
		/// </summary>
		internal override void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = t.TransformPoint(corner);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
		}
	}

	/// <summary>
	/// Unity's Rigidbody moves its object under gravity and forces; this one simulates nothing and
	/// only lets colliders on its object or below it take part in trigger calls (HasBody).
	/// </summary>
	public sealed class Rigidbody : Component
	{
	}

	public class Physics
	{
		// Overlapping pairs by instance id (a destroyed Object equals null, so the colliders themselves make poor keys).
		static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

		// Every collider that the box, swept from center along direction for maxDistance, meets (world bounds).
		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
		{
			// The sweep is taken as the axis-aligned box around the oriented box at its start and
			// at its end, so a diagonal cast also meets colliders beside its path that Unity's
			// sweep would miss, and the hits carry no distance or order along the path.
			Vector3 dir = direction.normalized;
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = orientation * Vector3.Scale(halfExtents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				min = Vector3.Min(min, Vector3.Min(center + corner, center + dir * maxDistance + corner));
				max = Vector3.Max(max, Vector3.Max(center + corner, center + dir * maxDistance + corner));
			}
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Active())
			{
				Vector3 cmin, cmax;
				c.WorldBounds(out cmin, out cmax);
				if (Overlap(min, max, cmin, cmax)) hits.Add(new RaycastHit { collider_ = c });
			}
			return hits.ToArray();
		}

		static List<Collider> Active()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Lifecycle.components)
				if (c is Collider && ((Collider)c).enabled && Lifecycle.IsAlive(c)) list.Add((Collider)c);
			return list;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		static bool HasBody(Collider c) { return c.gameObject.GetComponentInParent<Rigidbody>() != null; }

		// Once a frame: Enter for new overlaps, Stay for lasting ones, Exit for ended ones (not for a collider that was
		// disabled, deactivated or destroyed, as Unity).
		internal static void Step()
		{
			List<Collider> list = Active();
			int n = list.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			bool[] body = new bool[n];
			for (int i = 0; i < n; i++)
			{
				list[i].WorldBounds(out mins[i], out maxs[i]);
				body[i] = HasBody(list[i]);
			}
			Dictionary<(int, int), (Collider, Collider)> now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (!list[i].isTrigger && !list[j].isTrigger) continue;
					if (!body[i] && !body[j]) continue;
					if (ReferenceEquals(list[i].go, list[j].go)) continue;
					if (Overlap(mins[i], maxs[i], mins[j], maxs[j])) now[(list[i].instanceId, list[j].instanceId)] = (list[i], list[j]);
				}
			Dictionary<(int, int), (Collider, Collider)> before = touching;
			touching = now;
			foreach (KeyValuePair<(int, int), (Collider, Collider)> p in now)
				Send(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<(int, int), (Collider, Collider)> p in before)
			{
				Collider a = p.Value.Item1, b = p.Value.Item2;
				if (!now.ContainsKey(p.Key) && a.enabled && b.enabled && Lifecycle.IsAlive(a) && Lifecycle.IsAlive(b)) Send(p.Value, "OnTriggerExit");
			}
		}

		static void Send((Collider, Collider) pair, string method)
		{
			SendTo(pair.Item1, pair.Item2, method);
			SendTo(pair.Item2, pair.Item1, method);
		}

		static void SendTo(Collider self, Collider other, string method)
		{
			if (self.destroyed || other.destroyed || !self.go.activeInHierarchy) return;
			foreach (Component c in self.go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindTrigger(c.GetType(), method);
				if (m != null) Lifecycle.Invoke(m, c, new object[] { other });
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> triggerMethods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindTrigger(Type type, string name)
		{
			MethodInfo m;
			if (triggerMethods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Collider) }, null);
			triggerMethods[(type, name)] = m;
			return m;
		}

		internal static void Reset() { touching.Clear(); }
	}
}
