/*
 * On Start, fills the label from TranslationKey through TranslationBase.SetText.
 */
using TMPro;
using UnityEngine;

public class TextTranslator : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public string TranslationKey;
    void Start()
    {
        TranslationBase.SetText(Text, TranslationKey);
    }
}
