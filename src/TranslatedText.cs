using UnityEngine.UI;

/// <summary>
/// A Text whose assigned content is always treated as a translation key whenever a TranslationBase
/// exists.
/// </summary>
public class TranslatedText : Text
{
    public string Key;

    /// <summary>
    /// Content set in the editor is looked up again on Start. If the serialized value is already a
    /// translation, it is still looked up as a key once.
    /// </summary>
    protected override void Start()
    {
        if (TranslationBase.Instance != null)
        {
            base.text = TranslationBase.Instance.GetTranslationFor(text);
        }    
    }

    public override string text
    {
        get
        {
            return base.text;
        }
        set
        {
            if (TranslationBase.Instance != null)
            {
                base.text = TranslationBase.Instance.GetTranslationFor(value);
            }
            else
            {
                base.text = value;
            }
        }
    }

    /// <summary>
    /// Fills the {0}-style placeholders of the translated key. It writes to base.text so the result
    /// is not translated again. With no instance, the raw key is shown without formatting.
    /// </summary>
    public void SetTextParameter(string key, params string[] parameters)
    {
        if (TranslationBase.Instance != null)
        {
            base.text = string.Format(TranslationBase.Instance.GetTranslationFor(key, (string[])null), parameters);
        }
        else
        {
            base.text = key;
        }
    }
}
