// Stand-in for Unity UI (UnityEngine.UI.Slider): a value between minValue and maxValue. A change of value runs the
// onValueChanged listeners, as the engine does for scripted and dragged changes alike.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float m_value;
		private float m_minValue = 0f;
		private float m_maxValue = 1f;

		/// <summary>Setting a bound clamps the value into the new range.</summary>
		public float minValue
		{
			get { return m_minValue; }
			set
			{
				m_minValue = value;
				this.value = m_value;
			}
		}

		public float maxValue
		{
			get { return m_maxValue; }
			set
			{
				m_maxValue = value;
				this.value = m_value;
			}
		}

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		/// <summary>Clamped to [minValue, maxValue]; listeners run only when the stored value changes.</summary>
		public float value
		{
			get { return m_value; }
			set
			{
				float newValue = Mathf.Clamp(value, minValue, maxValue);
				if (m_value == newValue)
					return;
				m_value = newValue;
				onValueChanged.Invoke(newValue);
			}
		}
	}
}
