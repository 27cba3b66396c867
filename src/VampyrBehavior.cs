/*
 * Gives the vampyr a spell that first bites the player groups, then launches a projectile whose
 * damage grows with the number of units bitten. A unit counts when its life is above
 * VampyrSpellAllyDamage, or when its group is an invocation. The spell can then heal or hurt the
 * vampyr group based on the projectile's damage. Leader capacities set flags that only
 * SpellRoutine reads, and it clears them at the end. Movement is blocked for 0.2 seconds after any
 * bite.
 */
using System.Collections;
using UnityEngine;

class VampyrBehavior : BaseClassBehavior
{
    bool m_canMove = true;
    bool m_alliesDamageReduced = false;
    bool m_moreDamageFormula = false;
    bool m_lifeStealOnSpell = false;
    int m_lifeStealOnSpellDataIndex;

    public override void LaunchSpell(HeroGroupView groupVampyr)
    {
        MainGameplay.Instance.StartCoroutine(SpellRoutine(groupVampyr));
    }

    internal IEnumerator SpellRoutine(HeroGroupView groupVampyr)
    {
        if (LeaderCapacity != null)
            LeaderCapacity.ApplyLeaderSpellEffect(groupVampyr);


        float allyDamage = MainGameplay.Instance.Datas.VampyrSpellAllyDamage;
        if (m_alliesDamageReduced)
            allyDamage *= 0.5f;

        int damageByUnit = MainGameplay.Instance.Datas.VampyrSpellDamageByUnitsMul;
        if (m_moreDamageFormula)
            damageByUnit = MainGameplay.Instance.Datas.VampyrFormulaBetterDamageByUnits;

        int totalDamage = 0;
        bool hitAlly;

        foreach (var g in MainGameplay.Instance.PlayerGroups)
        {
            hitAlly = false;
            foreach (var u in g.Units)
            {
                // The threshold always uses the full VampyrSpellAllyDamage, even when allyDamage
                // has been halved. Units at or below it are neither hit nor counted.
                if (u.Life > MainGameplay.Instance.Datas.VampyrSpellAllyDamage || g.IsInvocation)
                {
                    // With a leader capacity present, units in the vampyr's own group still count
                    // but take no hit.
                    if (LeaderCapacity == null || g != groupVampyr)
                        u.Hit(allyDamage, HitType.Ally);
                    // totalDamage counts bitten units; it does not add up damage.
                    totalDamage++;
                    hitAlly = true;
                }
            }


            if (hitAlly)
            {
                var prefab = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_VampireBite);
                // Attaches the effect to the group's first unit, with worldPositionStays false so
                // that it takes that unit's local frame.
                prefab.transform.SetParent(g.GetUnit(0).transform, false);
            }
        }

        if (totalDamage > 0)
        {
            m_canMove = false;
            // CanMove reads m_canMove, so the group stays still during this pause.
            yield return new WaitForSeconds(0.2f);
            m_canMove = true;
        }

        var spellPrefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.SpellVampire);
        var spell = Object.Instantiate(spellPrefab);


        spell.transform.position = groupVampyr.GetCase().transform.position;
        var spellComponent = spell.GetComponent<BulletTarget>();
        // For example, a base of 10, a minimum multiplier of 2, 3 units, 4 per unit and 5 bites
        // give 10 + (2 + 12) × 5 = 80.
        spellComponent.Damage = MainGameplay.Instance.Datas.VampyrSpellBaseDamage + (MainGameplay.Instance.Datas.VampyrSpellMinDamageMul + groupVampyr.UnitsCount * damageByUnit) * totalDamage;
        spellComponent.Target = groupVampyr.GetTarget();
        spellComponent.transform.position = groupVampyr.GetCase().transform.position;
        spellComponent.Offset = (Vector3)(UnityEngine.Random.insideUnitCircle * 0.3f);


        if (m_lifeStealOnSpell)
        {
            // For example, 25% of 80 is 20, and 20 minus an ally damage of 5 heals 15. At 5% the
            // result is 4 - 5 = -1, so each eligible unit is hit for 1.
            float heal = ((spellComponent.Damage * MainGameplay.Instance.Datas.VampyrSelfHealPercent[m_lifeStealOnSpellDataIndex] / 100f) - allyDamage);
            // Rounds the magnitude down and keeps the sign, so a negative value damages the group.
            heal = Mathf.Sign(heal) * Mathf.Floor(Mathf.Abs(heal));
            if (heal < 0)
            {
                foreach (var u in groupVampyr.Units)
                {
                    // Only units above the threshold take the negative heal, the same rule the
                    // bites use.
                    if (u.Life > MainGameplay.Instance.Datas.VampyrSpellAllyDamage)
                        u.Hit(-heal, HitType.FightNormal, true);
                }
            }
            else
            {
                groupVampyr.Heal(heal);
            }
        }

        // Clearing these flags limits each capacity to one cast; m_lifeStealOnSpellDataIndex is
        // not reset.
        m_alliesDamageReduced = false;
        m_moreDamageFormula = false;
        m_lifeStealOnSpell = false;
    }

    internal override bool CanMove()
    {
        return m_canMove;
    }

    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackVampyr);
    }

    internal override bool CanLaunchSpell(HeroGroupView group)
    {
        // Casting is allowed while the tutorial pauses the game, or else only when a target exists
        // and can be attacked.
        return TutorialManager.IsGamePaused() || (group.GetTarget() != null && group.GetTarget().Attackable);
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        // The first and third capacities choose index 0 or 1 of VampyrSelfHealPercent; when both
        // apply, the later one sets the index.
        if (value == CapacityType.BaseLeaderFirstCapacity)
        {
            m_lifeStealOnSpell = true;
            m_lifeStealOnSpellDataIndex = 0;
        }
        else if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            m_alliesDamageReduced = true;
        }
        else if (value == CapacityType.BaseLeaderThirdCapacity)
        {
            m_lifeStealOnSpell = true;
            m_lifeStealOnSpellDataIndex = 1;
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_moreDamageFormula = true;
        }
    }
}
