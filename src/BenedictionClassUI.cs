/*
 * Drives one option card on the fountain choice screen, which can show a class to recruit, an item
 * upgrade or a blessing. Each Initialize overload sets a translated title, activates its own panel
 * and hides the other two, so the last overload called decides what the card shows. When there is
 * nothing to offer, the overload hides its images and calls Disable, which darkens the card and
 * turns off its button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BenedictionClassUI : MonoBehaviour
{
    [Header("Common")]
    [Space(5)]
    public TextMeshProUGUI Title;
    public Button ButtonComponent;

    [Header("Item")]
    [Space(5)]
    public GameObject ItemPanel;
    public Image ItemBase;
    public Image ItemUpgrade;
    public Image ItemArrow;

    [Header("Class")]
    [Space(5)]
    public GameObject ClassPanel;
    public Image ImageClass;
    public Image ImagePlus;

    [Header("Blessing")]
    [Space(5)]
    public GameObject BlessingPanel;
    public TextMeshProUGUI TextBlessingDesc;

    /// <summary>
    /// Shows the class panel with the default sprite for the class; HeroClass.None hides the class
    /// and plus images and disables the card.
    /// </summary>
    internal void Initialize(HeroClass heroClass)
    {
        TranslationBase.SetText(Title, "FOUNTAIN_HERO");
        ClassPanel.SetActive(true);
        ItemPanel.SetActive(false);
        BlessingPanel.SetActive(false);

        if (heroClass == HeroClass.None)
        {
            ImageClass.gameObject.SetActive(false);
            ImagePlus.gameObject.SetActive(false);
            Disable();
        }
        else
        {
            ImageClass.sprite = HeroInformations.Instance.GetDefaultSprite(heroClass);
        }
    }

    /// <summary>
    /// Shows the item panel with the current and upgraded item; if either is null both icons and
    /// the arrow are hidden and the card is disabled.
    /// </summary>
    internal void Initialize(HeroItem item, HeroItem upgradedItem)
    {
        TranslationBase.SetText(Title, "FOUNTAIN_ITEM");
        ItemPanel.SetActive(true);
        ClassPanel.SetActive(false);
        BlessingPanel.SetActive(false);

        if (item == null || upgradedItem == null)
        {
            ItemBase.gameObject.SetActive(false);
            ItemUpgrade.gameObject.SetActive(false);
            ItemArrow.gameObject.SetActive(false);
            Disable();
        }
        else
        {
            // While items are unknown, both icons use the same unknown sprite, so the card hides
            // which item is upgraded into which.
            if (MainGameplay.Instance.ItemsUnknown)
            {
                ItemBase.sprite = MainGameplay.Instance.Datas.ItemUnknownSprite;
                ItemUpgrade.sprite = MainGameplay.Instance.Datas.ItemUnknownSprite;
            }
            else
            {
                ItemBase.sprite = item.GetDescription().Sprite;
                ItemUpgrade.sprite = upgradedItem.GetDescription().Sprite;
            }
        }
    }

    /// <summary>
    /// The effect only chooses the description: a current benediction is lengthened, any other
    /// current effect is treated as a curse to remove, and null means a new blessing is gained.
    /// </summary>
    internal void Initialize(EventSpecialEffect specialEffect)
    {
        TranslationBase.SetText(Title, "FOUNTAIN_BLESSING");
        BlessingPanel.SetActive(true);
        ClassPanel.SetActive(false);
        ItemPanel.SetActive(false);

        if (specialEffect != null)
        {
            if (specialEffect.IsBenediction())
            {
                TranslationBase.SetText(TextBlessingDesc, "FOUNTAIN_LONGER_BLESSING");
            }
            else
            {
                TranslationBase.SetText(TextBlessingDesc, "FOUNTAIN_REMOVE_CURSE");
            }
        }
        else
        {
            TranslationBase.SetText(TextBlessingDesc, "FOUNTAIN_GAIN_BLESSING");
        }
    }

    /// <summary>
    /// Darkens the card's UI text and graphics and makes the button non-interactable, so the player
    /// can see the option but cannot choose it.
    /// </summary>
    internal void Disable()
    {
        GraphicsTool.DarkenUITextBlack(gameObject);
        ButtonComponent.interactable = false;
    }
}
