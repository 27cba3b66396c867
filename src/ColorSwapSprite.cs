/*
 * Builds a 256x1 point-filtered palette texture from ColorsToReplace and binds it as _SwapTex on
 * the SpriteRenderer's material. Zero-alpha entries become transparent black, and the texture is
 * destroyed with the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSwapSprite : MonoBehaviour {

	public Color[] ColorsToReplace;
	public SpriteRenderer SpriteRenderer;
	private Texture2D m_colorSwapTexture;

	// Use this for initialization
	void Start () {		
		InitializeColorSwapTexture ();
	}

	public void InitializeColorSwapTexture() {
		// If the array is null or has fewer than 256 entries, it is replaced by 256 transparent
		// defaults, so indices 0 to 255 are always valid.
		if (ColorsToReplace == null || ColorsToReplace.Length < 256) {
			ColorsToReplace = new Color[256];
		}

		m_colorSwapTexture= new Texture2D(256, 1, TextureFormat.ARGB32, false, false);
		m_colorSwapTexture.filterMode = FilterMode.Point;
		m_colorSwapTexture.wrapMode = TextureWrapMode.Clamp;
		m_colorSwapTexture.hideFlags = HideFlags.DontSave;

		for (int i = 0; i < m_colorSwapTexture.width; i++) {
			if (ColorsToReplace[i].a == 0) {
				m_colorSwapTexture.SetPixel(i, 0, new Color (0, 0, 0, 0));	
			} else {
				m_colorSwapTexture.SetPixel(i, 0, ColorsToReplace[i]);	
			}
		}

		m_colorSwapTexture.Apply();

		// SpriteRenderer.material gives this renderer its own material instance, so the palette
		// does not leak to other sprites. The SpriteRenderer field must be assigned first.
		SpriteRenderer.material.SetTexture ("_SwapTex", m_colorSwapTexture);
	}

	void OnDestroy() {
		Object.Destroy(m_colorSwapTexture);
	}
}
