/// <summary>
/// What a notification badge (PastilleBtnIndicator) watches: a menu section or one hero class.
/// </summary>
public enum PastilleType
{
	HEROES,
	ITEMS,
	BESTIAIRE,
	HERO_ARCANIST,
	HERO_BARBARIAN,
	HERO_BARDE,
	HERO_HEALER,
	HERO_MAGICIAN,
	HERO_MERCHANT,
	HERO_NECRO,
	HERO_NINJA,
	HERO_PEASANT,
	HERO_RANGER,
	HERO_VAMPIRE,
	HERO_WARRIOR,
	COLLECTION,
	DAILY_CHALLENGE
}
