/*
 * Fills a class card from ClassData: a range label chosen from two translation keys, damage and
 * max life as numbers, the translated spell description and name, and the class's default sprite
 * when an image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClassDescriptionUI : MonoBehaviour
{
    public TextMeshProUGUI NameText;
    public Image ClassImage;
    public TextMeshProUGUI SpellText;
    public TextMeshProUGUI HealthText;
    public TextMeshProUGUI AttackText;
    public TextMeshProUGUI RangeText;

    public void Initialize(ClassData classData)
    {
        string test = string.Empty;
        // Only a range of exactly 0 uses CLASS_RANGE_0. Any other value, including a negative one,
        // uses CLASS_RANGE_1.
        if (classData.Range == 0)
        {
            test += TranslationBase.Instance.GetTranslationFor("CLASS_RANGE_0");
        }
        else
        {
            test += TranslationBase.Instance.GetTranslationFor("CLASS_RANGE_1");
        }

        TranslationBase.SetTextAlreadyTranslated(RangeText, test);
        TranslationBase.SetTextAlreadyTranslated(AttackText, classData.Damage.ToString());
        TranslationBase.SetTextAlreadyTranslated(HealthText, classData.LifeMax.ToString());
        TranslationBase.SetTextAlreadyTranslated(SpellText, HeroesTranslation.GetSpellDesc(classData.HeroClass));
        // The name is framed by tildes, for example "~ Name ~".
        TranslationBase.SetTextAlreadyTranslated(NameText, "~ " + HeroesTranslation.GetClassName(classData.HeroClass) + " ~");

        // ClassImage is optional, so cards without an image still fill their texts.
        if(ClassImage != null)
        {
            ClassImage.sprite = HeroInformations.Instance.GetDefaultSprite(classData.HeroClass);
        }
    }
}
