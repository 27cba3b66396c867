/*
 * Tutorial dialog box. ShowMessage resets the state and starts a coroutine that types the text out
 * one character at a time, skipping rich-text tags. OnClick first completes the text, and a later
 * click sets Clicked; both states are exposed through Clicked and TextDisplayed. Hide stops the
 * typing, fades the canvas group out and destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CanvasTutoMessage : MonoBehaviour
{
    public Image GuardImage;
    public TextMeshProUGUI Text;
    public Transform ParentHand;
    public Sprite[] GuardExpressions;
    public CanvasGroup CanvasGroup;
    public GameObject LittleArrow;

    private string m_textToDisplay;
    private float m_textSpeed = 0.025f;

    private Coroutine m_coroutine;
    private int m_currentIndex;
    private bool m_clickToDestroy;
    private bool m_clicked;

    private GameObject m_handTuto;

    public bool ClickToDestroy
    {
        get { return m_clickToDestroy; }
    }

    public bool Clicked
    {
        get { return m_clicked; }
    }

    public void ShowMessage(string text, bool clickToDestroy)
    {
        if(m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }

        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Tuto_DialogBox_apparition_01");

        m_clickToDestroy = clickToDestroy;
        m_clicked = false;
        LittleArrow.SetActive(m_clickToDestroy);
        m_textToDisplay = text;
        // The index is one-based: it counts the characters shown, so the first step displays one
        // character.
        m_currentIndex = 1;
        Text.text = string.Empty;

        ShowGuard();

        m_coroutine = StartCoroutine(ShowText());
    }

    private IEnumerator ShowText()
    {
        // Text that needs conversion is shown whole at once, and the index is moved to the end so
        // that the next click counts as the confirming click.
        if(TranslationBase.Instance.NeedConvertion())
        {
            TranslationBase.SetTextAlreadyTranslated(Text, m_textToDisplay);
            m_currentIndex = m_textToDisplay.Length;

            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            int state = 0;
            while (m_currentIndex <= m_textToDisplay.Length)
            {
                // For "a<b>c": 'a' is shown; '<' raises state to 1; 'b' is skipped while state is
                // 1; '>' raises it to 2 and the reset below returns it to 0; then 'c' shows the
                // whole string. Tag characters add no delay.
                if (!IsMarkup(ref state, m_textToDisplay[m_currentIndex - 1]) && state == 0)
                {
                    // The hidden tail is padded with spaces, so the string keeps its full length
                    // while it types.
                    Text.text = m_textToDisplay.Substring(0, m_currentIndex) + new string(' ', m_textToDisplay.Length - m_currentIndex);

                    yield return new WaitForSeconds(m_textSpeed);
                }

                m_currentIndex++;

                if (state > 1)
                {
                    state = 0;
                }
            }
        }

        // Reached only when typing ends on its own, because OnClick stops the coroutine first.
        m_clicked = false;
    }

    private bool IsMarkup(ref int state, char currentChar)
    {
        if (currentChar == '<' || currentChar == '>')
        {
            state++;

            return true;
        }

        return false;
    }

    public void SetExpression(GuardExpression state)
    {
        // The enum's integer value indexes GuardExpressions, so the array order must match the
        // enum.
        GuardImage.sprite = GuardExpressions[(int) state];
    }

    internal void ShowGuard()
    {
        GuardImage.gameObject.SetActive(true);
    }

    internal void HideGuard()
    {
        GuardImage.gameObject.SetActive(false);
    }

    internal void Hide()
    {
        if(m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }

        // Runs as a separate coroutine, so the fade completes even though the typing coroutine was
        // stopped.
        StartCoroutine(FadeAndDestroy());
    }

    private IEnumerator FadeAndDestroy()
    {
        LeanTween.alphaCanvas(CanvasGroup, 0f, 0.25f);

        yield return new WaitForSeconds(0.25f);

        Destroy(gameObject);
    }

    public void OnClick()
    {
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }

        // The check reads the index before it is forced to the end, so a click during typing only
        // completes the text.
        if (m_currentIndex >= m_textToDisplay.Length)
        {
            m_clicked = true;
        }

        m_currentIndex = m_textToDisplay.Length;
        Text.text = m_textToDisplay;
    }

    public bool TextDisplayed()
    {
        return m_currentIndex >= m_textToDisplay.Length;
    }
}
