// Plain stand-in for the Unity engine: Physics.Raycast and the box colliders it hits.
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

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

		// The nearest hit over every enabled collider of an active object on a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider col in Engine.colliders)
				if (((1 << col.gameObject.layer) & layerMask) != 0 && col.Raycast(ray, out RaycastHit h, distance) && (!any || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					any = true;
				}
			return any;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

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

		/// <summary>
		/// In this stub the bounds are always computed from the box's eight transformed corners,
		/// even when the collider is disabled or its object is inactive, whereas Unity returns an
		/// empty bounding box in those cases.
		/// </summary>
		public Bounds bounds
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
		bool Intersect(Ray ray, out float distance, out Vector3 normal)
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
}
