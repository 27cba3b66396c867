/*
 * Shows one armory item. Owned items (getCount above zero) get a localized name and description
 * from "ITEM_{ID}_" keys, an obtained count and, for relics, the relic badge; unowned items are
 * blacked out. A click forwards the stored item and count to ShowDescription, but only for owned
 * items.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemInventoryContent : MonoBehaviour
{
    public Image Image;
    public TextMeshProUGUI TextName;
    public TextMeshProUGUI TextDesc;
    public TextMeshProUGUI TextCount;
    public GameObject RelicVisual;

    public Action<ItemDescription, int> ShowDescription;

    private bool m_available = false;

    private ItemDescription m_itemData;
    private int m_getCount;

    public void Initialize(ItemDescription data, int getCount)
    {
        Image.sprite = data.Sprite;
        // The badge is hidden first, so a slot shows it only for an owned relic.
        RelicVisual.SetActive(false);
        if (getCount > 0)
        {
            // The text fields are optional on the prefab, and any that are missing are skipped.
            if (TextName != null)
                TranslationBase.SetText(TextName, string.Format("ITEM_{0}_NAME", data.ID), string.Empty);
            if (TextDesc != null)
                TranslationBase.SetText(TextDesc, string.Format("ITEM_{0}_DESC", data.ID), string.Empty);
            if (TextCount != null)
                TranslationBase.SetText(TextCount, "ARMORY_OBTAINED", string.Empty, getCount);
            if (data.IsRelic)
            {
                RelicVisual.SetActive(true);
            }
            m_available = true;
        }
        else
        {
            // Only the colour changes for unowned items; their texts keep the prefab's content.
            Image.color = Color.black;
            m_available = false;
        }

        m_itemData = data;
        m_getCount = getCount;
    }

    public void OnClickShowDescription()
    {
        if (!m_available)
            return;

        if (ShowDescription != null)
            ShowDescription(m_itemData, m_getCount);
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }
}
