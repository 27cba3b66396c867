// Stand-in for Unity UI (UnityEngine.UI.ScrollRect): a scroll view. Holds its content and its vertical scroll
// position (0 bottom, 1 top); nothing is scrolled or laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }

		public float verticalNormalizedPosition { get; set; }
	}
}
