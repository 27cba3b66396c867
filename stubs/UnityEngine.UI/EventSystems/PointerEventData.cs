// Stand-in for Unity UI (UnityEngine.EventSystems.PointerEventData): what a pointer event carries to the handlers.
// The values are set by whoever simulates the input.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		/// <summary>Screen position of the pointer, in pixels.</summary>
		public Vector2 position { get; set; }

		/// <summary>The object being dragged, if any.</summary>
		public GameObject pointerDrag { get; set; }

		/// <summary>The camera that saw the press; null for a screen-space overlay canvas.</summary>
		public Camera pressEventCamera { get; set; }
	}
}
