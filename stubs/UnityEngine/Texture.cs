// Stand-in for the Unity engine (UnityEngine.Texture): an image's size and sampling settings, with no GPU behind it.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width => 0;
		public virtual int height => 0;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}
}
