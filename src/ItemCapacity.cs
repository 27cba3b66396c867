/// <summary>
/// Puts an item on a group: the item's own capacity (HeroItem.Effect) receives the hooks that item
/// capacities act on. GroupInstance reads the item back to list the group's items and to add its
/// attack and life bonuses.
/// </summary>
public class ItemCapacity : BaseCapacity
{
	public HeroItem Item;

	public ItemCapacity(HeroItem item)
	{
		Item = item;
	}

	public override void ApplyInitializeHero(HeroInformation hero)
	{
		Item.ApplyEffect(hero);
	}

	public override void Apply(HeroGroupView group)
	{
		Item.Effect.Apply(group);
	}

	public override void ApplyStartFight(HeroGroupView group)
	{
		Item.Effect.ApplyStartFight(group);
	}

	public override void OnTakeDamage(HeroGroupView group, HeroView unit)
	{
		Item.Effect.OnTakeDamage(group, unit);
	}

	internal override void UnApply(HeroInformation hero)
	{
		Item.RemoveEffect(hero);
	}

	/// <summary>
	/// Also called with a null group when a relic is thrown away; relic effects act on
	/// MainGameplay and do not use the group.
	/// </summary>
	internal override void UnApply(HeroGroupView group)
	{
		Item.Effect.UnApply(group);
	}

	internal override void ApplyAfterSpell(HeroGroupView group)
	{
		Item.Effect.ApplyAfterSpell(group);
	}
}
