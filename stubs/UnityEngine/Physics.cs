// Plain stand-in for the Unity engine: Physics.Raycast and the colliders it hits (box, sphere, mesh as its bounds box).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray) => Raycast(ray, out RaycastHit h, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, float distance) => Raycast(ray, out RaycastHit h, distance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, float distance, int layerMask) => Raycast(ray, out RaycastHit h, distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction), out RaycastHit h, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(new Ray(origin, direction), out RaycastHit h, distance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => Raycast(new Ray(origin, direction), out RaycastHit h, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) => Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);

		// The nearest hit over every enabled collider of an active object on a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, distance, layerMask))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}

		public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float distance) => RaycastAll(ray, distance, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider col in Engine.colliders)
				if (((1 << col.gameObject.layer) & layerMask) != 0 && col.Raycast(ray, out RaycastHit h, distance))
					hits.Add(h);
			return hits.ToArray();
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Like PhysX: no hit when the ray starts inside the shape.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || m_Destroyed || m_GameObject.m_IsPrefab || !m_GameObject.activeInHierarchy) return false;
			if (!Intersect(ray, out float t, out Vector3 normal) || t > distance) return false;
			hitInfo.collider = this;
			hitInfo.distance = t;
			hitInfo.point = ray.GetPoint(t);
			hitInfo.normal = normal;
			return true;
		}

		public virtual Bounds bounds
		{
			get
			{
				Box(out Vector3 center, out Vector3 size);
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}

		internal virtual void Box(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

		// Slab test in the box's local space; the ray parameter is the same there, so it is the world distance.
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Box(out Vector3 center, out Vector3 size);
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin) - center, d = t.InverseTransformVector(ray.direction);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float e = Mathf.Abs(size[i]) * 0.5f;
				if (Mathf.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < -e || o[i] > e) return false;
					continue;
				}
				float t1 = (-e - o[i]) / d[i], t2 = (e - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			normal = t.TransformDirection(n);
			distance = tmin;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Box(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	// Acts as the box of its mesh's bounds.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex, smoothSphereCollisions;
		internal override void Box(out Vector3 c, out Vector3 s)
		{
			Mesh m = sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;
			c = m != null ? m.bounds.center : Vector3.zero;
			s = m != null ? m.bounds.size : Vector3.zero;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
		public override Bounds bounds { get { float r = WorldRadius(); return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float r = WorldRadius(), b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			if (q <= 0f) return false;
			float disc = b * b - q;
			if (disc < 0f || b > 0f) return false;
			distance = -b - Mathf.Sqrt(disc);
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}
}
