using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop node: swaps to the shop background and waits while the shop canvas reports Waiting.
/// </summary>
class ShopGameEvent : BaseGameEvent
{
    private CanvasShop m_canvasShop;
    private GameHistoryManager m_manager;

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.Shop;
        }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        MainGameplay.Instance.Background.SetActive(false);
        MainGameplay.Instance.BackgroundShop.SetActive(true);

        m_manager = manager;

        GameObject gameobject  = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasMessageShop);
        m_canvasShop = gameobject.GetComponentInChildren<CanvasShop>();
        // The close callback is set before Initialize, so a close during initialization still
        // reaches OnShopHide.
        m_canvasShop.OnClose = OnShopHide;
        m_canvasShop.Initialize();

        while (m_canvasShop.Waiting) {
            yield return new WaitForEndOfFrame();
        }
        // The shop canvas is cleared when the player moves to the next location.
        MainGameplayUI.Instance.SetOnNextLocation(m_canvasShop.Clear);
    }

    private void OnShopHide()
    {
        MainGameplay.Instance.StartCoroutine(ShowItems());
    }

    /// <summary>
    /// Hands the items bought during this visit over one at a time through the item found canvas,
    /// as fight rewards are. The shop canvas's own continue button then leads on, as the tavern's
    /// does.
    /// </summary>
    private IEnumerator ShowItems()
    {
        // Copied because ReOpen clears the shop's list for the next visit.
        List<HeroItem> items = new List<HeroItem>(m_canvasShop.ItemsBought);

        foreach (HeroItem item in items)
        {
            m_manager.ShowItemWon(item);
            while (MainGameplayUI.Instance.CanvasItemFoundVisible())
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Restores the main background hidden in Start.
    /// </summary>
    public override void OnExit()
    {
        MainGameplay.Instance.Background.SetActive(true);
        MainGameplay.Instance.BackgroundShop.SetActive(false);
    }
}
