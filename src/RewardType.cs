/// <summary>
/// What a WinRewardCollectable gives when it reaches its target.
/// </summary>
public enum RewardType
{
	GOLD,
	XP
}
