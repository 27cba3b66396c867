/*
 * Drops potions onto free board cells on a timer. An external caller drives UpdateGameplay; when
 * the timer runs out a potion is sent and the timer is parked at int.MaxValue. Further drops wait
 * until OnCollectItem draws a new delay. ForceDisable switches drops off for good.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameBonus : MonoBehaviour
{
    public List<BaseBoardItem> ItemsPrefab;

    private float m_nextItemTimer = 1f;
    private bool m_forceDisable = false;
    private bool m_enableDrop = false;

    public void UpdateGameplay()
    {
        if (!m_enableDrop)
        {
            return;
        }

        m_nextItemTimer -= Time.deltaTime;

        // If no free case is found, nothing spawns and the timer stays negative, so a drop is
        // retried every frame until one succeeds.
        if (m_nextItemTimer < 0)
        {
            SendPotion();
        }
    }

    private void SendPotion(bool loop = true)
    {
        // A PotionCount of 0 sends nothing. A count of 2 recurses once with loop false, so two
        // potions are sent.
        if (MainGameplay.Instance.PotionCount == 0)
            return;
        if (MainGameplay.Instance.PotionCount == 2)
        {
            if (loop)
                SendPotion(false);
        }
        // The life-potion chance is about 10%, and only while some unit is below max life and
        // healing is allowed; otherwise a mana potion is sent.
        if (Random.value > 0.9f && HealNeeded() && !MainGameplay.Instance.NoHeal)
        {
            SendLifePotion();
        }
        else
        {
            SendManaPotion();
        }
    }
    
    private bool HealNeeded()
    {
        foreach (var group in MainGameplay.Instance.PlayerGroups)
        {
            foreach (var unit in group.Units)
            {
                if (unit.Life < unit.LifeMax)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void OnCollectItem()
    {
        SetTimerValue();
    }

    public BaseBoardItem SendManaPotion()
    {
        BoardCase l_case = MainGameplay.Instance.Board.GetFreeCase();
        return SendItemOnTile("ItemPotion_mana", l_case);
    }

    public BaseBoardItem SendLifePotion()
    {
        BoardCase l_case = MainGameplay.Instance.Board.GetFreeCase();
        return SendItemOnTile("ItemPotion", l_case);
    }

    public BaseBoardItem SendItemOnTile(string itemName, BoardCase boardCase)
    {
        foreach (BaseBoardItem item in ItemsPrefab)
        {
            // Prefabs are matched by object name; a null case returns null without spawning.
            if (item.name == itemName && boardCase != null)
            {
                SoundsManager.PlaySound("event:/SFX/Item/SFX_Item_Potion_spawn_01");

                BaseBoardItem l_newItem = Instantiate(item, boardCase.transform.position, Quaternion.identity);
                if (MainGameplay.Instance.DragonPhaseTwo)
                {
                    l_newItem.transform.Find("VisualSocle").gameObject.SetActive(true);
                }
                m_nextItemTimer = int.MaxValue;
                boardCase.SetItem(l_newItem);

                return l_newItem;
            }
        }
        return null;
    }

    public void EnableBonus(bool enable)
    {
        if (m_forceDisable)
        {
            return;
        }

        m_enableDrop = enable;
        if (enable)
        {
            SetTimerValue();
        }
    }

    /// <summary>
    /// The base delay is 7 to 12 seconds, scaled by (2 - LuckModifier). A LuckModifier of 1 keeps 7
    /// to 12; 1.5 halves it to 3.5 to 6.
    /// </summary>
    internal void SetTimerValue()
    {
        m_nextItemTimer = 7f + (Random.value * 5);
        m_nextItemTimer *= 2f - MainGameplay.Instance.LuckModifier;
    }

    public void ForceDisable()
    {
        // This must come before setting the flag, because EnableBonus returns early once
        // m_forceDisable is true.
        EnableBonus(false);
        m_forceDisable = true;
    }
}
