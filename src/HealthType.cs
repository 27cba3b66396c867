/// <summary>
/// Life tier of an enemy, turned into a number by the world's stats (WorldStatsDefinition.GetStat).
/// </summary>
public enum HealthType
{
	Weak,
	Normal,
	Strong,
	Boss
}
