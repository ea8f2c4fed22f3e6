// Stand-in for Unity's physics queries (the engine is absent here): colliders as boxes, and Physics.Raycast against them with layer masks.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Only BoxCollider overrides this, so a collider of any other kind is never hit here,
		/// unlike Unity, where every collider shape takes raycasts.
		/// </summary>
		internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit) { hit = default(RaycastHit); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 lo = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 ld = transform.InverseTransformPoint(ray.origin + ray.direction) - transform.InverseTransformPoint(ray.origin);
			float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z }, sizes = { size.x, size.y, size.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0; float sign = 1f;
			for (int i = 0; i < 3; i++)
			{
				float half = sizes[i] * 0.5f;
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -half || o[i] > half) return false; continue; }
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > near) { near = t1; axis = i; sign = s; }
				far = Math.Min(far, t2);
			}
			// As in Unity, a ray that starts inside the box does not hit it.
			if (near > far || near < 0f) return false;
			float distance = near;
			if (distance > maxDistance) return false;
			Vector3 normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			hit = new RaycastHit { point = ray.origin + ray.direction * distance, normal = transform.TransformDirection(normal).normalized, distance = distance, collider = this };
			return true;
		}
	}

	/// <summary>
	/// Holds values only: nothing here moves objects by velocity or applies mass, drag or gravity,
	/// unlike Unity's simulated Rigidbody.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool any = false;
			foreach (GameObject go in Runtime.AllGameObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
					if (c is Collider collider && collider.enabled && collider.Raycast(ray, maxDistance, out RaycastHit hit) && (!any || hit.distance < hitInfo.distance))
					{
						hitInfo = hit;
						any = true;
					}
			}
			return any;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
	}
}
