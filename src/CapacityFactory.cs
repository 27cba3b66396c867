/// <summary>
/// Builds the capacity for a type, like RunEffectFactory and EventSpecialEffectFactory do for
/// theirs. A type with no capacity class gives null, which HeroView logs.
/// </summary>
public static class CapacityFactory
{
	public static BaseCapacity GetCapacity(CapacityType type)
	{
		BaseCapacity capacity = null;
		switch (type)
		{
			case CapacityType.AutoCastCapacity:
				capacity = new AutoCastCapacity();
				break;
			case CapacityType.BetterBenedictionCapacity:
				capacity = new BetterBenedictionCapacity();
				break;
			case CapacityType.BetterHealthCapacity:
				capacity = new BetterHealthCapacity();
				break;
			case CapacityType.MoreDamageCapacity:
				capacity = new MoreDamageCapacity();
				break;
			case CapacityType.MoreDamageCapacityPercent:
				capacity = new MoreDamageCapacityPercent();
				break;
			case CapacityType.MoreLifeCapacity:
				capacity = new MoreLifeCapacity();
				break;
			case CapacityType.MoreLifeCapacityPercent:
				capacity = new MoreLifeCapacityPercent();
				break;
			case CapacityType.RetaliateCapacity:
				capacity = new RetaliateCapacity();
				break;
			case CapacityType.SalesCapacity:
				capacity = new SalesCapacity();
				break;
			case CapacityType.ShootInLineCapacity:
				capacity = new ShootInLineCapacity();
				break;
			case CapacityType.SpellCoolDownCapacity:
				capacity = new SpellCoolDownCapacity();
				break;
			case CapacityType.SpellEqualHealthCapacity:
				capacity = new SpellEqualHealthCapacity();
				break;
			case CapacityType.StartStunCapacity:
				capacity = new StartStunCapacity();
				break;
			// The common leader capacities have no class of their own: the base leader capacity
			// hands their type to the class behaviour.
			case CapacityType.LeaderCommon0:
			case CapacityType.LeaderCommon1:
				capacity = new BaseLeaderCapacity(type);
				break;
			case CapacityType.BaseLeaderFirstCapacity:
				capacity = new BaseLeaderFirstCapacity(type);
				break;
			case CapacityType.BaseLeaderSecondCapacity:
				capacity = new BaseLeaderSecondCapacity(type);
				break;
			case CapacityType.BaseLeaderThirdCapacity:
				capacity = new BaseLeaderThirdCapacity(type);
				break;
			case CapacityType.BaseLeaderFourthCapacity:
				capacity = new BaseLeaderFourthCapacity(type);
				break;
		}

		if (capacity != null)
		{
			capacity.CapacityType = type;
		}
		return capacity;
	}
}
