// Stand-in for TextMesh Pro (TMPro.TMP_Dropdown): a dropdown with the chosen index. A change of index runs the
// onValueChanged listeners. Its options are set up in the scene and are not modelled: the index is kept as given.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	[RequireComponent(typeof(RectTransform))]
	public class TMP_Dropdown : Selectable
	{
		public class DropdownEvent : UnityEvent<int>
		{
		}

		private int m_value;

		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		public int value
		{
			get { return m_value; }
			set
			{
				if (value == m_value)
					return;
				m_value = value;
				onValueChanged.Invoke(m_value);
			}
		}
	}
}
