// Part of the stand-in for the Unity engine: the 3D colliders the UI's buttons carry. They take no
// part in physics; they keep their settings and give their box in world space.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool isTrigger;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal virtual Bounds LocalBounds {
			get { return new Bounds(Vector3.zero, Vector3.one); }
		}

		public Bounds bounds {
			get {
				Bounds local = LocalBounds;
				Transform t = transform;
				Vector3 scale = t.lossyScale;
				Vector3 size = Vector3.Scale(local.size, scale);
				return new Bounds(t.position + Vector3.Scale(local.center, scale), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds {
			get { return new Bounds(center, size); }
		}
	}
}
