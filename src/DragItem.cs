/*
 * Draggable inventory item. Beginning a drag lifts it onto the canvas top layer with raycasts
 * blocked off, so a DragSlot under the pointer receives the drop and sets NewSlot when it accepts.
 * Ending the drag either snaps the item back to its slot, or clears the old slot and reports the
 * move through the callback from SetDragAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public Canvas Canvas;
    public bool NewSlot;
    public object Tag;
    public bool IsRelic;

    public Action<DragItem> ItemClicked;

    private DragSlot m_lastSlot;

    private RectTransform m_dragTransform;
    private CanvasGroup m_group;

    /// <summary>
    /// Receives the item, its previous slot and its new slot. Set through SetDragAction and invoked
    /// for both dragged and swapped items.
    /// </summary>
    private Action<DragItem, DragSlot, DragSlot> m_dragSuccess;

    private DragSlot m_currentSlot;
    public DragSlot CurrentSlot
    {
        get
        {
            return m_currentSlot;
        }
        set
        {
            Debug.Log(name + " set current slot " + value);
            // Keeping the previous slot lets SwitchSucces report where a swapped item came from.
            m_lastSlot = m_currentSlot;
            m_currentSlot = value;
        }
    }

    public void OnDrag (PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(ItemClicked != null)
        {
            ItemClicked(this);
        }
    }

    public void OnBeginDrag (PointerEventData eventData)
    {
        m_lastSlot = CurrentSlot;

        m_dragTransform = transform as RectTransform;
        m_dragTransform.transform.SetParent(Canvas.transform, false);
        // Last sibling draws the item above everything else on the canvas while it is dragged.
        m_dragTransform.transform.SetAsLastSibling();

        if(m_group == null)
        {
            // The CanvasGroup is added on the first drag only and reused afterwards.
            m_group = m_dragTransform.gameObject.AddComponent<CanvasGroup>();
        }

        // Otherwise the dragged item would catch the pointer raycasts itself, and the slot beneath
        // would not get OnDrop.
        m_group.blocksRaycasts = false;
        // Reset so that only a slot accepting the drop marks the move as a success.
        NewSlot = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_group.blocksRaycasts = true;

        if(!NewSlot)
        {
            // No slot accepted the drop, so the item returns to its current slot and the selection
            // marker follows it.
            m_dragTransform.transform.SetParent(CurrentSlot.transform, false);
            transform.position = CurrentSlot.transform.position;
            MainGameplayUI.Instance.CanvasItemFound.SelectedSprite.transform.position = transform.position;
        }
        else
        {
            // RemoveItem ignores the call if m_lastSlot already holds a different item, as happens
            // after a swap.
            m_lastSlot.RemoveItem(this);
            m_dragSuccess(this, m_lastSlot, CurrentSlot);
        }
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        RectTransform rt = m_dragTransform.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        // Projects the screen point onto the item's rect plane using the press camera. If the
        // projection fails, the item keeps its position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_dragTransform, data.position, data.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_dragTransform.rotation;
        }
    }

    /// <summary>
    /// Called by DragSlot when this item moves as the other half of a swap rather than by being
    /// dragged.
    /// </summary>
    public void SwitchSucces()
    {
        m_dragSuccess(this, m_lastSlot, CurrentSlot);
    }

    public void SetDragAction(Action<DragItem, DragSlot, DragSlot> dragAction)
    {
        m_dragSuccess = dragAction;
    }

    public void RemoveDragAction()
    {
        m_dragSuccess = null;
    }
}
