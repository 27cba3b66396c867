// Stand-in for the Unity engine (UnityEngine.Mathf): the float math helpers the game uses.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int value) => Math.Abs(value);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;

		/// <summary>1 for zero and positive values, -1 for negative ones.</summary>
		public static float Sign(float f) => f >= 0f ? 1f : -1f;

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		/// <summary>Smooth 2D gradient noise in about [0, 1] (Ken Perlin's improved noise on the z = 0 plane).</summary>
		public static float PerlinNoise(float x, float y)
		{
			int xi = (int)Math.Floor(x) & 255;
			int yi = (int)Math.Floor(y) & 255;
			float xf = x - (float)Math.Floor(x);
			float yf = y - (float)Math.Floor(y);
			float u = Fade(xf);
			float v = Fade(yf);
			int aa = s_permutation[s_permutation[xi] + yi];
			int ab = s_permutation[s_permutation[xi] + yi + 1];
			int ba = s_permutation[s_permutation[xi + 1] + yi];
			int bb = s_permutation[s_permutation[xi + 1] + yi + 1];
			float bottom = Lerp(Gradient(aa, xf, yf), Gradient(ba, xf - 1f, yf), u);
			float top = Lerp(Gradient(ab, xf, yf - 1f), Gradient(bb, xf - 1f, yf - 1f), u);
			// The result is clamped to [0, 1], while Unity's noise can stray slightly below 0 or
			// above 1.
			return Clamp01((Lerp(bottom, top, v) + 1f) * 0.5f);
		}

		private static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

		private static float Gradient(int hash, float x, float y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		private static readonly int[] s_permutation = BuildPermutation();

		private static int[] BuildPermutation()
		{
			int[] table = new int[512];
			// The fixed seed gives the same table, and so the same noise, on every run, but the
			// shuffle is not the engine's, so values differ from Unity's for the same inputs.
			System.Random random = new System.Random(0);
			int[] p = new int[256];
			for (int i = 0; i < 256; i++)
			{
				p[i] = i;
			}
			for (int i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				(p[i], p[j]) = (p[j], p[i]);
			}
			for (int i = 0; i < 512; i++)
			{
				table[i] = p[i & 255];
			}
			return table;
		}
	}
}
