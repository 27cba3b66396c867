// Stand-in for Unity UI (UnityEngine.UI.Slider): a value in the slider's range, the engine's default [0, 1] (the
// game's sliders set no other). A change of value runs the onValueChanged listeners, as the engine does for scripted
// and dragged changes alike.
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

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		/// <summary>Clamped to [0, 1]; listeners run only when the stored value changes.</summary>
		public float value
		{
			get { return m_value; }
			set
			{
				float newValue = Mathf.Clamp01(value);
				if (m_value == newValue)
					return;
				m_value = newValue;
				onValueChanged.Invoke(newValue);
			}
		}
	}
}
