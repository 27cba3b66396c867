/*
 * Gives the ninja a spell that hides its group in smoke. The units turn translucent,
 * CanAvoidAttack is set, and m_spellDuration starts a countdown that Update lowers each frame.
 * StopSpell runs when the countdown reaches zero or the fight ends; it restores the colour and the
 * flag and removes any life steal the spell added. While the countdown is set, the group can
 * neither take damage nor regenerate mana. Leader capacities either heal at once or set flags that
 * the next LaunchSpell reads: a smoke bomb that also covers the neighbouring groups, or one extra
 * step of life steal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class NinjaBehavior : BaseClassBehavior
{
    /// <summary>
    /// Null means no spell is active; a value is the number of seconds left.
    /// </summary>
    float? m_spellDuration;
    bool m_lifeSteal = false;
    /// <summary>
    /// Counts how many life-steal bonuses went onto the group, so that StopSpell subtracts exactly
    /// that many. For example, two additions are removed by two subtractions.
    /// </summary>
    int m_lifeStealAdded = 0;
    bool m_bigSmokeBomb = false;

    /// <summary>
    /// Neighbouring groups smoked by BigSmokeSpell. The BigSmokeBomb coroutine restores them and
    /// then clears this list.
    /// </summary>
    List<HeroGroupView> m_heroGroups = new List<HeroGroupView>();

    public override bool CanUseSpellAfterFight()
    {
        return true;
    }

    internal override bool IsRange()
    {
        return false;
    }

    public override void LaunchSpell(HeroGroupView group)
    {
        if (LeaderCapacity != null)
            LeaderCapacity.ApplyLeaderSpellEffect(group);

        GameObject spell = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_NinjaSmoke);
        spell.transform.position = group.GetCase().transform.position;
        foreach (var hero in group.Units)
        {
            hero.SpriteRenderer.color = new Color(0, 0, 0, 0.3f);
        }

        group.CanAvoidAttack = true;
        // Starting the countdown also turns off damage and mana regeneration through CanTakeDamage
        // and CanRegenMana.
        m_spellDuration = MainGameplay.Instance.Datas.NinjaSpellDuration;

        // If both flags are set, only the big smoke branch runs, and m_lifeSteal stays set for a
        // later cast.
        if (m_bigSmokeBomb)
        {
            BigSmokeSpell(group);
        }
        else if (m_lifeSteal)
        {
            group.VampyrismValue += MainGameplay.Instance.Datas.NinjaLifeStealOnAttack;
            m_lifeSteal = false;
            m_lifeStealAdded++;
        }
    }

    internal void BigSmokeSpell(HeroGroupView group)
    {
        // i takes the values -1 and 1 only, which are the cases directly left and right on the
        // same row. A null case, such as one off the board, is skipped.
        for (int i = -1; i < 2; i++)
        {
            if (i == 0)
                continue;
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + i, group.GetCase().Y);
            if (boardCase == null)
                continue;
            if (boardCase.CurrentGroup != null)
            {
                GameObject spell = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_NinjaSmoke);
                spell.transform.position = boardCase.transform.position;
                foreach (var hero in boardCase.CurrentGroup.Units)
                {
                    hero.SpriteRenderer.color = new Color(0, 0, 0, 0.3f);
                }
                boardCase.CurrentGroup.CanAvoidAttack = true;
                m_heroGroups.Add(boardCase.CurrentGroup);
            }
        }

        // Runs on MainGameplay, so the neighbours are timed apart from the casting group's own
        // countdown in Update.
        MainGameplay.Instance.StartCoroutine(BigSmokeBomb());
    }

    IEnumerator BigSmokeBomb()
    {
        yield return new WaitForSeconds(MainGameplay.Instance.Datas.NinjaSpellDuration);
        foreach (var group in m_heroGroups)
        {
            foreach (var hero in group.Units)
            {
                hero.SpriteRenderer.color = new Color(0, 0, 0, 1);
            }
            group.CanAvoidAttack = false;
        }

        m_heroGroups.Clear();
    }

    internal override bool CanTakeDamage(HeroGroupView group)
    {
        return !m_spellDuration.HasValue;
    }

    void StopSpell(HeroGroupView group)
    {
        m_spellDuration = null;
        foreach (var hero in group.Units)
        {
            hero.SpriteRenderer.color = new Color(0, 0, 0, 1);
        }
        group.CanAvoidAttack = false;

        // Takes off one NinjaLifeStealOnAttack for each addition recorded in m_lifeStealAdded.
        for (int i = 0; i < m_lifeStealAdded; i++)
            group.VampyrismValue -= MainGameplay.Instance.Datas.NinjaLifeStealOnAttack;
        m_lifeStealAdded = 0;
    }

    internal override void Update(HeroGroupView group)
    {
        if (m_spellDuration.HasValue)
        {
            m_spellDuration -= Time.deltaTime;
            // Using <= 0 catches the overshoot from the last frame: 0.01 seconds left minus a
            // 0.016 delta gives -0.006, which stops the spell.
            if (m_spellDuration != null && m_spellDuration <= 0)
                StopSpell(group);
        }
    }

    internal override bool CanRegenMana()
    {
        return !m_spellDuration.HasValue;
    }

    internal override void EndFight(HeroGroupView group)
    {
        if (m_spellDuration.HasValue)
        {
            StopSpell(group);
        }
    }

    void Heal(HeroGroupView group, int dataIndex)
    {
        group.Heal(MainGameplay.Instance.Datas.NinjaHealOnSpell[dataIndex]);
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        // The first and third capacities heal at once, using index 0 or 1 of NinjaHealOnSpell. The
        // second and fourth only set flags for the next LaunchSpell.
        if (value == CapacityType.BaseLeaderFirstCapacity)
            Heal(group, 0);
        else if (value == CapacityType.BaseLeaderSecondCapacity)
            m_lifeSteal = true;
        else if (value == CapacityType.BaseLeaderThirdCapacity)
            Heal(group, 1);
        else if (value == CapacityType.BaseLeaderFourthCapacity)
            m_bigSmokeBomb = true;
    }
}
