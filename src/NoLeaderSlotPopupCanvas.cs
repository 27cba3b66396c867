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
    }

    public void                 OnClicBuySlot()
    {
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
