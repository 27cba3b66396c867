// Stand-in for Unity UI (UnityEngine.UI.Graphic): the base of everything a canvas draws. Nothing is drawn here; the
// graphic holds its colour, material and raycast flag for the code that sets and reads them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_defaultGraphicMaterial;

		private Color m_color = Color.white;
		private Material m_material;

		/// <summary>The material every graphic uses until one is assigned (the canvas's default material).</summary>
		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_defaultGraphicMaterial == null)
				{
					s_defaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
					s_defaultGraphicMaterial.name = "Default UI Material";
				}
				return s_defaultGraphicMaterial;
			}
		}

		public virtual Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public virtual bool raycastTarget { get; set; } = true;

		/// <summary>The assigned material, or the shared default one when none is assigned.</summary>
		public virtual Material material
		{
			get { return m_material != null ? m_material : defaultGraphicMaterial; }
			set { m_material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>
		/// Fades the canvas renderer's alpha, which only multiplies what is drawn: color is left as it is. Nothing is
		/// drawn here and the game never reads that alpha back, so there is nothing to change.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
		}
	}
}
