/// <summary>
/// Base for capacities: it holds a designer description, a type and a numeric value, and offers
/// empty virtual hooks that subclasses override for each moment they react to, such as hero setup,
/// applying to a group, fight start, update and end, damage taken, attacks, spells, and units
/// joining or leaving. Apply and UnApply come in pairs, so an override of one should undo what the
/// other does.
/// </summary>
public class BaseCapacity
{
    public CapacityDescription Description;
    public CapacityType CapacityType;
    public bool ItemCapacity;
    /// <summary>
    /// Set through Initialize; subclasses read it in their hooks.
    /// </summary>
    protected float m_value;

    public virtual bool LeaderCapacity
    {
        get
        {
            return false;
        }
    }

    public float Value
    {
        get
        {
            return this.m_value;
        }
    }

    public void Initialize(float value)
    {
        this.m_value = value;
    }

    public virtual void ApplyInitializeHero(HeroInformation hero)
    {
    }

    public virtual void Apply(HeroGroupView group)
    {
    }

    public virtual void ApplyStartFight(HeroGroupView group)
    {
    }

    public virtual void ApplyUpdateFight(HeroGroupView group)
    {
    }

    public virtual void ApplyEndOfFight(HeroGroupView group)
    {
    }

    public virtual void OnTakeDamage(HeroGroupView group, HeroView unit)
    {
    }

    public virtual void OnAttack(HeroGroupView group, EnemyView enemy)
    {
    }

    internal virtual void UnApply(HeroInformation hero)
    {
    }

    internal virtual void UnApply(HeroGroupView group)
    {
    }

    internal virtual void ApplyAfterSpell(HeroGroupView group)
    {
    }

    internal virtual void ApplyLeaderSpellEffect(HeroGroupView group)
    {
    }

    internal virtual void OnLoseUnit(HeroGroupView group)
    {
    }

    internal virtual void OnAddUnit(HeroGroupView group)
    {
    }

    internal virtual void OnLaunchSpell(HeroGroupView group)
    {
    }

    /// <summary>
    /// Fills the {0} placeholder with Description.Value, not m_value, so Description must be set
    /// before calling.
    /// </summary>
    internal string GetDescription()
    {
        float value = this.Description.Value;
        return this.Description.Description.Replace("{0}", value.ToString());
    }
}
