// Stand-in for the Unity engine (UnityEngine.LayerMask): a bit set of the 32 object layers. Its bits are set in the
// inspector, in scene data that is not here, and nothing else sets them: every mask is empty.
namespace UnityEngine
{
	public struct LayerMask
	{
		public static implicit operator int(LayerMask mask) => 0;
	}
}
