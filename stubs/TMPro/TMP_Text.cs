// Stand-in for TextMesh Pro (TMPro.TMP_Text): the base of the TextMesh Pro labels. Holds the string and the text
// settings the game reads; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		private string m_text = string.Empty;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public void SetText(string text)
		{
			this.text = text;
		}

		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

		/// <summary>Space between the rect and the text: x left, y top, z right, w bottom.</summary>
		public virtual Vector4 margin { get; set; }

		public float fontSize { get; set; } = 36f;

		public float fontSizeMax { get; set; } = 72f;

		public bool enableAutoSizing { get; set; }
	}
}
