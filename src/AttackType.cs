/// <summary>
/// Damage tier, turned into a number by the world's stats (WorldStatsDefinition.GetStat), from the
/// weakest to the strongest.
/// </summary>
public enum AttackType
{
	SuperWeak,
	Weak,
	Normal,
	Strong,
	SuperStrong
}
