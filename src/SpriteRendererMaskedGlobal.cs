/*
 * On Start, writes only the Mask sprite's texture to the SpriteRenderer's _Mask property through a
 * property block, keeping its other values.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteRendererMaskedGlobal : MonoBehaviour {
  public Sprite Mask;

  // Use this for initialization
  void Start () {
    MaterialPropertyBlock block = new MaterialPropertyBlock ();
    GetComponent<SpriteRenderer> ().GetPropertyBlock (block);
    block.SetTexture ("_Mask", Mask.texture);
    GetComponent<SpriteRenderer> ().SetPropertyBlock (block);
  }
}
