/*
 * Static helpers for 2D draw ordering and UI tinting. Darkening sets each Graphic's RGB to mid
 * grey and lightening to white, both keeping alpha. The "TextBlack" variants skip TextMeshProUGUI,
 * so text keeps its own colour.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public static class GraphicsTool
{
    /// <summary>
    /// Return the sorting
    /// </summary>
    public static int GetSorting(Vector3 position)
    {
        // Lower y and higher x sort in front, and y weighs four times x. Position (1, 2) gives
        // 1000 - 320 + 40 = 720. Each product is truncated toward zero, so y 0.01 gives (int)1.6 =
        // 1.
        return 1000 - (int)(position.y * 160) + (int)(position.x * 40);
    }

    public static void DisableText(TextMeshProUGUI tmp)
    {
        tmp.gameObject.SetActive(false);
    }

    public static void EnableText(TextMeshProUGUI tmp)
    {
        tmp.gameObject.SetActive(true);
    }

    public static void DarkenUI(GameObject gameObject)
    {
        foreach (Graphic graphic in gameObject.GetComponentsInChildren<Graphic>())
        {
            graphic.color = new Color(0.5f, 0.5f, 0.5f, graphic.color.a);
        }
    }


    public static void DarkenUITextBlack(GameObject gameObject)
    {
        foreach (Graphic graphic in gameObject.GetComponentsInChildren<Graphic>())
        {          
            if (graphic as TextMeshProUGUI != null)
            {
                continue;
            }           
            graphic.color = new Color(0.5f, 0.5f, 0.5f, graphic.color.a);
        }
    }

    /// <summary>
    /// Tints only what lies under each child; the item's own Graphic is left unchanged. Nested
    /// graphics are re-tinted once per ancestor level with the same colour.
    /// </summary>
    public static void DarkenUIAllChildTextBlack(Transform item)
    {
        for ( int i = 0; i < item.childCount; i++)
        {
            Transform itemChild = item.GetChild(i);
            DarkenUIAllChildTextBlack(itemChild);
            DarkenUITextBlack(itemChild.gameObject);
        }
    }

    public static void LightenUI(GameObject gameObject)
    {
        foreach (Graphic graphic in gameObject.GetComponentsInChildren<Graphic>())
        {
            graphic.color = new Color(1f, 1f, 1f, graphic.color.a);
        }
    }

    public static void LightenUITextBlack(GameObject gameObject)
    {

        foreach (Graphic graphic in gameObject.GetComponentsInChildren<Graphic>())
        {
            if (graphic as TextMeshProUGUI != null)
            {
                continue;
            }
            graphic.color = new Color(1f, 1f, 1f, graphic.color.a);
        }
    }
}
