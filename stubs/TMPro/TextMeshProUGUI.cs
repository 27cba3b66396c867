// Stand-in for TextMesh Pro (TMPro.TextMeshProUGUI): a TextMesh Pro label on a canvas.
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
