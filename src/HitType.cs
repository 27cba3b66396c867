/// <summary>
/// Where damage comes from: a fight hit, an event, or an ally. NoHit and NoHitAtAll mean the
/// attack brings no hit type of its own.
/// </summary>
public enum HitType
{
	FightNormal,
	NoHit,
	NoHitAtAll,
	Event,
	Ally
}
