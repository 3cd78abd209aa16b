// Stand-in for the Unity engine's Collider (not the engine's code): a shape on a GameObject that
// Physics queries find. Only its world-space bounding box is used (from the transform's position,
// rotation and scale and the shape's own center and size).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 scale = t.lossyScale;
				return WorldBounds(t.position, t.rotation, new Vector3(MathF.Abs(scale.x), MathF.Abs(scale.y), MathF.Abs(scale.z)));
			}
		}

		// The shape's box in its own space; a plain Collider is a unit cube.
		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.one;

		internal virtual Bounds WorldBounds(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Vector3 e = Vector3.Scale(LocalSize, scale) * 0.5f;
			Vector3 r = rotation * Vector3.right, u = rotation * Vector3.up, f = rotation * Vector3.forward;
			Vector3 ext = new Vector3(
				MathF.Abs(r.x) * e.x + MathF.Abs(u.x) * e.y + MathF.Abs(f.x) * e.z,
				MathF.Abs(r.y) * e.x + MathF.Abs(u.y) * e.y + MathF.Abs(f.y) * e.z,
				MathF.Abs(r.z) * e.x + MathF.Abs(u.z) * e.y + MathF.Abs(f.z) * e.z);
			return new Bounds(position + rotation * Vector3.Scale(LocalCenter, scale), ext * 2f);
		}
	}

	/// <summary>Stand-in for the engine's BoxCollider: a box of size around center.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	/// <summary>Stand-in for the engine's SphereCollider: radius scaled by the largest axis scale.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter => center;

		internal override Bounds WorldBounds(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			float d = 2f * radius * MathF.Max(scale.x, MathF.Max(scale.y, scale.z));
			return new Bounds(position + rotation * Vector3.Scale(center, scale), new Vector3(d, d, d));
		}
	}

	/// <summary>Stand-in for the engine's CapsuleCollider: height along direction (0 x, 1 y, 2 z), radius across.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize
		{
			get
			{
				float d = 2f * radius, h = MathF.Max(height, d);
				return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
			}
		}
	}
}
