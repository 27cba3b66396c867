/// <summary>
/// Where damage comes from: a fight hit, an event, or an ally.
/// </summary>
public enum HitType
{
	FightNormal,
	Event,
	Ally
}
