/*
 * Assigns one sprite from an array, picked at random or by wrapped index, to whichever of the
 * renderer and UI image are set, optionally once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpritePool : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer;
    public Image Image;
    public bool OnAwake;
    public Sprite[] Sprites;

    void Awake()
    {
        if (OnAwake)
        {
            SetRandomSprite();
        }
    }

    public void SetRandomSprite()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index spans 0 to
        // Length-1.
        SetSprite(Sprites[Random.Range(0, Sprites.Length)]);
    }

    public void SetSpriteByIndex(int index)
    {
        // Wraps the index, e.g. 7 with 5 sprites picks index 2.
        SetSprite(Sprites[index % Sprites.Length]);
    }

    void SetSprite(Sprite sprite)
    {
        if (SpriteRenderer != null)
        {
            SpriteRenderer.sprite = sprite;
        }

        if (Image != null)
        {
            Image.sprite = sprite;
        }
    }
}
