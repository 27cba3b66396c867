/*
 * Runs a fountain visit. It opens a benediction canvas offering one hero class to add and one item
 * to upgrade, both drawn at random, then waits until that canvas is gone before moving to the next
 * location. The menu flag is set for the whole time the canvas is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

class FountainGameEvent : BaseGameEvent
{
    private CanvasChooseBenediction m_chooseBenedictionCanvas;
    
    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.Foutain;
        }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {

        MainGameplayUI.Instance.SetIsMenu(true);
        GameObject foutainChoiceObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasChooseBenediction);
        m_chooseBenedictionCanvas = foutainChoiceObject.GetComponentInChildren<CanvasChooseBenediction>();

        SoundsManager.PlayMusic(MusicListManager.Instance.MusicFountain);

        m_chooseBenedictionCanvas.Initialize(GetClassToAdd(), GetItemToUpgrade());

        // A destroyed Unity object compares equal to null, so this loop ends once the canvas
        // component is destroyed.
        while (m_chooseBenedictionCanvas != null) {
            yield return new WaitForEndOfFrame();
        }
         
        MainGameplayUI.Instance.SetIsMenu(false);

        manager.ShowNextLocation();
    }

    public HeroClass GetClassToAdd()
    {
        List<HeroClass> list = new List<HeroClass>();

        foreach (HeroClass item in PlayerGameplay.Instance.Composition.Classes) {
            // Skips None and any class whose hero count has reached HeroPerClassMax. For example,
            // with classes A, B and None, a max of 2 and two A heroes, only B can be picked.
            if (GameplayTools.GetHeroCount(item) >= MainGameplay.Instance.Datas.HeroPerClassMax || item == HeroClass.None) {
                continue;
            }

            list.Add(item);
        }
        
        HeroClass newClass = HeroClass.None;
        if (list.Count != 0) {
            // Random.Range with int bounds excludes the upper bound, so each listed entry can be
            // picked. A class listed twice is twice as likely.
            newClass = list[UnityEngine.Random.Range(0, list.Count)];
        }

        return newClass;
    }

    private HeroItem GetItemToUpgrade()
    {
        List<HeroItem> items = new List<HeroItem>();
        // Pools the items of every group, so an item appears once for each group that holds it.
        foreach (KeyValuePair<HeroClass, GroupInstance> instance in PlayerGameplay.Instance.GroupInstances) {
            items.AddRange(instance.Value.GetItems());
        }
        List<HeroItem> upgradableItems = new List<HeroItem>();

        foreach (HeroItem item in items) {
            if (CanBeUpgraded(item)) {
                upgradableItems.Add(item);
            }
        }
        foreach (var item in upgradableItems) {
            UnityEngine.Debug.Log(item.Name);
        }
        if (upgradableItems.Count != 0) {
            return upgradableItems[UnityEngine.Random.Range(0, upgradableItems.Count)];
        }
        // Null means no item can be upgraded.
        return null;
    }

    private bool CanBeUpgraded(HeroItem item)
    {
        HeroItem upgradedItem = null;
        // Looks at the next three IDs only. For ID 40 it checks 41, 42 and 43, and stops at the
        // first one that exists with the same description Type.
        for (int i = 1; i < 4; i++) {
            upgradedItem = ItemsManager.Instance.GetItem(item.ID + i);
            if (upgradedItem != null &&
                item.GetDescription().Type == upgradedItem.GetDescription().Type) {
                return true;
            }
        }

        return false;
    }

}
