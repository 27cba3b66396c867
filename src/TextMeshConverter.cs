/*
 * Swaps a TextMeshPro label for a legacy UI Text that takes its place on screen. Convert records
 * the label, runs Snap once to lay the Text over it, copies content and style in SetParams, then
 * hides the label and shows the Text. Snap also moves the converter next to the label and puts
 * both texts under it, so later Convert calls on the same converter only refresh the copied
 * settings.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextMeshConverter : MonoBehaviour
{
    public Text TextUnity;
    TextMeshProUGUI m_textMesh;
    /// <summary>
    /// Set by the first Snap so layout is copied once per converter; later calls leave the Text
    /// where it was placed.
    /// </summary>
    bool _alreadySnap;

    public void Convert(TextMeshProUGUI textMesh, Text textUnity)
    {
        this.TextUnity = textUnity;
        Convert(textMesh);
    }

    public void Convert(TextMeshProUGUI textMesh)
    {
        // ConvertTextIfNeeded finds an existing converter because the label's parent name starts
        // with TextConverter, so this rename lets a label be converted again without a new
        // instance.
        name = "TextConverter";
        m_textMesh = textMesh;
        Snap();
        SetParams();
        m_textMesh.gameObject.SetActive(false);
        TextUnity.gameObject.SetActive(true);
    }

    public void Snap()
    {
        if (_alreadySnap)
            return;
        _alreadySnap = true;
        // Putting the converter right after the label among its siblings, and the Text under the
        // same parent, makes the copied anchors and local positions mean the same thing for both.
        transform.SetParent(m_textMesh.transform.parent);
        transform.SetSiblingIndex(m_textMesh.transform.GetSiblingIndex() + 1);
        TextUnity.transform.SetParent(m_textMesh.transform.parent);

        TextUnity.rectTransform.anchoredPosition = m_textMesh.rectTransform.anchoredPosition;
        TextUnity.rectTransform.anchorMax = m_textMesh.rectTransform.anchorMax;
        TextUnity.rectTransform.anchorMin = m_textMesh.rectTransform.anchorMin;

        transform.position = m_textMesh.transform.position;

        // The Text is centred in the area left inside the margins: with margin x 4, z 10, y 6, w 6
        // the offset is (-3, 0), and a 200 by 50 label gives a 186 by 38 Text.
        Vector3 offset = new Vector3(GetOffset(m_textMesh.margin.z, m_textMesh.margin.x), GetOffset(m_textMesh.margin.y, m_textMesh.margin.w), 0f);
        Vector2 sizeDelta = new Vector2(m_textMesh.rectTransform.sizeDelta.x - m_textMesh.margin.x - m_textMesh.margin.z,
                m_textMesh.rectTransform.sizeDelta.y - m_textMesh.margin.y - m_textMesh.margin.w);

        TextUnity.rectTransform.localPosition = m_textMesh.rectTransform.localPosition + offset;
        TextUnity.rectTransform.sizeDelta = sizeDelta;
        TextUnity.rectTransform.localRotation = m_textMesh.rectTransform.localRotation;
        TextUnity.rectTransform.localScale = m_textMesh.rectTransform.localScale;
        TextUnity.transform.SetParent(transform);
        m_textMesh.transform.SetParent(transform);
    }

    protected void SetParams()
    {
        TextUnity.text = m_textMesh.text;
        TextUnity.alignment = ConvertAlignment(m_textMesh.alignment);

        if (m_textMesh.enableAutoSizing)
        {
            TextUnity.resizeTextForBestFit = true;
            // With auto sizing, best fit spans one point below the label's maximum: fontSizeMax
            // 36.5 gives min 35 and max 36.
            TextUnity.resizeTextMinSize = Mathf.FloorToInt(m_textMesh.fontSizeMax - 1);
            TextUnity.resizeTextMaxSize = Mathf.FloorToInt(m_textMesh.fontSizeMax);
        }
        else
        {
            TextUnity.fontSize = Mathf.FloorToInt(m_textMesh.fontSize);
        }

        TextUnity.color = m_textMesh.color;
        TextUnity.raycastTarget = m_textMesh.raycastTarget;
    }

    /// <summary>
    /// Keeps only the vertical band and horizontal side. Justified, flush and geo-aligned variants
    /// fall to the centre column, and any option not listed becomes MiddleCenter.
    /// </summary>
    protected TextAnchor ConvertAlignment(TextAlignmentOptions tmpAlignment)
    {
        switch (tmpAlignment)
        {
            case TextAlignmentOptions.TopLeft:
                return TextAnchor.UpperLeft;
            case TextAlignmentOptions.Top:
            case TextAlignmentOptions.TopJustified:
            case TextAlignmentOptions.TopFlush:
            case TextAlignmentOptions.TopGeoAligned:
                return TextAnchor.UpperCenter;
            case TextAlignmentOptions.TopRight:
                return TextAnchor.UpperRight;

            case TextAlignmentOptions.Left:
                return TextAnchor.MiddleLeft;
            case TextAlignmentOptions.Center:
            case TextAlignmentOptions.Justified:
            case TextAlignmentOptions.Flush:
            case TextAlignmentOptions.CenterGeoAligned:
                return TextAnchor.MiddleCenter;
            case TextAlignmentOptions.Right:
                return TextAnchor.MiddleRight;

            case TextAlignmentOptions.BottomLeft:
                return TextAnchor.LowerLeft;
            case TextAlignmentOptions.Bottom:
            case TextAlignmentOptions.BottomJustified:
            case TextAlignmentOptions.BottomFlush:
            case TextAlignmentOptions.BottomGeoAligned:
                return TextAnchor.LowerCenter;
            case TextAlignmentOptions.BottomRight:
                return TextAnchor.LowerRight;

            default:
                return TextAnchor.MiddleCenter;
        }
    }

    /// <summary>
    /// Always equals (y - x) / 2: x 10 and y 4 give -3, x 4 and y 10 give 3, and equal margins give
    /// 0.
    /// </summary>
    protected float GetOffset(float x, float y)
    {
        float offsetRes = x - y;
        if (offsetRes != 0)
        {
            offsetRes = Mathf.Abs(offsetRes) / 2;
            if (y < x)
            {
                offsetRes = -offsetRes;
            }
        }

        return offsetRes;
    }
}
