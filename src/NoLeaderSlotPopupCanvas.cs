using TMPro;
using UnityEngine;

/// <summary>
/// Popup shown when no leader slot is free; it destroys itself on any choice.
/// </summary>
public class NoLeaderSlotPopupCanvas : MonoBehaviour
{
    public GameObject           ButtonBuy;
    public TextMeshProUGUI      TextNoSlots;
    public TextMeshProUGUI      TextBuySlot;
    public TextMeshProUGUI      TextGemPrice;

    public void                 Start()
    {
        TranslationBase.SetText(TextNoSlots, "SHOP_POPUP_NO_EMPTY_SLOT", string.Empty);
        TranslationBase.SetText(TextBuySlot, "UNLOCK", string.Empty);

        // The buy button only appears while a slot can still be bought.
        ButtonBuy.SetActive(PlayerGameplay.Instance.SlotAvailableToBuy());
        TextGemPrice.text = SlotPrice.ToString();
    }

    /// <summary>
    /// The player starts with 5 slots and each purchase adds 5, so the number of slots already
    /// bought is (LeaderSlots - 5) / 5; each one raises the price by the incremental price.
    /// </summary>
    private int                 SlotPrice
    {
        get
        {
            GameplayDatas datas = MainMenuScene.Instance.Datas;
            return datas.LeaderSlotBasePrice + datas.LeaderSlotIncrementalPrice * ((PlayerGameplay.Instance.LeaderSlots - 5) / 5);
        }
    }

    /// <summary>
    /// Buys the next slots for gems; with too few gems the shop's not-enough-gems message is shown
    /// instead.
    /// </summary>
    public void                 OnClicBuySlot()
    {
        int price = SlotPrice;
        if (PlayerGameplay.Instance.Gems < price)
        {
            MainMenuScene.ShowConfirmationPanel("SHOP_POPUP_NOT_ENOUGH_GEM", false);
        }
        else
        {
            PlayerGameplay.Instance.AddLeaderSlot();
            PlayerGameplay.Instance.RemoveGems(price);
        }
        Hide();
    }

    public void                 OnClickGoToLeader()
    {
        MainMenuScene.Instance.OnClickShowLeader();
        Hide();
    }

    public void                 Hide()
    {
        Destroy(gameObject);
    }
}
