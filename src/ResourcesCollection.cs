/// <summary>
/// The prefab collections of ResourcesManager. Each member name is a collection name of its
/// inspector list, and "Resources" + the name is the global enum of that collection's prefabs
/// (ResourcesManager finds it with Type.GetType), so both must stay in the global namespace.
/// </summary>
public enum ResourcesCollection
{
	Fight,
	UI,
	World,
	FightVisual,
	Heroes
}
