// Stand-in for the Unity engine (UnityEngine.CanvasGroup): alpha and input flags for a UI subtree. Holds the values;
// nothing is drawn or hit-tested.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		private float m_alpha = 1f;

		/// <summary>Clamped to [0, 1].</summary>
		public float alpha
		{
			get { return m_alpha; }
			set { m_alpha = Mathf.Clamp01(value); }
		}

		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;
	}
}
