/// <summary>
/// Hero classes, one per class behaviour (HeroGroupView.CreateClassBehavior), with None and
/// Random as markers. Saves store the number, and translation keys and leader names use the
/// member name, so both are data. Sheep and Skeleton are summoned, never recruited.
/// </summary>
public enum HeroClass
{
	None,
	Peasant,
	Warrior,
	Healer,
	FireMagician,
	Archer,
	Sheep,
	Barbarian,
	Bard,
	Vampyr,
	Ninja,
	Merchant,
	ManaHealer,
	Necromancer,
	Skeleton,
	Random
}
