/// <summary>
/// Adds the value, truncated to int, to the global benediction fight bonus; UnApply subtracts it.
/// </summary>
internal class BetterBenedictionCapacity : BaseCapacity
{
	public override void Apply(HeroGroupView group)
	{
		MainGameplay.Instance.BenedictionMoreFightBonus += (int)this.m_value;
	}

	internal override void UnApply(HeroGroupView group)
	{
		MainGameplay.Instance.BenedictionMoreFightBonus -= (int)this.m_value;
	}
}
