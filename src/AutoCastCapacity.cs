/// <summary>
/// Switches the game-wide AutoCast flag on when applied and off again on UnApply.
/// </summary>
internal class AutoCastCapacity : BaseCapacity
{
	public override void Apply(HeroGroupView group)
	{
		MainGameplay.Instance.AutoCast = true;
	}

	internal override void UnApply(HeroGroupView group)
	{
		MainGameplay.Instance.AutoCast = false;
	}
}
