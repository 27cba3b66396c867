/// <summary>
/// Priority of an actor action: a playing action is only replaced by one that weighs at least as
/// much, so the members go from lowest to highest.
/// </summary>
public enum ActionWeight
{
	Low,
	Normal,
	High
}
