// Stand-in for Unity UI (UnityEngine.UI.MaskableGraphic): a Graphic that a mask can clip. Nothing is masked here.
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
