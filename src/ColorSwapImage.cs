/*
 * Builds a 256x1 point-filtered lookup texture from ColorsToReplace and binds it as _SwapTex on a
 * copy of the Image's material, so each Image gets its own palette without touching the shared
 * material. Calling InitializeColorSwapTexture again rebuilds the texture but reuses the same
 * material copy. OnDestroy releases the last texture and the copied material.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSwapImage : MonoBehaviour {

	public Color[] ColorsToReplace;
	public Image Image;
	private Texture2D m_colorSwapTexture;
	private Material m_swapMaterial;

	// Use this for initialization
	void Start () {		
		InitializeColorSwapTexture ();
	}

	public void InitializeColorSwapTexture() {
		// A missing or short array is replaced by 256 default colors, all with zero alpha, so the
		// loop can read every index. The entries that were given are lost.
		if (ColorsToReplace == null || ColorsToReplace.Length < 256) {
			ColorsToReplace = new Color[256];
		}

		m_colorSwapTexture= new Texture2D(256, 1, TextureFormat.ARGB32, false, false);
		m_colorSwapTexture.filterMode = FilterMode.Point;
		m_colorSwapTexture.wrapMode = TextureWrapMode.Clamp;
		m_colorSwapTexture.hideFlags = HideFlags.DontSave;

		for (int i = 0; i < m_colorSwapTexture.width; i++) {
			// Any entry with zero alpha is written as fully transparent black.
			if (ColorsToReplace[i].a == 0) {
				m_colorSwapTexture.SetPixel(i, 0, new Color (0, 0, 0, 0));	
			} else {
				m_colorSwapTexture.SetPixel(i, 0, ColorsToReplace[i]);	
			}
		}

		m_colorSwapTexture.Apply();

		if (Image == null) {
			Image = GetComponent<Image> ();
		}

		// The material is copied only once, so later calls do not stack copies or copy the swap
		// material.
		if (m_swapMaterial == null) {
			m_swapMaterial = new Material (Image.material);
			Image.material = m_swapMaterial;
		}

		m_swapMaterial.SetTexture ("_SwapTex", m_colorSwapTexture);
	}

	void OnDestroy() {
		Object.Destroy(m_colorSwapTexture);
		if (m_swapMaterial != null) {
			Object.Destroy(m_swapMaterial);
		}
	}
}
