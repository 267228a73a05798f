// Part of the stand-in for the Unity engine: Camera, an orthographic view (the game is 2D) whose
// maths between screen, viewport and world come from its transform position, orthographicSize and
// the Screen size. Rotation is ignored; the camera looks along +z.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public sealed class Camera : Behaviour
	{
		float m_Aspect = -1f;

		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// Screen width over height of the camera's part of the screen, unless set.
		public float aspect {
			get {
				if (m_Aspect > 0f)
					return m_Aspect;
				float h = Screen.height * rect.height;
				return h > 0f ? Screen.width * rect.width / h : 1f;
			}
			set { m_Aspect = value; }
		}

		public void ResetProjectionMatrix()
		{
		}

		public Rect pixelRect {
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		Vector3 Position {
			get { return transform == null ? Vector3.zero : transform.position; }
		}

		// The camera's view spans 2 * orthographicSize * aspect by 2 * orthographicSize units.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = Position;
			float halfH = orthographicSize;
			float halfW = orthographicSize * aspect;
			return new Vector3(c.x + (position.x * 2f - 1f) * halfW, c.y + (position.y * 2f - 1f) * halfH, c.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = Position;
			float halfH = orthographicSize;
			float halfW = orthographicSize * aspect;
			return new Vector3(((position.x - c.x) / halfW + 1f) * 0.5f, ((position.y - c.y) / halfH + 1f) * 0.5f, position.z - c.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(p, Vector3.forward);
		}

		// Enabled cameras on active objects, in the order of their depth.
		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in EngineHost.Objects.ToArray()) {
					if (go.destroyed || !go.activeInHierarchy)
						continue;
					foreach (Camera cam in go.GetComponents<Camera>())
						if (cam.enabled)
							list.Add(cam);
				}
				List<Camera> sorted = new List<Camera>(list);
				sorted.Sort((a, b) => a.depth != b.depth ? a.depth.CompareTo(b.depth) : list.IndexOf(a).CompareTo(list.IndexOf(b)));
				return sorted.ToArray();
			}
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in EngineHost.Objects.ToArray()) {
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					foreach (Camera cam in go.GetComponents<Camera>())
						if (cam.enabled)
							return cam;
				}
				return null;
			}
		}

		public static Camera current {
			get { return main; }
		}
	}
}
