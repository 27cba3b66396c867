/*
 * Feeds a mask texture and a tint to the _Mask and _UnitColor shader properties. On a UI Image it
 * uses a copied material; otherwise it uses a MaterialPropertyBlock on a SpriteRenderer. The Image
 * branch takes precedence, and the other branch expects a SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteRendererMasked : MonoBehaviour {
  public Sprite Mask;
  public Color Color = Color.white;

  // Use this for initialization
  void Start () {
    var image = GetComponent<Image> ();
    if (image != null) {
      // SHADER UI (Previsu Level Up)
      var material = Instantiate (image.material);
      material.SetTexture ("_Mask", Mask.texture);
      material.SetColor ("_UnitColor", Color);
      image.material = material;
      return;
    }

    // SHADER SpriteRendererMasked dans le détail d'une unit
    MaterialPropertyBlock block = new MaterialPropertyBlock ();
    // Reading the current block first keeps other per-renderer values already set on it.
    GetComponent<SpriteRenderer> ().GetPropertyBlock (block);
    block.SetTexture ("_Mask", Mask.texture);
    block.SetColor ("_UnitColor", Color);
    GetComponent<SpriteRenderer> ().SetPropertyBlock (block);
  }

  internal void SetColor (Color color) {
    var image = GetComponent<Image> ();

    if (image != null) { 
      var material = Instantiate (image.material);
      image.material.SetColor ("_UnitColor", color);
      return;
    }

    MaterialPropertyBlock block = new MaterialPropertyBlock ();
    GetComponent<SpriteRenderer> ().GetPropertyBlock (block);
    block.SetTexture ("_Mask", Mask.texture);
    block.SetColor ("_UnitColor", color);
    GetComponent<SpriteRenderer> ().SetPropertyBlock (block);
  }

  internal void SetMask (Sprite mask) {
    var image = GetComponent<Image> ();

    if (image != null) { 
      // The copy starts from the current material, so a tint set earlier carries over.
      var material = Instantiate (image.material);
      material.SetTexture ("_Mask", mask.texture);
      image.material = material;
      return;
    }

    MaterialPropertyBlock block = new MaterialPropertyBlock ();
    GetComponent<SpriteRenderer> ().GetPropertyBlock (block);
    block.SetTexture ("_Mask", mask.texture);
    GetComponent<SpriteRenderer> ().SetPropertyBlock (block);
  }
}
