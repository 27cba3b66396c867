using System;
using UnityEngine;

/// <summary>
/// Capacité du bouclier. Donne de la riposte au groupe. 
/// L'intensité de la riposte dépend du nombre d'unité + l'intensité de la riposte voulu. 
/// </summary>
class RetaliateCapacity : BaseCapacity
{
    /// <summary>
    /// Constructeur
    /// </summary>
    public RetaliateCapacity()
    {

    }

    /// <summary>
    /// Each hit taken sends back the unit's damage times the capacity value, split evenly across
    /// every entry in the enemy list.
    /// </summary>
    public override void OnTakeDamage(HeroGroupView group, HeroView unit)
    {
        foreach (EnemyView e in MainGameplay.Instance.Enemies)
        {
            if (e != null)
            {
                // Divides by the full list count, null slots included, so null entries shrink each
                // share; for example damage 10, value 3, four entries gives 7 each. Integer cast
                // truncates, and an empty list never reaches this line.
                int damage = (int)((unit.GetDamageValue() * m_value) / MainGameplay.Instance.Enemies.Count);
                e.DoDamage(damage, HitType.FightNormal);
            }
        }
    }
}
