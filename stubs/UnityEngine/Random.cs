// Stand-in for the Unity engine (UnityEngine.Random): one shared generator, seedable with InitState.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_generator = new System.Random();

		public static void InitState(int seed)
		{
			s_generator = new System.Random(seed);
		}

		/// <summary>A random float in [0, 1], both ends included.</summary>
		public static float value => s_generator.Next(0x1000001) / (float)0x1000000;

		/// <summary>A random int from min (included) to max (excluded); min when they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return s_generator.Next(min, max);
			}
			if (min > max)
			{
				// As in the engine: from max (excluded) up to min (included).
				return s_generator.Next(max, min) + 1;
			}
			return min;
		}

		/// <summary>A random float from min to max, both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>A random point inside or on the circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_generator.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(value);
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}
	}
}
