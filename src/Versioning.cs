/*
 * Shows the application version in a TextMeshPro label each time the object is enabled.
 */
using UnityEngine;
using TMPro;

public class Versioning : MonoBehaviour
{
	public TextMeshProUGUI Text;
    public void OnEnable()
    {
        Text.text = Application.version;
    }
}
