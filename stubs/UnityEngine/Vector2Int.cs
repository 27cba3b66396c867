// Stand-in for the Unity engine (UnityEngine.Vector2Int): a 2D vector of ints.
using System;

namespace UnityEngine
{
	public struct Vector2Int : IEquatable<Vector2Int>
	{
		private int m_x;
		private int m_y;

		public Vector2Int(int x, int y)
		{
			m_x = x;
			m_y = y;
		}

		public int x { get => m_x; set => m_x = value; }
		public int y { get => m_y; set => m_y = value; }

		public static Vector2Int zero => new Vector2Int(0, 0);

		public static bool operator ==(Vector2Int a, Vector2Int b) => a.m_x == b.m_x && a.m_y == b.m_y;
		public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);

		public bool Equals(Vector2Int other) => this == other;
		public override bool Equals(object other) => other is Vector2Int v && Equals(v);
		public override int GetHashCode() => HashCode.Combine(m_x, m_y);
		public override string ToString() => $"({m_x}, {m_y})";
	}
}
