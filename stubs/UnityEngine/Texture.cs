// Stand-in for the Unity engine (UnityEngine.Texture): an image's sampling settings, with no GPU behind it.
namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}
}
