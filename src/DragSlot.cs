/*
 * Inventory slot that accepts DragItems by drop or by call. ActionOnDrop applies the relic rules,
 * swaps with any item already held, opens a destroy confirmation on trash slots and notifies the
 * item panel. SetItem and RemoveItem keep the slot's item and the item's CurrentSlot in step. Each
 * change refreshes the background sprite from the slot type and the item kind.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragSlot : MonoBehaviour, IDropHandler, IPointerClickHandler
{
    public bool TrashCan; 
    public bool Main;
    public object Tag;
    private DragItem m_dragItem;
    public DragItem Item
    {
        get
        {
            return m_dragItem;
        }
    }

    private Image m_image;

    public bool HasItem()
    {
        return m_dragItem != null;
    }

    public void Awake()
    {
        m_image = GetComponent<Image>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MainGameplayUI.Instance.CanvasItemFound.MoveItem(this);
    }

    /// <summary>
    /// Lets code deliver an item without a pointer event.
    /// </summary>
    public void OnDrop(DragItem item)
    {
        ActionOnDrop(item);
    }

    public void OnDrop(PointerEventData data)
    {
        // Drags of objects that carry no DragItem are ignored.
        if (data.pointerDrag != null && data.pointerDrag.GetComponent<DragItem>() != null)
        {
            ActionOnDrop(data.pointerDrag.GetComponent<DragItem>());
        }
    }

    public void ActionOnDrop(DragItem newItem)
    {
        if (newItem == null)
        {
            return;
        }

        Debug.Log("on drop " + (newItem.IsRelic ? "relic" : "item"));

        bool stop = false;
        // A relic dropped on a non-trash slot swaps with whichever other relic is found in the
        // class inventories, wherever that relic sits, rather than going to this slot. The other
        // relic moves to the dropped relic's old slot.
        if(newItem.IsRelic)
        {
            if(!TrashCan)
            {
                DragSlot dragSlot = null;

                bool sameRelic = HasRelic(newItem, ref dragSlot);

                if(sameRelic)
                {
                    dragSlot.Item.NewSlot = true;
                    DragItem toTransfer = dragSlot.Item;
                    // The other relic moves first, and the dropped relic's old slot is read before
                    // SetItem changes the dropped relic's CurrentSlot.
                    newItem.CurrentSlot.SetItem(dragSlot.Item);
                    toTransfer.SwitchSucces();

                    dragSlot.SetItem(newItem);
                    newItem.NewSlot = true;

                    stop = true;
                }
            }
        }
        else if(Main && m_dragItem != null && m_dragItem.IsRelic && HasRelic(newItem))
        {
            stop = true;
        }

        // Dropping an item on its own slot skips the move.
        if(!stop && newItem != m_dragItem)
        {
            if (m_dragItem != null)
            {
                // The occupant goes to newItem's old slot. That slot then holds the occupant, so
                // the RemoveItem below is ignored by its guard.
                newItem.CurrentSlot.SetItem(m_dragItem);
                m_dragItem.SwitchSucces();
                m_dragItem.NewSlot = true;
            }

            // When this slot was empty, this call clears newItem's old slot before the item moves
            // here.
            newItem.CurrentSlot.RemoveItem(newItem);
            SetItem(newItem);
            // NewSlot tells DragItem.OnEndDrag that the drop was accepted.
            newItem.NewSlot = true;
            m_dragItem = newItem;
        }

        if (TrashCan)
        {
            // The item stays in the trash slot until the player confirms; DestroyItem then removes
            // it.
            MainGameplayUI.Instance.ShowConfirmationPanel("CONFIRMATION_POPUP_DESTROY_ITEM", DestroyItem, null);
        }

        MainGameplayUI.Instance.CanvasItemFound.ItemClicked(newItem);
    }

    public bool HasRelic(DragItem newItem, ref DragSlot dragSlot)
    {
        // Stops at the first match in inventory order. If nothing is found, dragSlot is left
        // unchanged.
        foreach (var item in MainGameplayUI.Instance.CanvasInventory.ClassInventories)
        {
            foreach (var slot in item.Slots)
            {
                if(slot.Item != null && slot.Item.IsRelic && slot.Item != newItem)
                {
                    dragSlot = slot;

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same search as the overload above, without reporting the slot.
    /// </summary>
    public bool HasRelic(DragItem newItem)
    {
        foreach (var item in MainGameplayUI.Instance.CanvasInventory.ClassInventories)
        {
            foreach (var slot in item.Slots)
            {
                if (slot.Item != null && slot.Item.IsRelic && slot.Item != newItem)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void DestroyItem()
    {
        if (m_dragItem != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the reference is still
            // valid for the comparison in RemoveItem.
            Destroy(m_dragItem.gameObject);
        }

        RemoveItem(m_dragItem);
    }
    
    public void SetItem(DragItem item)
    {
        // Reparents without keeping the world position, then centres the item on the slot.
        item.transform.SetParent(transform, false);
        item.transform.localPosition = new Vector3(0, 0, 0);

        // The setter also records the item's previous slot.
        item.CurrentSlot = this;
        m_dragItem = item;

        SetBackgroundSprite();
    }

    /// <summary>
    /// Trash slots keep their sprite. Main slots use the main relic or main normal sprite, other
    /// slots use the plain ones, and an empty slot gets the normal sprite for its type.
    /// </summary>
    internal void SetBackgroundSprite()
    {
        // Fetched lazily, so the refresh works even if it runs before Awake.
        if(m_image == null)
        {
            m_image = GetComponent<Image>();
        }

        if (TrashCan)
        {
            return;
        }
        else if (m_dragItem != null)
        {
            if(Main)
            {
                if(m_dragItem.IsRelic)
                {
                    m_image.sprite = MainGameplay.Instance.Datas.RelicItemSpriteMain;
                }
                else
                {
                    m_image.sprite = MainGameplay.Instance.Datas.NormalItemSpriteMain;
                }
            }
            else if(m_dragItem.IsRelic)
            {
                m_image.sprite = MainGameplay.Instance.Datas.RelicItemSprite;
            }
            else
            {
                m_image.sprite = MainGameplay.Instance.Datas.NormalItemSprite;
            }
        }
        else if (Main)
        {
            m_image.sprite = MainGameplay.Instance.Datas.NormalItemSpriteMain;
        }
        else
        {
            m_image.sprite = MainGameplay.Instance.Datas.NormalItemSprite;
        }
    }

    internal void RemoveItem(DragItem dragItem)
    {
        // Guards against stale removals: once a swap has put another item here, removing the old
        // item must not clear the slot.
        if(dragItem != m_dragItem)
        {
            Debug.Log("Already changed");

            return;
        }

        Debug.Log("remove item " + m_dragItem);
        m_dragItem = null;

        SetBackgroundSprite();
    }
}
