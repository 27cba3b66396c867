/*
 * Shows a unit's life fill and level, hiding the bar at full life.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lifebar : MonoBehaviour
{
	public Image ImageLifeBar;
	public Text TextLevel;
	public Text TextName;

	public void UpdateValues(HeroView unit)
	{
		// Example: 30 of 120 life gives a 0.25 fill, while full life hides the bar.
		float percent = unit.Life / unit.LifeMax;
		if(percent >= 1.0f - Mathf.Epsilon)
		{
			gameObject.SetActive(false);
			return;
		}
		if (gameObject != null)
		{
			gameObject.SetActive(true);

			ImageLifeBar.fillAmount = percent;
			TextLevel.text = unit.UnitInformations.Level.ToString();
		}
	}
}
