// Stand-in for the Unity engine's Quaternion (not the engine's code): rotations as unit quaternions.
// Euler angles are in degrees and apply Z, then X, then Y (world axes), as in the engine.
using System;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			if (axis == Vector3.zero) return identity;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = MathF.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles
		{
			get
			{
				// Rotation matrix entries of R = Ry * Rx * Rz.
				float m01 = 2f * (x * y - w * z), m00 = 1f - 2f * (y * y + z * z);
				float m02 = 2f * (x * z + w * y), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				float sx = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
				float ax = MathF.Asin(sx), ay, az;
				if (MathF.Abs(sx) < 0.99999f) { ay = MathF.Atan2(m02, m22); az = MathF.Atan2(m10, m11); }
				else { az = 0f; ay = sx > 0f ? MathF.Atan2(m01, m00) : MathF.Atan2(-m01, m00); }
				return new Vector3(Deg360(ax), Deg360(ay), Deg360(az));
			}
			set { this = Euler(value); }
		}

		static float Deg360(float rad)
		{
			float d = rad * Mathf.Rad2Deg % 360f;
			if (d < 0f) d += 360f;
			return d >= 359.9999f ? 0f : d;
		}

		/// <summary>Rotation whose forward (+z) is forward and whose up is as close to upwards as possible.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// Unity also logs a message for a zero viewing vector before returning identity; this
			// stub returns identity silently.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, f);
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		// Quaternion of the rotation matrix whose columns are r, u, f.
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0f)
			{
				float s = MathF.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			float angle = Vector3.Angle(from, to);
			if (axis.sqrMagnitude < 1e-10f)
			{
				if (angle < 90f) return identity;
				axis = Vector3.Cross(from, Vector3.up);
				if (axis.sqrMagnitude < 1e-10f) axis = Vector3.Cross(from, Vector3.right);
			}
			return AngleAxis(angle, axis);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return n < 1e-20f ? q : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		static Quaternion Normalize(Quaternion q)
		{
			float m = MathF.Sqrt(Dot(q, q));
			return m < 1e-10f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			a = Normalize(a); b = Normalize(b);
			float d = Dot(a, b);
			if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f)
				return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
			float th = MathF.Acos(d), s = MathF.Sin(th);
			float wa = MathF.Sin((1f - t) * th) / s, wb = MathF.Sin(t * th) / s;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2 u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Unity defines == for Quaternion, true when the dot product is nearly 1; this stub has no
		/// such operator, and Equals compares the four floats exactly.
		/// </summary>
		public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
		public override bool Equals(object o) => o is Quaternion q && Equals(q);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
	}
}
