/*
 * Shows a random sprite from the array, on Awake when OnAwake is set, preferring a SpriteRenderer
 * over a UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteRandom : MonoBehaviour {
  public bool OnAwake;
  public Sprite [] Sprites;

  SpriteRenderer m_renderer;
  Image m_image;

  void Awake () {
    m_renderer = GetComponent<SpriteRenderer>();
    m_image = GetComponent<Image>();

    if (OnAwake)
      RollRandomSprite ();
  }

  public void RollRandomSprite () {
    // The int overload excludes the upper bound, so i runs from 0 to Length - 1.
    var i = Random.Range(0, Sprites.Length);
    if (m_renderer != null)
      m_renderer.sprite = Sprites[i];
    else if (m_image != null)
      m_image.sprite = Sprites[i];
  }
}
