/// <summary>
/// Prefabs of the "Heroes" collection, matched by member name with the AssetName of each prefab.
/// </summary>
public enum ResourcesHeroes
{
	PlayerHero,
	GroupView
}
