// Stand-in for the Unity engine (UnityEngine.LayerMask): a bit set of the 32 object layers.
namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_mask;

		public int value { get => m_mask; set => m_mask = value; }

		public static implicit operator int(LayerMask mask) => mask.m_mask;

		public static implicit operator LayerMask(int intVal) => new LayerMask { m_mask = intVal };
	}
}
