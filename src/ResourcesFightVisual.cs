/// <summary>
/// Unit visuals of the "FightVisual" collection, matched by member name with the AssetName of each
/// prefab. Units store the value (UnitData.Visual) and EnemyData steps to the next one by number,
/// so the visuals follow one another. The code names none of them.
/// </summary>
public enum ResourcesFightVisual
{
}
