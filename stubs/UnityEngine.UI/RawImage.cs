// Stand-in for Unity UI (UnityEngine.UI.RawImage): shows a texture on a canvas. Holds the texture.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}
}
