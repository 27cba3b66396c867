/*
 * Runs a modal dialog that asks either yes/no or a single OK. Each Initialize variant shows the
 * dialog, shows only its own buttons, clears their old listeners and adds Hide before the caller's
 * action. Because Unity destroys objects at the end of the frame, the caller's action still runs
 * after Hide in the same click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasConfirmation : MonoBehaviour
{
    public TextMeshProUGUI Description;

    public Button YesButton;
    public TextMeshProUGUI YesText;

    public Button NoButton;
    public TextMeshProUGUI NoText;

    public Button OkButton;
    public TextMeshProUGUI OkText;

    public TextMeshProUGUI AdditionalText;

    /// <summary>
    /// The description is a translation key; null actions leave the button closing the dialog only.
    /// OkButton may be unassigned for this variant.
    /// </summary>
    public void Initialize(string description, UnityEngine.Events.UnityAction yesAction, UnityEngine.Events.UnityAction noAction)
    {
        Show();
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        if(OkButton != null)
        {
            OkButton.gameObject.SetActive(false);
        }

        YesButton.onClick.RemoveAllListeners();
        NoButton.onClick.RemoveAllListeners();

        TranslationBase.SetText(YesText, "YES");
        TranslationBase.SetText(NoText, "NO");

        TranslationBase.SetText(Description, description);

        YesButton.onClick.AddListener(Hide);
        NoButton.onClick.AddListener(Hide);
        if(yesAction != null)
        {
            YesButton.onClick.AddListener(yesAction);
        }
        if(noAction != null)
        {
            NoButton.onClick.AddListener(noAction);
        }
    }
   /// <summary>
   /// Text is shown as given, with no translation lookup.
   /// </summary>
   public void SetAdditionalText(string text)
   {
        TranslationBase.SetTextAlreadyTranslated(AdditionalText, text);
   }

    /// <summary>
    /// Requires OkButton to be assigned; the OK label uses the RETURN key.
    /// </summary>
    public void InitializeOk(string description, UnityEngine.Events.UnityAction okAction)
    {
        Show();
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
        OkButton.gameObject.SetActive(true);

        TranslationBase.SetText(Description, description);
        TranslationBase.SetText(OkText, "RETURN");

        OkButton.onClick.RemoveAllListeners();
        NoButton.onClick.RemoveAllListeners();

        OkButton.onClick.AddListener(Hide);
        if (okAction != null)
        {
            OkButton.onClick.AddListener(okAction);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_TextBox_slide_01");
    }

    /// <summary>
    /// Destroys the dialog rather than deactivating it, so each instance is used only once.
    /// </summary>
    public void Hide()
    {
        Destroy(gameObject);
    }
}
