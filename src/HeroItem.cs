/*
 * Wraps an item description as an equippable item. The constructor builds the capacity for the
 * description's type, marks it as an item capacity and initializes it with the description's
 * value. Apply and remove are delegated to that capacity. The relic flag comes from the
 * description unless forceRelic overrides it.
 */
using System;

public class HeroItem
{
    public int ID;
    public BaseCapacity Effect;
    public bool IsRelic;

    private ItemDescription m_description;
    
    public HeroItem(ItemDescription description, bool forceRelic = false)
    {
        ID = description.ID;
        m_description = description;

        if (forceRelic)
        {
            IsRelic = true;
        }
        else
        {
            IsRelic = description.IsRelic;
        }

        Effect = CapacityFactory.GetCapacity(description.Type);

        Effect.ItemCapacity = true;
        Effect.Initialize(description.Value);
    }
    
    public string Name
    {
        get
        {
            return m_description.Name;
        }
    }

    public ItemDescription.ItemPower Power
    {
        get
        {
            return m_description.Power;
        }
    }
    
    public void ApplyEffect(HeroInformation hero)
    {
        Effect.ApplyInitializeHero(hero);
    }

    public void RemoveEffect(HeroInformation hero)
    {
        Effect.UnApply(hero);
    }

	public ItemDescription GetDescription()
	{
		return m_description;
	}
}
