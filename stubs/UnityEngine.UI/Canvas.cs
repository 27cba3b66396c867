// Stand-in for the Unity engine (UnityEngine.Canvas): the root of a UI tree. Holds its sorting order; nothing is drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}
}
