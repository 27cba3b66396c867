/*
 * Shop entry for one item. Initialize stores the item and buy callback, and prices the item from
 * its power and relic flag. It shows the item's sprite and translated texts, or placeholders when
 * items are unknown. It also hides the sold-out badge and applies the relic background. OnClick
 * calls the buy callback at most once, and only when gold covers the price. AnimSoldOut pops the
 * badge in.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    public TextMeshProUGUI  TextPrice;
    public TextMeshProUGUI  TextDescription;
    public TextMeshProUGUI  TextTitle;
    public TextMeshProUGUI  TextRelic;
    public Image            ImageItem;
    public Image            Background;
    public CanvasGroup      SoldOut;
    public Sprite           RelicBackground;
    public Sprite           RelicBackgroundDown;
    public Button           ButtonComponent;

    int                     m_price;
    HeroItem                m_item;
    Action<HeroItem, ShopButton>       m_buyAction;
    bool                    m_bought;

    public void             Initialize(HeroItem item, Action<HeroItem, ShopButton> buyAction)
    {
        m_item = item;
        m_buyAction = buyAction;
        
        m_price = ItemsManager.Instance.GetItemPrice(item.GetDescription().Power, item.GetDescription().IsRelic);
        TextPrice.text = m_price.ToString();

        // When items are unknown the price still shows; only the picture and texts are hidden.
        if (MainGameplay.Instance.ItemsUnknown)
        {
            ImageItem.sprite = MainGameplay.Instance.Datas.ItemUnknownSprite;
            TranslationBase.SetText(TextDescription, "??????");
            TranslationBase.SetText(TextTitle, "??????");
        }
        else
        {
            ImageItem.sprite = item.GetDescription().Sprite;
            TranslationBase.SetText(TextTitle, "ITEM_" + item.ID + "_NAME");
            TranslationBase.SetText(TextDescription, "ITEM_" + item.ID + "_DESC");
        }

        if (SoldOut != null)
            SoldOut.gameObject.SetActive(false);

        if (item.IsRelic)
        {
            Background.sprite = RelicBackground;
            TranslationBase.SetText(TextRelic, "Relic");

            if (ButtonComponent != null)
            {
                // A fresh SpriteState sets only the pressed sprite, so the button's other state
                // sprites become empty.
                SpriteState spriteState = new SpriteState();
                {
                    spriteState.pressedSprite = RelicBackgroundDown;
                    ButtonComponent.spriteState = spriteState;
                }
            }
        }
    }

    public void OnClick()
    {
        // This check comes before the bought flag, so a click with too little gold leaves the item
        // still buyable later.
        if (m_price > PlayerGameplay.Instance.Gold)
            return;

        if (m_buyAction != null && !m_bought)
        {
            m_buyAction(m_item, this);

            AnalyticsTool.BuyItem(m_item.ID);

            m_bought = true;
        }
    }
    
    internal void           AnimSoldOut()
    {
        if (SoldOut == null)
            return;
        SoldOut.gameObject.SetActive(true);
        Vector3 originalScale = SoldOut.transform.localScale;
        // The badge starts at double size and shrinks to its original scale in 0.2 s, while fading
        // to full opacity in 0.1 s.
        SoldOut.transform.localScale = new Vector3(2, 2, 2);
        LeanTween.scale(SoldOut.gameObject, originalScale, 0.2f).setEaseInSine();
        LeanTween.alphaCanvas(SoldOut, 1, 0.1f).setEaseOutCirc();

        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_SoldOut_Panel_apparition_01");
    }
}
