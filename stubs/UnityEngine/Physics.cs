// Stand-in for the engine's physics, just enough for the game's scripts: axis-aligned boxes,
// raycasts against them and trigger enter/exit messages. Nothing is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				// Unity's BoxCollider is an oriented box that turns with its transform. This stub
				// builds an axis-aligned box from the centre and the scaled size and ignores
				// rotation, so a rotated box keeps its unrotated extents.
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f);
			}
		}
	}

	internal struct Bounds
	{
		public Vector3 min, max;
		public Bounds(Vector3 center, Vector3 extents) { min = center - extents; max = center + extents; }
		public bool Contains(Vector3 p) { return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z; }
		public bool Overlaps(Bounds b) { return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		internal static HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Active()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.PositiveInfinity;
			// Unity's raycasts hit trigger colliders by default, but this stub always skips them
			// and tests solid colliders only.
			foreach (Collider c in Active().Where(c => !c.isTrigger))
			{
				Bounds b = c.WorldBounds;
				if (b.Contains(origin)) continue;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) { enter = float.PositiveInfinity; break; } continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; axis = i; }
					if (t2 < exit) exit = t2;
				}
				if (axis < 0 || enter > exit || enter < 0f || enter > distance || enter >= best) continue;
				best = enter;
				float sign = (axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z) > 0f ? -1f : 1f;
				hitInfo.point = origin + dir * enter;
				hitInfo.normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
				hitInfo.distance = enter;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		static bool HasBody(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent) if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		internal static void UpdateTriggers()
		{
			List<Collider> all = Active();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && a.gameObject != b.gameObject && a.WorldBounds.Overlaps(b.WorldBounds))
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in now.Where(p => !overlaps.Contains(p)).ToList())
			{
				if (p.Key.gameObject.activeInHierarchy && p.Value) p.Key.gameObject.SendMessage("OnTriggerEnter", p.Value, SendMessageOptions.DontRequireReceiver);
				if (p.Value.gameObject.activeInHierarchy && p.Key) p.Value.gameObject.SendMessage("OnTriggerEnter", p.Key, SendMessageOptions.DontRequireReceiver);
			}
			foreach (KeyValuePair<Collider, Collider> p in overlaps.Where(p => !now.Contains(p)).ToList())
			{
				if (p.Key && p.Key.gameObject.activeInHierarchy && p.Value) p.Key.gameObject.SendMessage("OnTriggerExit", p.Value, SendMessageOptions.DontRequireReceiver);
				if (p.Value && p.Value.gameObject.activeInHierarchy && p.Key) p.Value.gameObject.SendMessage("OnTriggerExit", p.Key, SendMessageOptions.DontRequireReceiver);
			}
			overlaps = now;
		}
	}
}
