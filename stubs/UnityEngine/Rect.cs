// Stand-in for the Unity engine (UnityEngine.Rect): an axis-aligned rectangle given by position and size.
using System;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		private float m_x;
		private float m_y;
		private float m_width;
		private float m_height;

		public Rect(float x, float y, float width, float height)
		{
			m_x = x;
			m_y = y;
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// Read-only in this stub, unlike Unity, where width and height can also be set.
		/// </summary>
		public float width => m_width;
		public float height => m_height;

		public Vector2 position => new Vector2(m_x, m_y);
		public Vector2 size => new Vector2(m_width, m_height);

		public static bool operator ==(Rect a, Rect b) => a.Equals(b);
		public static bool operator !=(Rect a, Rect b) => !a.Equals(b);

		public bool Equals(Rect other) => m_x == other.m_x && m_y == other.m_y && m_width == other.m_width && m_height == other.m_height;
		public override bool Equals(object other) => other is Rect r && Equals(r);
		public override int GetHashCode() => HashCode.Combine(m_x, m_y, m_width, m_height);
	}
}
