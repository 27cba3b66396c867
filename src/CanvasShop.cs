/*
 * Runs the item shop. Initialize rolls a set of three items by rarity and sets up three
 * ShopButtons that report purchases to OnBuy. OnBuy checks gold, applies any sale discount, and
 * records the item in ItemsBought. Waiting is true while the browse canvas is open, and
 * BrowseActiveState locks the open and team buttons during that time; Quit reverses this and calls
 * OnClose.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasShop : MonoBehaviour
{

    public ShopButton[] ShopButtons;
    [HideInInspector]
    public List<HeroItem> ItemsBought;
    public GameObject Parent;
    public Button ButtonAd;
    public TextMeshProUGUI TextAdReward;
    public GameObject BrowseCanvas;
    public CanvasGroup OpenButton;
    public bool Waiting;
    public Action OnClose;
    /// <summary>
    /// each time you call this method, it refresh the diplay
    /// </summary>
    public void Initialize()
    {
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Shop_panel_apparition_01");
        Waiting = true;
        BrowseActiveState(false);
        ItemsBought = new List<HeroItem>();

        List<HeroItem> shopLeft = GetShopDisposition();
        // Reads exactly three items, so the roll must return three for buttons 0 to 2.
        for(int i = 0; i < 3;i++)
        {
            AnalyticsTool.ShowItem(shopLeft[i].ID);
            ShopButtons[i].Initialize(shopLeft[i], OnBuy);
        }

        TextAdReward.text = string.Format("+{0}  <sprite=4>", MainGameplay.Instance.Datas.GetGoldTavern());
    }
    public void OnBuy(HeroItem item, ShopButton shopButton)
    {
        if (shopButton.SoldOut.gameObject.activeSelf)
            return;

        // The achievement fails as soon as an item that is not sold out is clicked, even if the
        // gold check below then rejects the purchase.
        AchievementsManager.Instance.FailAchievement(AchievementType.DontBuyItem);
        int cost = ItemsManager.Instance.GetItemPrice(item.GetDescription().Power, item.GetDescription().IsRelic);
        if (MainGameplay.Instance.Sales)
            cost = cost - (cost * (int)MainGameplay.Instance.SalesValue) / 100;
        if (PlayerGameplay.Instance.Gold < cost)
            return;
        
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Item_buy_01");
        GameTools.ShowPiecesFeedback(MainGameplayUI.Instance.TextGold.transform, MainGameplayUI.Instance.TransformGoldImage.transform.position, shopButton.TextPrice.transform.position, new Vector3(1f, 0f, 0f), cost, false);
        shopButton.AnimSoldOut();
        ItemsBought.Add(item);
        // The coin animation starts before the gold is removed, and the item is marked sold out so
        // a second click returns early.
        PlayerGameplay.Instance.RemoveGold(cost,true);
    }

    public void ReOpen()
    {
        BrowseCanvas.SetActive(true);
        BrowseActiveState(false);
        // Clears what was bought during the last browse; Initialize makes a new list instead.
        ItemsBought.Clear();
    }

    public void OnClickContinue()
    {
        MainGameplay.Instance.GameHistory.SaveRunAndGlobal();
        MainGameplayUI.Instance.ClickNextLocation();
    }

    public void Quit()
    {
        Waiting = false;
        BrowseCanvas.SetActive(false);
        BrowseActiveState(true);
        if (OnClose != null) OnClose();
    }


    /// <summary>
    /// Hides and shows the open button through its CanvasGroup alpha, interactable and raycast
    /// settings, and locks the team button along with it.
    /// </summary>
    public void BrowseActiveState(bool state)
    {
        OpenButton.alpha = state ? 1 : 0;
        OpenButton.interactable = state;
        OpenButton.blocksRaycasts = state;
        MainGameplayUI.Instance.ButtonTeam.interactable = state;
    }

    public void Clear()
    {
        MainGameplayUI.Instance.ClearOnNextLocation();
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Rolls a value from 0 to 100 and walks down bands taken from the top, each as wide as its
    /// Datas weight. For example, with CommonCommonRare = 40 and CommonRareRare = 30, a roll of 70
    /// is above 60 and gives common, common and rare. A roll of 50 falls in the next band, above
    /// 30, and gives common, rare and rare. A roll below all five bands returns an empty list.
    /// </summary>
    private List<HeroItem> GetShopDisposition()
    {
        List<HeroItem> shopItems = new List<HeroItem>();
        float random = UnityEngine.Random.Range(0f, 100f);
        float threshold = 100f;
        if (random >  threshold - MainGameplay.Instance.Datas.CommonCommonRare)
        {
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Rare));
            return shopItems;
        }
        threshold -= MainGameplay.Instance.Datas.CommonCommonRare;
        if (random > threshold - MainGameplay.Instance.Datas.CommonRareRare)
        {
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Rare));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Rare));
            return shopItems;
        }
        threshold -= MainGameplay.Instance.Datas.CommonRareRare;
        if (random > threshold - MainGameplay.Instance.Datas.CommonRareEpic)
        {
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Rare));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Epic));
            return shopItems;
        }
        threshold -= MainGameplay.Instance.Datas.CommonRareEpic;
        if (random > threshold - MainGameplay.Instance.Datas.CommonRareLegendary)
        {
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Rare));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Legendary));
            return shopItems;
        }
        threshold -= MainGameplay.Instance.Datas.CommonRareLegendary;
        if (random > threshold - MainGameplay.Instance.Datas.CommonEpicRelic)
        {
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            shopItems.Add(ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Epic));
            // The last band uses a relic in place of a third rarity item.
            shopItems.Add(ItemsManager.Instance.GetRelic());
            return shopItems;
        }
        return shopItems;
    }
  


    public void OnClickAdvert()
    {
        // The button is hidden while the video plays and shown again only if the advert fails.
        ButtonAd.gameObject.SetActive(false);
        AdManager.Instance.ShowRewardedVideo(AdComplete, AdFail, "AdShop");
    }

    private void AdFail()
    {
        ButtonAd.gameObject.SetActive(true);
        MainMenuScene.ShowConfirmationPanel("AD_NOAD", false);
    }
    private void AdComplete()
    {
        // The shop advert grants the tavern gold amount from Datas.
        PlayerGameplay.Instance.AddGold(MainGameplay.Instance.Datas.GetGoldTavern(),true);
    }
}
