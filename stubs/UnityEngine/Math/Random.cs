// Stand-in for the Unity engine's Random (not the engine's code): one shared pseudo-random generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>0..1, both ends included.</summary>
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>min..max-1 (max excluded); min when max &lt;= min.</summary>
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = value * 2f * MathF.PI, r = MathF.Sqrt(value);
				return new Vector2(MathF.Cos(a) * r, MathF.Sin(a) * r);
			}
		}
	}
}
