/*
 * Updates the gold label only on frames where the player's gold differs from the last value shown.
 */
using TMPro;
using UnityEngine;

public class PlayerGoldView : MonoBehaviour
{
    public TextMeshProUGUI  GoldLabel;
    int                     m_lastGold;

    void                    Update()
    {
        if (PlayerGameplay.Instance.Gold != m_lastGold)
        {
            m_lastGold = PlayerGameplay.Instance.Gold;
            GoldLabel.text = m_lastGold.ToString();
        }
    }
}
