/*
 * Holds the gem text reference; enabling the panel runs no code.
 */
using UnityEngine;
using TMPro;

public class GameOverPanel : MonoBehaviour
{
	public TextMeshProUGUI TextGem;

	void OnEnable()
    {
	}
}
