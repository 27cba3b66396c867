using UnityEngine;


/// <summary>
/// Capacité d'un groupe qui leur donne la facculte de tirer en ligne.
/// </summary>
class ShootInLineCapacity : BaseCapacity
{

    /// <summary>
    /// Constructeur.
    /// </summary>
    public ShootInLineCapacity()
    {

    }

    /// <summary>
    /// The modifier is set to Value outright, replacing any prior modifier, while removal subtracts
    /// Value instead.
    /// </summary>
    public override void Apply(HeroGroupView group)
    {
        group.EnableShootInLine(true);
        group.SetAttackSpeedModifier(Value);
    }

    internal override void UnApply(HeroGroupView group)
    {
        group.EnableShootInLine(false);
        group.SetAttackSpeedModifier(group.GetAttackSpeedModifier() - Value);
    }
}
