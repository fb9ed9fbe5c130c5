// Stand-in for UnityEngine's physics queries: colliders with bounds from their transform, real ray and point tests; no simulation.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public int triangleIndex { get; internal set; }
		public Vector3 barycentricCoordinate { get; internal set; }
	}

	/// <summary>
	/// Empty in this stub; Unity's Collision carries the contact points, the relative velocity and
	/// the other collider.
	/// </summary>
	public class Collision { }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			float t;
			if (!Cast(toLocal.MultiplyPoint3x4(ray.origin), toLocal.MultiplyVector(ray.direction), out t, ref hitInfo)) return false;
			Vector3 p = transform.localToWorldMatrix.MultiplyPoint3x4(toLocal.MultiplyPoint3x4(ray.origin) + toLocal.MultiplyVector(ray.direction) * t);
			float d = Vector3.Distance(p, ray.origin);
			if (d > maxDistance) return false;
			hitInfo.collider = this; hitInfo.point = p; hitInfo.distance = d;
			return true;
		}

		// Ray in local space (direction not unit); t is the local ray parameter of the entry point.
		internal virtual bool Cast(Vector3 o, Vector3 d, out float t, ref RaycastHit hit) { t = 0f; return false; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds() { return Mesh.Through(transform.localToWorldMatrix, center, size * 0.5f); }

		// Slab test against the box; a ray starting inside does not hit, as in the engine.
		internal override bool Cast(Vector3 o, Vector3 d, out float t, ref RaycastHit hit)
		{
			hit.triangleIndex = -1;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, c = { center.x, center.y, center.z }, e = { Mathf.Abs(size.x) * 0.5f, Mathf.Abs(size.y) * 0.5f, Mathf.Abs(size.z) * 0.5f };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			t = 0f;
			for (int a = 0; a < 3; a++) {
				float lo = c[a] - e[a], hi = c[a] + e[a];
				if (Mathf.Abs(dd[a]) < 1e-12f) { if (oo[a] < lo || oo[a] > hi) return false; continue; }
				float t1 = (lo - oo[a]) / dd[a], t2 = (hi - oo[a]) / dd[a];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return tmin >= 0f;
		}
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override Bounds WorldBounds()
		{
			if (sharedMesh == null) return base.WorldBounds();
			return Mesh.Through(transform.localToWorldMatrix, sharedMesh.bounds.center, sharedMesh.bounds.extents);
		}

		// Nearest triangle hit (both faces), with its index and barycentric coordinate.
		internal override bool Cast(Vector3 o, Vector3 d, out float t, ref RaycastHit hit)
		{
			t = float.PositiveInfinity;
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] tri = sharedMesh.triangles;
			for (int i = 0; i + 2 < tri.Length; i += 3) {
				Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a, p = Vector3.Cross(d, e2);
				// Back faces are hit too, since only the size of det is tested; Unity's raycasts
				// by default skip a mesh collider's back faces, as Physics.queriesHitBackfaces is
				// false.
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-12f) continue;
				Vector3 s = o - a, q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(d, q) / det, tt = Vector3.Dot(e2, q) / det;
				if (u < 0f || w < 0f || u + w > 1f || tt < 0f || tt >= t) continue;
				t = tt; hit.triangleIndex = i / 3; hit.barycentricCoordinate = new Vector3(1f - u - w, u, w);
			}
			return t < float.PositiveInfinity;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual bool OverlapPoint(Vector2 p) { return false; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Bounds WorldBounds() { return Mesh.Through(transform.localToWorldMatrix, offset, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f) * 0.5f); }

		// Inside the box's image in the xy plane (a parallelogram): between both pairs of opposite edges.
		internal override bool OverlapPoint(Vector2 p)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			float hx = size.x * 0.5f, hy = size.y * 0.5f;
			Vector2 a = m.MultiplyPoint3x4(offset + new Vector2(-hx, -hy)), b = m.MultiplyPoint3x4(offset + new Vector2(hx, -hy));
			Vector2 c = m.MultiplyPoint3x4(offset + new Vector2(hx, hy)), d = m.MultiplyPoint3x4(offset + new Vector2(-hx, hy));
			if (Mathf.Abs(Side(a, b, c)) < 1e-12f) return false;
			return Side(a, b, p) * Side(c, d, p) >= 0f && Side(b, c, p) * Side(d, a, p) >= 0f;
		}

		static float Side(Vector2 a, Vector2 b, Vector2 p) { return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x); }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }	// not serialised: a copy starts at rest
		public bool useGravity = true;
		public bool isKinematic;
		/// <summary>
		/// MovePosition sets the transform at once; Unity moves the body in the next physics step.
		/// Nothing reads velocity, useGravity or isKinematic here, as nothing is simulated.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);	// all but "Ignore Raycast"
		/// <summary>
		/// Fixed and read-only in this stub; in Unity gravity can be set, with this value as its
		/// default.
		/// </summary>
		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// Nearest hit among enabled colliders of active objects in the layers of layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out h, maxDistance)) continue;
				if (!any || h.distance < hitInfo.distance) hitInfo = h;
				any = true;
			}
			return any;
		}
	}

	public static class Physics2D
	{
		// The enabled 2D collider of an active object containing the point; of several, the one with the lowest z.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.isActiveAndEnabled && c.OverlapPoint(point) && (best == null || c.transform.position.z < best.transform.position.z)) best = c;
			return best;
		}
	}
}
