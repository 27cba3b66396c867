/// <summary>
/// Curse that overrides only IsBenediction, returning false; other hooks stay empty.
/// </summary>
public class MaledictionRandomDamage : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return false;
	}
}
