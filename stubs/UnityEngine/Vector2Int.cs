// Stand-in for the Unity engine (UnityEngine.Vector2Int): a 2D vector of ints.
namespace UnityEngine
{
	public struct Vector2Int
	{
		private int m_x;
		private int m_y;

		public Vector2Int(int x, int y)
		{
			m_x = x;
			m_y = y;
		}

		public int x => m_x;
		public int y => m_y;

		public static Vector2Int zero => new Vector2Int(0, 0);
	}
}
