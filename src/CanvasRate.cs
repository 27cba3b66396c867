/*
 * Rating prompt: a looping coroutine flashes the star images one after another. Yes opens the
 * store page and records a vote in PlayerPrefs; either button reports to analytics and destroys
 * the prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasRate : MonoBehaviour
{
    private static readonly string PlayerPrefKey = "voted";

    public List<Image> ImageStars;

    private int m_currentIndex;

    private IEnumerator Start()
    {
        while(enabled)
        {
            // Each star is tinted grey and back once, over 0.1 seconds each way.
            LeanTween.color(ImageStars[m_currentIndex].gameObject.GetComponent<RectTransform>(), Color.grey, 0.1f).setLoopPingPong(1);

            yield return new WaitForSeconds(0.1f);

            // The index wraps around, so with 5 stars it runs 0, 1, 2, 3, 4, 0.
            m_currentIndex = ++m_currentIndex % ImageStars.Count;
        }
    }

    public void OnClickYes()
    {
        Application.OpenURL("market://details?id=com.pelnerix.kingcrusher");
        PlayerPrefs.SetInt(PlayerPrefKey, 1);

        AnalyticsTool.RateYes();

        Destroy(gameObject);
    }

    public void OnClickNo()
    {
        AnalyticsTool.RateNo();

        Destroy(gameObject);
    }

    /// <summary>
    /// Only the key's presence counts, and OnClickNo never sets it, so a No answer is not recorded.
    /// </summary>
    public static bool HasVoted()
    {
        return PlayerPrefs.HasKey(PlayerPrefKey);
    }
}
