// Stand-in for Unity UI (UnityEngine.UI.Text): a legacy UI label. Holds its string and text settings; nothing is laid
// out or drawn.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private string m_text = string.Empty;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		public Font font { get; set; }

		public int fontSize { get; set; } = 14;

		/// <summary>Starts at the enum's first value, UpperLeft.</summary>
		public TextAnchor alignment { get; set; }

		/// <summary>Starts at the enum's first value, Wrap.</summary>
		public HorizontalWrapMode horizontalOverflow { get; set; }

		public bool resizeTextForBestFit { get; set; }

		public int resizeTextMinSize { get; set; } = 10;

		public int resizeTextMaxSize { get; set; } = 40;
	}
}
