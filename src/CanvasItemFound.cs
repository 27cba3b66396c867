/*
 * Handles a found item and the drag-and-drop of items between the found slot, the trash and the
 * class inventories. Each item view is a DragItem whose Tag holds its HeroItem, and each class
 * slot's Tag holds its ClassInventoryUI. OnDrag turns a view move into removal and addition on the
 * matching hero groups, then refreshes CanvasInventory and saves the run. m_currentItem holds the
 * selected view that MoveItem acts on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CanvasItemFound : MonoBehaviour
{
    public DragSlot ItemSlot;
    public TMP_Text TextDescription;
    public TMP_Text TextFound;
    public Transform SelectedSprite;
    public DragSlot TrashSlot;

    private DragItem m_currentItem;
    public void Initialize(HeroItem item)
    {
        // Any item still in the slot from an earlier find is destroyed before the new one is
        // placed.
        if(ItemSlot.HasItem())
        {
            ItemSlot.DestroyItem();
        }
        TranslationBase.SetText(TextFound as TMPro.TextMeshProUGUI, "ITEM_FOUND");
        m_currentItem = CreateItemView(item);
        ItemSlot.SetItem(m_currentItem);
        // Selecting the new item at once shows its description and places the selection marker.
        ItemClicked(m_currentItem);
        PlayerGameplay.Instance.IncreaseCollectionItemGetCount(item.GetDescription());
    }
    void OnDrag(DragItem dragItem, DragSlot from, DragSlot to)
    {
        HeroItem currentItem = dragItem.Tag as HeroItem;
        ClassInventoryUI fromClass = from.Tag as ClassInventoryUI;
        ClassInventoryUI toClass = to.Tag as ClassInventoryUI;
        // A slot with no ClassInventoryUI tag, such as the found slot or the trash, changes no
        // group data.
        if(fromClass != null)
        {
            PlayerGameplay.Instance.GroupInstances[fromClass.Class].RemoveItem(currentItem);
        }
        if(toClass != null)
        {
            PlayerGameplay.Instance.GroupInstances[toClass.Class].AddItem(currentItem);
            // An item dropped into a class keeps no selection, while one left outside a class
            // stays selected so MoveItem can move it again.
            m_currentItem = null;
        }
        else
        {
            m_currentItem = dragItem;
        }
        // Passes false so the description is kept. The confirm button is shown only while this
        // canvas is active.
        MainGameplayUI.Instance.CanvasInventory.Initialize(false, gameObject.activeSelf);
        ItemClicked(dragItem);
        if(SaveManager.Instance != null)
            SaveManager.Instance.SaveRun();
    }

    internal DragItem CreateItemView(HeroItem item)
    {
        DragItem dragItem = ResourcesManager.Instance.Instantiate<DragItem>(ResourcesCollection.UI, ResourcesUI.DraggableItem);
        dragItem.Canvas = GetComponentInParent<Canvas>();
        dragItem.ItemClicked += ItemClicked;
        dragItem.SetDragAction(OnDrag);
        dragItem.Tag = item;
        dragItem.IsRelic = item.IsRelic;
        // When items are unknown, the icon and name are replaced by the placeholder sprite and the
        // translation of "??????". The real HeroItem still travels in Tag.
        if(MainGameplay.Instance.ItemsUnknown)
        {
            dragItem.GetComponent<Image>().sprite = MainGameplay.Instance.Datas.ItemUnknownSprite;
            dragItem.name = TranslationBase.Instance.GetTranslationFor("??????");
        }
        else
        {
            dragItem.GetComponent<Image>().sprite = item.GetDescription().Sprite;
            dragItem.name = TranslationBase.Instance.GetTranslationFor(string.Format("ITEM_{0}_NAME", item.ID));
        }
        
        return dragItem;
    }

    /// <summary>
    /// Add an item in class group and add to view
    /// </summary>
    public void AddItemToGroup(HeroItem item, HeroClass heroClass)
    {
        DragItem dragItem = CreateItemView(item);
        dragItem.ItemClicked += ItemClicked;
        PlayerGameplay.Instance.GroupInstances[heroClass].AddItem(item);
        ClassInventoryUI classUi = MainGameplayUI.Instance.CanvasInventory.GetClassInventoryUI(heroClass);
        classUi.SetItem(dragItem);
    }

    public void MoveItem(DragSlot slot)
    {
        if (slot == null || m_currentItem == null) return;
        // The slot is read before OnDrop so that OnDrag gets the slot the item came from and can
        // remove it from that class.
        DragSlot previousSlot = m_currentItem.CurrentSlot;
        slot.OnDrop(m_currentItem);
        OnDrag(m_currentItem, previousSlot, slot);
    }

    public void ItemClicked(DragItem dragItem)
    {
        // A null click clears the selection and empties the inventory description.
        if (dragItem == null)
        {
            m_currentItem = null;
            MainGameplayUI.Instance.CanvasInventory.TextDescriptiion.text = string.Empty;
            return;
        }
        HeroItem item = dragItem.Tag as HeroItem;
        Debug.Log(dragItem.name + " is selected");
        if (MainGameplay.Instance.ItemsUnknown)
        {
            TranslationBase.SetText(MainGameplayUI.Instance.CanvasInventory.TextDescriptiion,  "??????");
        }
        else
        {
            TranslationBase.SetText(MainGameplayUI.Instance.CanvasInventory.TextDescriptiion, string.Format("ITEM_{0}_DESC", item.ID));
        }

        SelectedSprite.gameObject.SetActive(true);
        SelectedSprite.transform.position = dragItem.transform.position;
        m_currentItem = dragItem;


    }

    /// <summary>
    /// Closing the canvas destroys whatever sits in the trash and any found item not placed in a
    /// class, so an unplaced find is lost.
    /// </summary>
    public void OnDisable()
    {
        DestroyItemInTrash();
        if(ItemSlot.HasItem())
        {
            ItemSlot.DestroyItem();
        }
        SelectedSprite.gameObject.SetActive(false);
    }

    public void DestroyItemInTrash()
    {
        if (TrashSlot.Item == null) return;
        // A relic in the trash has its capacity undone before its view is destroyed.
        if(TrashSlot.Item.IsRelic)
        {
            ItemCapacity capacity = new ItemCapacity(TrashSlot.Item.Tag as HeroItem);
            HeroGroupView heroGroupView = null;
            capacity.UnApply(heroGroupView);
        }
        TrashSlot.DestroyItem();
    }
}
