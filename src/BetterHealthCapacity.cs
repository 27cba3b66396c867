/// <summary>
/// Adds the value to the global health bonus; UnApply subtracts the same amount.
/// </summary>
internal class BetterHealthCapacity : BaseCapacity
{
	public override void Apply(HeroGroupView group)
	{
		MainGameplay.Instance.HealthBonus += this.m_value;
	}

	internal override void UnApply(HeroGroupView group)
	{
		MainGameplay.Instance.HealthBonus -= this.m_value;
	}
}
