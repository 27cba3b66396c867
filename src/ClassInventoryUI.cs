/*
 * Manages one hero class's row of inventory drag slots. Awake tags every slot with this row so
 * slot code can reach its owner. SetItem fills the first empty slot, and ItemCount counts the
 * filled ones.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class ClassInventoryUI : MonoBehaviour
{
    public DragSlot[] Slots;

    public Image ImageClass;

    public TMP_Text TextLife;
    public TMP_Text TextAttack;

    private HeroClass m_class;

    public HeroClass Class
    {
        get { return m_class; }
    }

    internal int ItemCount
    {
        get 
        {
            int result = 0;

            DragSlot[] array = Slots;

            for (int i = 0; i < array.Length; i++)
            {
                DragSlot slot = array[i];

                if (slot.HasItem())
                {
                    result++;
                }
            }

            return result;
        }
    }

    private void Awake()
    {
        foreach (DragSlot slot in Slots)
        {
            // Runs before Initialize sets the class, so only the reference is stored and the class
            // is read later through Class.
            slot.Tag = this;
        }
    }

    public void Initialize(HeroClass heroClass)
    {
        m_class = heroClass;
    }

    /// <summary>
    /// Places the item in the first empty slot in array order; when every slot is full the item is
    /// not placed.
    /// </summary>
    public void SetItem(DragItem item)
    {
        foreach (DragSlot slot in Slots)
        {
            if (slot.HasItem())
            {
                continue;
            }

            slot.SetItem(item);
            break;
        }
    }
}
