// Stand-in for TextMesh Pro (TMPro.TextAlignmentOptions): the alignments the game uses, with TextMesh Pro's values
// (a horizontal flag 0x1 left, 0x2 center, 0x4 right, 0x8 justified, 0x10 flush, 0x20 geometry, combined with a
// vertical flag 0x100 top, 0x200 middle, 0x400 bottom).
namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 0x101,
		Top = 0x102,
		TopRight = 0x104,
		TopJustified = 0x108,
		TopFlush = 0x110,
		TopGeoAligned = 0x120,

		Left = 0x201,
		Center = 0x202,
		Right = 0x204,
		Justified = 0x208,
		Flush = 0x210,
		CenterGeoAligned = 0x220,

		BottomLeft = 0x401,
		Bottom = 0x402,
		BottomRight = 0x404,
		BottomJustified = 0x408,
		BottomFlush = 0x410,
		BottomGeoAligned = 0x420,
	}
}
