/*
 * Runs the fountain screen, where the player picks one of three rewards: upgrade an item, recruit
 * a hero of a given class, or act on the current special effect. Initialize stores the offered
 * class and item, finds the upgraded item and reads the current effect, then sets up one card per
 * option. Each click handler records an analytics event, applies its reward, stores its index as
 * the chosen one and calls Close. Close fades out the other buttons, then the whole canvas, and
 * destroys it; m_closing makes any further click do nothing once closing has begun.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class CanvasChooseBenediction : MonoBehaviour
{
    public CanvasGroup CanvasRoot;
    /// <summary>
    /// Indexed like the choices: 0 item upgrade, 1 recruit, 2 blessing; m_choiceIndex selects the
    /// button that stays visible while the rest fade.
    /// </summary>
    public List<CanvasGroup> CanvasButtons;

    /// <summary>
    /// Must hold at least three cards, in the same order as the choices: item, class, blessing.
    /// </summary>
    public BenedictionClassUI[] UpgradeCapacityUIs;

    public TextMeshProUGUI TextTitle;
    public TextMeshProUGUI TextDesc;

    public MessageState State;
    private bool m_closing = false;

    private int m_choiceIndex;
    private HeroClass m_classToAdd;
    private HeroItem m_itemToUpgrade;
    private HeroItem m_upgradedItem;
    private EventSpecialEffect m_specialEffect;

    /// <summary>
    /// Marks the message closed only if it was still waiting, then starts the fade; a state other
    /// than Waiting is left as it is.
    /// </summary>
    public void Close()
    {
        if(State == MessageState.Waiting)
        {
            State = MessageState.Closed;
        }
        StartCoroutine(CloseRoutine());
    }

    /// <summary>
    /// Timeline: the other buttons fade over 0.2 s, the chosen one stays visible until 0.4 s, the
    /// root fades over 0.3 s, and the object is destroyed at 0.7 s.
    /// </summary>
    private IEnumerator CloseRoutine()
    {
        m_closing = true;
        for (int i = 0; i < CanvasButtons.Count; i++)
        {
            if (i != m_choiceIndex)
            {
                LeanTween.alphaCanvas(CanvasButtons[i], 0, 0.2f);
            }
        }
        yield return new WaitForSeconds(0.4f);
        LeanTween.alphaCanvas(CanvasRoot, 0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
    internal void Initialize(HeroClass classToAdd, HeroItem itemToUpgrade)
    {
        m_classToAdd = classToAdd;
        m_itemToUpgrade = itemToUpgrade;
        m_specialEffect = MainGameplay.Instance.GetEventSpecialEffect();

        // GetUpgradedVersion also stores m_upgradedItem, which OnClickUpgradeItem later uses, so
        // this line must run before any click.
        UpgradeCapacityUIs[0].Initialize(itemToUpgrade, GetUpgradedVersion(itemToUpgrade));
        UpgradeCapacityUIs[1].Initialize(classToAdd);
        UpgradeCapacityUIs[2].Initialize(m_specialEffect);

        TranslationBase.SetText(TextTitle, "FOUNTAIN_NAME");
        TranslationBase.SetText(TextDesc, "FOUNTAIN_DESC");
    }

    /// <summary>
    /// Swaps the base item for its stored upgrade in the inventory and counts the upgrade in the
    /// player's collection.
    /// </summary>
    public void OnClickUpgradeItem()
    {
        if(m_itemToUpgrade == null || m_closing)
        {
            return;
        }

        m_choiceIndex = 0;

        AnalyticsTool.ChooseFountain("ItemUpgrade");
        MainGameplayUI.Instance.CanvasInventory.ReplaceItem(m_itemToUpgrade, m_upgradedItem);
        PlayerGameplay.Instance.IncreaseCollectionItemGetCount(m_upgradedItem.GetDescription());
        Close();
    }

    /// <summary>
    /// Checks the next three item IDs and keeps the last one whose type matches the base item. For
    /// example, for base ID 10 where 11 and 12 share its type, the result is item 12. It returns
    /// null when no match is found or the base item is null.
    /// </summary>
    private HeroItem GetUpgradedVersion(HeroItem baseItem)
    {
        if(baseItem == null)
        {
            return null;
        }
        HeroItem item = null;
        m_upgradedItem = null;
        for (int i = 1; i < 4; i++)
        {
            item = ItemsManager.Instance.GetItem(baseItem.ID + i);
            if(item != null && baseItem.GetDescription().Type == item.GetDescription().Type)
            {
                m_upgradedItem = item;
            }
        }

        return m_upgradedItem;
    }

    /// <summary>
    /// Builds a new hero of the stored class and adds it to the party.
    /// </summary>
    public void OnClickRecruitHero()
    {
        if(m_closing)
        {
            return;
        }
        m_choiceIndex = 1;

        AnalyticsTool.ChooseFountain("RecruitHero");
        HeroInformation createdHero = HeroCreator.Instance.CreateUnit(m_classToAdd);
        MainGameplay.Instance.AddHero(createdHero);
        Close();
    }

    /// <summary>
    /// A current benediction gains 5 more fights, any other current effect is removed, and with no
    /// effect a random benediction starts for 5 fights and its banner is shown.
    /// </summary>
    public void OnClickBlessing()
    {
        if (m_closing)
        {
            return;
        }
        m_choiceIndex = 2;

        AnalyticsTool.ChooseFountain("BlessingChoice");
        if (m_specialEffect != null)
        {
            if (m_specialEffect.IsBenediction())
            {
                AnalyticsTool.ChooseFountain("LengthenBlessing");
                m_specialEffect.RemainingFight += 5;
            }
            else
            {
                AnalyticsTool.ChooseFountain("RemoveCurse");
                MainGameplay.Instance.RemoveSpecialEffect();
            }
        }
        else
        {
            AnalyticsTool.ChooseFountain("GetBlessing");
            EventSpecialEffect newEffect = EventSpecialEffectFactory.GetRandomBenediction();
            MainGameplay.Instance.StartSpecialEffect(newEffect, 5);
            StartCoroutine(MainGameplayUI.Instance.BenedictionUI.Show(newEffect.RemainingFight, (int)newEffect.Type));
        }
        Close();
    }

    public enum MessageState
    {
        Waiting,
        Closed,
    }
}
