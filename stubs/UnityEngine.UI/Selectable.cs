// Stand-in for Unity UI (UnityEngine.UI.Selectable): the base of the UI controls. Holds whether the control takes
// input, its target image and its sprite swaps.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		/// <summary>The Image the control tints or swaps (its target graphic); null until one is assigned.</summary>
		public Image image { get; set; }

		public SpriteState spriteState { get; set; }
	}
}
