/// <summary>
/// Environment prefabs of the "World" collection, matched by member name with the AssetName of
/// each prefab.
/// </summary>
public enum ResourcesWorld
{
	EnvironmentWorld3Worm
}
