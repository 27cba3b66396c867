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
    /// The modifier is increased by Value, keeping any prior modifier, while removal subtracts
    /// Value.
    /// </summary>
    public override void Apply(HeroGroupView group)
    {
        group.EnableShootInLine(true);
        group.SetAttackSpeedModifier(group.GetAttackSpeedModifier() + Value);
    }

    internal override void UnApply(HeroGroupView group)
    {
        group.EnableShootInLine(false);
        group.SetAttackSpeedModifier(group.GetAttackSpeedModifier() - Value);
    }
}
