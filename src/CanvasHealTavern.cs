/*
 * Runs the tavern rest prompt. Initialize shows the panel, clears old button listeners, fills in
 * the translated texts and the fixed price and heal labels, and wires both buttons. Either button
 * first destroys the panel, then runs its optional callback. Listeners are removed before adding,
 * so calling Initialize again on the same panel does not stack callbacks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CanvasHealTavern : MonoBehaviour
{
    public TextMeshProUGUI Description;
    public TextMeshProUGUI TextHeal;
    public TextMeshProUGUI TextPrice;
    public Button YesButton;
    public TextMeshProUGUI YesText;
    public Button NoButton;
    public TextMeshProUGUI NoText;

    public void Initialize(UnityEngine.Events.UnityAction yesAction = null, UnityEngine.Events.UnityAction noAction = null)
    {
        Show();
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        YesButton.onClick.RemoveAllListeners();
        NoButton.onClick.RemoveAllListeners();        
        TranslationBase.SetText(YesText, "YES");
        TranslationBase.SetText(NoText, "NO");
        TranslationBase.SetText(Description, "TAVERN_REST_DESC");
        // The price and heal labels are literal strings, so they are shown as they are and not
        // looked up as translation keys.
        TranslationBase.SetTextAlreadyTranslated(TextPrice, "- 15");
        TranslationBase.SetTextAlreadyTranslated(TextHeal, "+ 40");
        // Hide is added before the caller's action, so on click the panel's Destroy is requested
        // first; Unity carries it out at the end of the frame, so the callback still runs.
        YesButton.onClick.AddListener(Hide);
        NoButton.onClick.AddListener(Hide);
        if (yesAction != null) YesButton.onClick.AddListener(yesAction);
        if (noAction != null) NoButton.onClick.AddListener(noAction);
    }
    public void Show() => gameObject.SetActive(true);
    /// <summary>
    /// Destroys the object rather than deactivating it, so a panel that has been hidden cannot be
    /// shown again.
    /// </summary>
    public void Hide() => Destroy(gameObject);

}
