// Stand-in for Unity UI (UnityEngine.UI.SpriteState): the sprites a control swaps to in its states.
namespace UnityEngine.UI
{
	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }
	}
}
