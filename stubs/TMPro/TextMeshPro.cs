// Stand-in for TextMesh Pro (TMPro.TextMeshPro): a TextMesh Pro label in the world, outside any canvas.
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
	}
}
