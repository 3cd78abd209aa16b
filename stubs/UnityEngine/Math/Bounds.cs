// Stand-in for the Unity engine's Bounds (not the engine's code): an axis-aligned box by center and extents.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);

		public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;

		/// <summary>Slab test; distance is where the ray enters the box (0 if it starts inside), normal the
		/// face it enters through.</summary>
		internal bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = -ray.direction;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max, o = ray.origin, dir = ray.direction;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
				float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hiI = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (MathF.Abs(di) < 1e-12f)
				{
					if (oi < li || oi > hiI) return false;
					continue;
				}
				float t1 = (li - oi) / di, t2 = (hiI - oi) / di;
				float sign = -1f;
				if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1f; }
				if (t1 > tMin)
				{
					tMin = t1;
					normal = new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);
				}
				tMax = MathF.Min(tMax, t2);
				if (tMin > tMax || tMax < 0f) return false;
			}
			distance = MathF.Max(tMin, 0f);
			if (tMin < 0f) normal = -ray.direction;
			return true;
		}

		public override string ToString() => $"Center: {center}, Extents: {extents}";
	}
}
