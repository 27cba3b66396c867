/// <summary>
/// Leader rarity, lowest first. The number indexes the rarity sprite and colour arrays of the
/// leader screens, and sorting compares it.
/// </summary>
public enum LeaderRarity
{
	Rarity0,
	Rarity1,
	Rarity2,
	Rarity3
}
