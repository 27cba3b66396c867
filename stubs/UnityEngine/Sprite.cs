// Stand-in for the Unity engine (UnityEngine.Sprite): a part of a texture with a pivot, with nothing drawn.
namespace UnityEngine
{
	public class Sprite : Object
	{
		private Sprite()
		{
		}

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>The pivot in pixels from the rect's lower-left corner.</summary>
		public Vector2 pivot { get; private set; }

		/// <summary>A sprite over the rect of the texture; pivot is given from 0 to 1 across the rect.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite
			{
				texture = texture,
				rect = rect,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
			};
		}
	}
}
