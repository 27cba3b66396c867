/// <summary>
/// Capacity ids: item effects and leader capacities. Saved as ints (leader capacity) and set in
/// item and leader data, so the numbers are data. Leader capacities sit at 34 to 39 (the leader
/// index tool assigns 36 - 2 to 36 + 3, and NecromancerBehavior compares with 39), and the
/// LeaderCommon values must stay consecutive, since their translation keys count from
/// LeaderCommon0. The leader names must keep "LeaderFirst" to "LeaderFourth" and "LeaderCommon":
/// HeroesTranslation reads the rank from the name. CapacityFactory maps each value to its class.
/// </summary>
public enum CapacityType
{
	AutoCastCapacity,
	BetterBenedictionCapacity,
	BetterHealthCapacity,
	MoreDamageCapacity,
	MoreDamageCapacityPercent,
	MoreLifeCapacity,
	MoreLifeCapacityPercent,
	RetaliateCapacity,
	SalesCapacity,
	ShootInLineCapacity,
	SpellCoolDownCapacity,
	SpellEqualHealthCapacity,
	StartStunCapacity,
	LeaderCommon0 = 34,
	LeaderCommon1,
	BaseLeaderFirstCapacity,
	BaseLeaderSecondCapacity,
	BaseLeaderThirdCapacity,
	BaseLeaderFourthCapacity
}
