/*
 * Shows the party inventory, with one panel per hero class in the current composition, each
 * holding that class's item slots and its attack and life values. Initialize rebuilds the display
 * from PlayerGameplay. ReplaceItem swaps an item in both the slot views and the group data.
 * CanvasItemFound relies on this canvas for its description text and the class panel lookup, and
 * it refreshes this canvas after each drag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasInventory : MonoBehaviour
{
    public GameObject DescriptionPanel;
    public ClassInventoryUI[] ClassInventories;
    public TextMeshProUGUI TextDescriptiion;
   
    public Image SpecialEffectIcon;
    public Sprite CurseIcon;
    public Sprite BlessingIcon;

    public GameObject ConfirmButton;

    /// <summary>
    /// Sums the items across every class panel, including panels left inactive from an earlier
    /// composition.
    /// </summary>
    internal int ItemCount
    {
        get
        {
            int count = 0;
            foreach (var item in ClassInventories)
            {
                count += item.ItemCount;
            }

            return count;
        }
    }
    public Image BagIcon;
    public Sprite BagOpen;
    public Sprite BagClosed;


    public void Initialize(bool eraseDescription = true, bool itemFound = false)
    {
        if (eraseDescription) TextDescriptiion.text = string.Empty;
        ConfirmButton.SetActive(itemFound);

        // Hides all panels first, so a panel left from a larger earlier party stays hidden.
        // Classes then take panels in order, which needs at least as many panels as classes.
        foreach (var inventory in ClassInventories)
        {
            inventory.gameObject.SetActive(false);
        }
        int i = 0;
        foreach (HeroClass heroClass in PlayerGameplay.Instance.Composition.Classes)
        {
            ClassInventories[i].Initialize(heroClass);
            ClassInventories[i].gameObject.SetActive(true);
            ClassInventories[i].ImageClass.sprite = HeroInformations.Instance.GetDefaultSprite(heroClass);



            int att = PlayerGameplay.Instance.GroupInstances[heroClass].GetAttack();
            int modifiedAtt = PlayerGameplay.Instance.GroupInstances[heroClass].GetAttack(true);
            int life = PlayerGameplay.Instance.GroupInstances[heroClass].GetLifeMax();
            int modifiedLife = PlayerGameplay.Instance.GroupInstances[heroClass].GetLifeMax(true);

            ClassInventories[i].TextAttack.text = modifiedAtt.ToString();
            ClassInventories[i].TextLife.text = modifiedLife.ToString();

            // The value turns green when the modified number differs from the base one. For
            // example, attack 5 with an item bonus giving 7 shows "7" in green.
            if (att == modifiedAtt) ClassInventories[i].TextAttack.color = Color.white;
            else ClassInventories[i].TextAttack.color = Color.green;

            if (life == modifiedLife) ClassInventories[i].TextLife.color = Color.white;
            else ClassInventories[i].TextLife.color = Color.green;
            i++;
        }

        // The description panel stays visible if any item is held or the item-found canvas is
        // open, so a found item can be described even with empty bags.
        if (ItemCount <= 0 && !MainGameplayUI.Instance.CanvasItemFound.gameObject.activeSelf)
            DescriptionPanel.SetActive(false);
        else
            DescriptionPanel.SetActive(true);



        EventSpecialEffect effect = MainGameplay.Instance.GetEventSpecialEffect();
        // The curse or blessing icon only appears when the canvas is not opened for a found item
        // and an event effect exists.
        if(itemFound || effect == null) SpecialEffectIcon.gameObject.SetActive(false);
        else
        {
            SpecialEffectIcon.gameObject.SetActive(true);
            if (effect.IsBenediction()) SpecialEffectIcon.sprite = BlessingIcon;
            else SpecialEffectIcon.sprite = CurseIcon;
        }
    }

    internal ClassInventoryUI GetClassInventoryUI(HeroClass heroClass)
    {
        foreach (var inventory in ClassInventories)
        {
            if(inventory.Class == heroClass) return inventory;
        }
        return null;
    }

    /// <summary>
    /// Looks for the first slot whose item's HeroItem tag matches itemToReplace. It puts a new view
    /// of newItem there and moves the change into that class's group data. Only the first match is
    /// replaced, and nothing changes if there is no match.
    /// </summary>
    internal void ReplaceItem(HeroItem itemToReplace, HeroItem newItem)
    {
        foreach (var inventory in ClassInventories)
        {
            foreach (var slot in inventory.Slots)
            {
                if(slot.HasItem())
                {
                    HeroItem itemInfo = slot.Item.Tag as HeroItem;
                    if(itemToReplace == itemInfo)
                    {
                        DragItem dragItem = slot.Item;
                        slot.RemoveItem(dragItem);
                        // The old view is removed from the slot before it is destroyed, so the
                        // slot is empty when SetItem runs.
                        Destroy(dragItem.gameObject);
                        slot.SetItem(MainGameplayUI.Instance.CanvasItemFound.CreateItemView(newItem));
                        PlayerGameplay.Instance.GroupInstances[inventory.Class].RemoveItem(itemToReplace);
                        PlayerGameplay.Instance.GroupInstances[inventory.Class].AddItem(newItem);
                        return;
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        BagIcon.sprite = BagOpen;
    }

    /// <summary>
    /// Closing the inventory also hides the selection marker that CanvasItemFound placed over a
    /// selected item.
    /// </summary>
    void OnDisable()
    {
        BagIcon.sprite = BagClosed; 
        MainGameplayUI.Instance.CanvasItemFound.SelectedSprite.gameObject.SetActive(false);
    }
}
