using TMPro;
using UnityEngine;

namespace Com.Pelnerix.Stores
{
	/// <summary>
	/// The loading status line of the start scene.
	/// </summary>
	public class StatusUI : MonoBehaviour
	{
		public static StatusUI instance;

		public TextMeshProUGUI StatusText;

		private void Awake()
		{
			instance = this;
		}

		public void ChangeStatusText(string text)
		{
			TranslationBase.SetTextAlreadyTranslated(StatusText, text);
		}
	}
}
