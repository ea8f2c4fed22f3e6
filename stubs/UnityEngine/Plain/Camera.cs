// Stand-in for UnityEngine's Camera (the engine is absent here): keeps its settings, draws nothing, and projects points with a plain perspective or orthographic projection from its transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		/// <summary>Viewport rectangle in normalised screen coordinates (0..1).</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera tagged "MainCamera" in an active object, or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		Rect PixelRect()
		{
			float w = Screen.width, h = Screen.height;
			return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
		}

		/// <summary>Half extents of the view at distance 1 (perspective) or of the box (orthographic).</summary>
		void HalfExtents(out float halfW, out float halfH)
		{
			Rect p = PixelRect();
			float aspect = p.height > 0f ? p.width / p.height : 1f;
			halfH = orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0);
			halfW = halfH * aspect;
		}

		/// <summary>Screen pixel x, y of a world point, and z its distance in front of the camera in world units.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			float nx, ny;
			if (orthographic) { nx = local.x / halfW; ny = local.y / halfH; }
			else
			{
				float z = local.z == 0f ? 1e-6f : local.z;
				nx = local.x / (z * halfW);
				ny = local.y / (z * halfH);
			}
			Rect p = PixelRect();
			return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, local.z);
		}

		/// <summary>The ray from the near plane through a screen pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			Rect p = PixelRect();
			float nx = p.width > 0f ? (position.x - p.x) / p.width * 2f - 1f : 0f;
			float ny = p.height > 0f ? (position.y - p.y) / p.height * 2f - 1f : 0f;
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			Quaternion rot = t.rotation;
			if (orthographic)
			{
				Vector3 origin = t.position + rot * new Vector3(nx * halfW, ny * halfH, nearClipPlane);
				return new Ray(origin, rot * Vector3.forward);
			}
			Vector3 dir = new Vector3(nx * halfW, ny * halfH, 1f);
			return new Ray(t.position + rot * (dir * nearClipPlane), rot * dir);
		}
	}

	/// <summary>Stand-in for the camera's lens-flare layer: only its enabled switch.</summary>
	public class FlareLayer : Behaviour
	{
	}
}
