/*
 * Fades this object's CanvasGroup from transparent to opaque over 0.25 s on Start. Kill fades it
 * back out over 0.25 s, then destroys the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class Highlight : MonoBehaviour
{
    private CanvasGroup m_canvasGroup;

    private void Start()
    {
        m_canvasGroup = GetComponent<CanvasGroup>();
        m_canvasGroup.alpha = 0f;
        LeanTween.alphaCanvas(m_canvasGroup, 1f, 0.25f);
    }

    public void Kill()
    {
        StartCoroutine(InternalKill());
    }

    private IEnumerator InternalKill()
    {
        LeanTween.alphaCanvas(m_canvasGroup, 0f, 0.25f);
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
}
