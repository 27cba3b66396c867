// Stand-in for Unity UI (UnityEngine.UI.Image): shows a sprite on a canvas. Holds the sprite and fill amount, and sizes
// its rect to the sprite as the engine does.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		private float m_fillAmount = 1f;

		public Sprite sprite { get; set; }

		/// <summary>How much of the image shows, clamped to [0, 1].</summary>
		public float fillAmount
		{
			get { return m_fillAmount; }
			set { m_fillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// Sprite pixels per canvas unit: the sprite's pixels per unit over the canvas's reference pixels per unit. Both
		/// are the engine's default 100 here (sprites and canvases carry no other), so this is 1.
		/// </summary>
		public float pixelsPerUnit
		{
			get { return 100f / 100f; }
		}

		/// <summary>Sets the rect's size to the sprite's size in canvas units and collapses the anchors onto anchorMin.</summary>
		public void SetNativeSize()
		{
			if (sprite == null)
				return;
			float w = sprite.rect.width / pixelsPerUnit;
			float h = sprite.rect.height / pixelsPerUnit;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(w, h);
		}
	}
}
