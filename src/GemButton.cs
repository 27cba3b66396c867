/*
 * Drives one gem pack entry in the shop. Initialize fills its translated texts and the store's
 * localized price, and OnClickBuy starts a purchase of the GemsPack product ID. A successful
 * purchase adds GemsToGive gems, while SetInteractable greys out the listed graphics and disables
 * the buy button together.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class GemButton : MonoBehaviour
{
    public ActorViewUIStandAlone GemIcon;
    public TextMeshProUGUI TextDesc;
    public TextMeshProUGUI TextAmount;
    public TextMeshProUGUI TextPrice;
    public Button ButtonBuy;
    public List<Graphic> Elements;

    public int GemsToGive;
    public string GemsPack;

    public void Initialize(int index)
    {
        TranslationBase.SetText(TextDesc, "GEM_BUTTON_" + index + "_DESC");
        TranslationBase.SetText(TextAmount, "GEM_BUTTON_AMOUNT", string.Empty, GemsToGive);
        Product product = PurchaseManager.Instance.GetProduct(GemsPack);
        // A product that PurchaseManager does not return shows "-" as its price.
        TextPrice.text = product != null ? product.metadata.localizedPriceString : "-";
    }

    /// <summary>
    /// Editor context menu action that fills the references from child objects by name; TextPrice
    /// sits under the buy button.
    /// </summary>
    [ContextMenu("GetComponents")]
    public void GetComponent()
    {
        GemIcon = transform.Find("ImageGem").GetComponent<ActorViewUIStandAlone>();
        ButtonBuy = transform.Find("Button").GetComponent<Button>();
        TextDesc = transform.Find("TextDescription").GetComponent<TextMeshProUGUI>();
        TextAmount = transform.Find("TextAmount").GetComponent<TextMeshProUGUI>();
        TextPrice = ButtonBuy.transform.Find("TextPrice").GetComponent<TextMeshProUGUI>();
    }

    public void SetInteractable(bool state)
    {
        Color color = Color.white;

        if (!state)
        {
            color = Color.gray;
        }

        foreach (var elem in Elements)
        {
            // Null entries in Elements are skipped.
            if (elem != null)
            {
                elem.color = color;
            }
        }

        ButtonBuy.interactable = state;
    }

    public void Shine()
    {
        GemIcon.PlayAction("Shine", false);
    }

    public void OnClickBuy()
    {
        PurchaseManager.Instance.BuyProductID(GemsPack, BuySuccess, BuyFailed);
    }


    private void BuySuccess(PurchaseEventArgs obj)
    {
        PlayerGameplay.Instance.AddGems(GemsToGive, true);
    }
    
    /// <summary>
    /// A failed purchase is only logged; no gems or UI state change.
    /// </summary>
    private void BuyFailed(Product arg1, PurchaseFailureReason arg2)
    {
        Debug.Log("Fail product " + arg1);       
    }
}
