// Stand-in for Unity UI (UnityEngine.UI.Dropdown): a list of options with the chosen index. As in the engine, the
// index stays within the options, and a change runs the onValueChanged listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData(string text)
			{
				this.text = text;
			}

			public string text { get; set; }
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		private int m_value;

		public List<OptionData> options { get; set; } = new List<OptionData>();

		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		/// <summary>Unchanged when there are no options or the index is the same; otherwise clamped to the options.</summary>
		public int value
		{
			get { return m_value; }
			set
			{
				if (value == m_value || options.Count == 0)
					return;
				m_value = Math.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(m_value);
			}
		}
	}
}
