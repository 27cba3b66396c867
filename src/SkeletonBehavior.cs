/*
 * Makes skeleton groups temporary melee units whose damage comes from the Necromancer group's
 * attack rather than from their own. Each skeleton group is killed by force when a fight ends, and
 * it never has a spell available. Its life steal goes to the necromancer group instead, healing
 * that group by 1 when it exists. The second leader capacity adds a timed bonus to the damage
 * multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class SkeletonBehavior : BaseClassBehavior
{
    float m_damageMulFromLeader = 0;
    float m_lastDamage = 1;

    internal override bool IsRange()
    {
        return false;
    }

    public override bool IsTemporary
    {
        get
        {
            return true;
        }
    }

    internal override float GetDamage(float damage, float damageMultiplier)
    {
        // The damage argument is ignored and the value is worked out again on each call. For
        // example, an attack of 20 with a factor of 0.5, a multiplier of 1 and a bonus of 0.3
        // gives 10 × 1.3 = 13.
        m_lastDamage = PlayerGameplay.Instance.GroupInstances[HeroClass.Necromancer].GetAttack(true) * MainGameplay.Instance.Datas.SkeletonDamageFactor;
        return m_lastDamage * (damageMultiplier + m_damageMulFromLeader);
    }

    internal override void EndFight(HeroGroupView playerGroup)
    {
        playerGroup.ForceKill();
    }

    internal override bool IsSpellAvailable()
    {
        return false;
    }

    internal override bool LifeStealForOther()
    {
        var necro = MainGameplay.Instance.GetGroup(HeroClass.Necromancer);
        if (necro == null)
            return false;
        necro.Heal(1);
        // Returning true reports that the life steal was handled by the necromancer; with no
        // necromancer group it returns false and nobody is healed.
        return true;
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            // The percentage becomes a fraction that is added to the damage multiplier, not
            // multiplied with it: a value of 30 adds 0.3.
            m_damageMulFromLeader = MainGameplay.Instance.Datas.NecromancerSkeletonBuffValue / 100f;
            MainGameplay.Instance.StartCoroutine(BuffSkeleton(group));
            
        }
    }

    IEnumerator BuffSkeleton(HeroGroupView group)
    {
        var attackBuff = ResourcesManager.Instance.Instantiate<BuffFollowEffect>(ResourcesCollection.Fight, ResourcesFight.BoostDamage);
        attackBuff.Apply(group);
        Object.Destroy(attackBuff.gameObject, MainGameplay.Instance.Datas.NecromancerSkeletonBuffTime);
        foreach (var hero in group.Units)
        {
            hero.SpriteRenderer.color = new Color(0.2f, 0, 0);
        }

        yield return new WaitForSeconds(MainGameplay.Instance.Datas.NecromancerSkeletonBuffTime);
        // After the buff time, the bonus returns to 0 and the units return to black.
        m_damageMulFromLeader = 0;
        foreach (var hero in group.Units)
            hero.SpriteRenderer.color = Color.black;
    }
}
