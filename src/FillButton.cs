/*
 * Keeps two images at the same colour and fill level so they act as one fill indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillButton : MonoBehaviour
{
    public Image ImageFillBackground = null;
    public Image ImageFillForeground = null;

    public Color FillColor = Color.grey;

    private void Awake()
    {
        // Both images must be assigned, or Awake throws.
        ImageFillBackground.color = FillColor;
        ImageFillForeground.color = FillColor;
    }

    public void SetFillAmount(float value)
    {
        // Image clamps fillAmount to the 0–1 range.
        ImageFillBackground.fillAmount = value;
        ImageFillForeground.fillAmount = value;
    }
}
