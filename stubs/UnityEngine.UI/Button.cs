// Stand-in for Unity UI (UnityEngine.UI.Button): a clickable control. Its onClick listeners run when the event is
// invoked (by whoever simulates the click).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
