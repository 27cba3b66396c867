// Stand-in for the Unity engine (UnityEngine.TextureFormat, TextureWrapMode, FilterMode): texture settings, kept as data.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
	}
}
