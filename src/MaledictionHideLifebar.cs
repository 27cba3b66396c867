/// <summary>
/// Curse that overrides only IsBenediction, returning false; other hooks stay empty.
/// </summary>
public class MaledictionHideLifebar : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return false;
	}
}
