// Stand-in for Unity's physics (the engine is not available here): colliders and rigidbodies hold their settings,
// triggers and collisions happen only when the host says so (EngineHost.Engine), Physics.Linecast tests enabled
// BoxColliders as world axis-aligned boxes, and LayerMask reads the project's one layer table.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Colliders and rigidbodies only hold their fields here. Linecast checks the active objects on
	/// the masked layers and slab-tests each enabled BoxCollider, keeping the nearest entry between
	/// 0 and 1 along the segment.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }

		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }

		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out RaycastHit hit, layerMask);

		/// <summary>The nearest enabled BoxCollider on the masked layers that the segment enters (not one it starts in).</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			float best = float.MaxValue;
			Vector3 d = end - start;
			foreach (GameObject g in Runtime.Scene())
			{
				if ((layerMask & 1 << g.layer) == 0 || !g.activeInHierarchy) continue;
				foreach (Component c in g.comps)
				{
					if (!(c is BoxCollider b) || !b.enabled) continue;
					// Only the object's position and lossyScale are used, so a rotated box is
					// tested unrotated and other collider types are never hit. Unity tests every
					// collider by its true shape.
					Vector3 s = g.transform.lossyScale, mid = g.transform.position + Vector3.Scale(b.center, s), size = Vector3.Scale(b.size, s);
					float t0 = float.NegativeInfinity, t1 = 1f;
					for (int a = 0; a < 3; a++)
					{
						float o = a == 0 ? start.x : a == 1 ? start.y : start.z, v = a == 0 ? d.x : a == 1 ? d.y : d.z;
						float m = a == 0 ? mid.x : a == 1 ? mid.y : mid.z, h = Math.Abs(a == 0 ? size.x : a == 1 ? size.y : size.z) * 0.5f;
						if (Math.Abs(v) < 1e-9f)
						{
							if (o < m - h || o > m + h) t1 = -1f;
							continue;
						}
						float ta = (m - h - o) / v, tb = (m + h - o) / v;
						t0 = Math.Max(t0, Math.Min(ta, tb));
						t1 = Math.Min(t1, Math.Max(ta, tb));
					}
					if (t0 < 0f || t0 > t1 || t0 >= best) continue;
					best = t0;
					hitInfo = new RaycastHit { point = start + d * t0, distance = d.magnitude * t0, collider = b };
				}
			}
			return best <= 1f;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"PlayerCar", "ParkingPlace", "Wheel", "Nocollision", "CarIn", "CarOut", "Retract",
		};
		int mask;

		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) if (NameToLayer(n) >= 0) m |= 1 << NameToLayer(n);
			return m;
		}
	}
}
