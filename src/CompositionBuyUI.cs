using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompositionBuyUI : CompositionUI
{
    public Text TextCost;
    public GameObject Available;

    private bool m_bought;

    /// <summary>
    /// Shows the composition and its gem price; the shop's callback runs once a purchase is made.
    /// </summary>
    public override void Initialize(Action<CompositionInformation, Transform> actionClick, CompositionInformation infos)
    {
        base.Initialize(actionClick, infos);
        TextCost.text = infos.Price.ToString();
    }

    /// <summary>
    /// Hides the price and buy state of a composition the player already owns.
    /// </summary>
    public void SetBought()
    {
        m_bought = true;
        Available.SetActive(false);
    }

    /// <summary>
    /// Unlocks the composition for its price in gems; with too few gems nothing happens. The
    /// unlock is listed before the gems are removed, so the global save RemoveGems writes holds both.
    /// </summary>
    public override void Click()
    {
        if (m_bought || PlayerGameplay.Instance.Gems < m_composition.Price)
            return;

        PlayerGameplay.Instance.CompositionsUnlocked.Add(m_composition.ID);
        PlayerGameplay.Instance.RemoveGems(m_composition.Price);
        SetBought();
        base.Click();
    }
}
