// Stand-in for the Unity engine (UnityEngine.SpriteRenderer): the sprite and tint an object would be drawn with.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		internal override Material CreateDefaultMaterial()
		{
			return new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
		}
	}
}
