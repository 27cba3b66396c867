/*
 * Drives the healer class: a one-shot heal spell plus an optional passive aura. LaunchSpell heals
 * the plus-shaped area around the caster by default. If AddEffect has armed a one-shot flag, it
 * heals every player group or the most wounded one instead. All of these paths go through the
 * static Heal, which applies the global health bonus and spawns the visual effect. The aura is
 * switched on by OnApply. While fighting, EnterCase places periodic-heal boosts on the
 * neighbouring cells. ExitCase and RemoveEffect end those boosts and forget them, so m_boosts only
 * ever holds the boosts for the current cell.
 */
using System.Collections.Generic;
using UnityEngine;

class HealerBehavior : AuraClassBehavior
{
    private bool m_healAllGroups;
    private bool m_healLowestHealthGroup;

    private bool m_aura;
    private bool m_auraCross;
    /// <summary>
    /// Holds the boosts spawned for the cell the group occupies now. It is emptied on every exit so
    /// the boosts do not pile up.
    /// </summary>
    private List<BoostSpellPeriodicHeal> m_boosts = new List<BoostSpellPeriodicHeal>();

    public override bool CanUseSpellAfterFight()
    {
        return true;
    }

    internal override void EnterCase(HeroGroupView group, BoardCase boardCase)
    {
        // The aura only exists during a fight and only after OnApply has enabled it.
        if (!m_aura || !m_inFight)
        {
            return;
        }

        // The basic aura covers the left and right neighbours. The cross variant adds the cells
        // above and below. Cells off the board return null and are skipped.
        BoardCase noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
        if (noTileCase != null)
        {
            BoostHealOnCase(noTileCase, ResourcesFight.BoostHealer);
        }

        noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
        if (noTileCase != null)
        {
            BoostHealOnCase(noTileCase, ResourcesFight.BoostHealer);
        }

        if (m_auraCross)
        {
            noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y + 1);
            if (noTileCase != null)
            {
                BoostHealOnCase(noTileCase, ResourcesFight.BoostHealer);
            }

            noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 1);
            if (noTileCase != null)
            {
                BoostHealOnCase(noTileCase, ResourcesFight.BoostHealer);
            }
        }

        foreach (BoostSpellPeriodicHeal boost in m_boosts)
        {
            // A duration of float.MaxValue keeps each boost alive until ExitCase sets its duration
            // to zero.
            boost.BoostDuration = float.MaxValue;
            boost.PeriodicSec = MainGameplay.Instance.Datas.HealerPassiveTicInterval;
            // The heal per tick scales with group size: initial value + units × per-unit value.
            boost.BoostValue = MainGameplay.Instance.Datas.HealerPassiveInitialValue + (group.UnitsCount *
                MainGameplay.Instance.Datas.HealerPassiveValuePerUnit);
        }
    }

    internal override void ExitCase(HeroGroupView group, BoardCase boardCase)
    {
        // Ending the boosts here is what stops the aura; clearing the list afterwards keeps the
        // next EnterCase from touching boosts that are already dead.
        foreach (BoostSpellPeriodicHeal boost in m_boosts)
        {
            boost.BoostDuration = 0.0f;
        }
        m_boosts.Clear();
    }

    public override void LaunchSpell(HeroGroupView group)
    {
        if (LeaderCapacity != null)
        {
            LeaderCapacity.ApplyLeaderSpellEffect(group);
        }

        // Healing all groups takes priority over healing the most wounded. Both flags are cleared
        // after the cast, so each one works for a single cast.
        if (m_healAllGroups)
        {
            HealAllSpell(group);
        }
        else if (m_healLowestHealthGroup)
        {
            HealLowestSpell(group);
        }
        else
        {
            HealBaseSpell(group);
        }

        m_healAllGroups = false;
        m_healLowestHealthGroup = false;
    }

    public void HealBaseSpell(HeroGroupView group)
    {
        for (int x = -1; x < 2; x++)
        {
            for (int y = -1; y < 2; y++)
            {
                // Skipping the four diagonal corners of the 3×3 square leaves five cells: the
                // caster's own cell and its four orthogonal neighbours.
                if (Mathf.Abs(x) == 1 && Mathf.Abs(y) == 1)
                {
                    continue;
                }

                BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + x, group.GetCase().Y + y);
                if (boardCase == null)
                {
                    continue;
                }

                // Empty cells still show the heal effect, because Heal spawns the visual before
                // checking for a group.
                Heal(boardCase, MainGameplay.Instance.Datas.HealerSpellInitialValue + MainGameplay.Instance.Datas.HealerSpellHealPerUnit * group.UnitsCount);
            }
        }
    }

    internal void HealAllSpell(HeroGroupView group)
    {
        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            // The amount comes from the caster's unit count, not from the size of the group being
            // healed.
            Heal(playerGroup.GetCase(), MainGameplay.Instance.Datas.HealerSpellInitialValue + MainGameplay.Instance.Datas.HealerSpellHealPerUnit * group.UnitsCount);
        }
    }

    internal void HealLowestSpell(HeroGroupView group)
    {
        float lowestHealth = float.MaxValue;
        HeroGroupView wounded = group;
        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            float groupHealth = float.MaxValue;
            // Groups at full life count as float.MaxValue, so they are never picked over a wounded
            // group. If nobody is wounded, the caster itself is healed.
            if (playerGroup.GroupLife < playerGroup.GroupLifeMax)
            {
                groupHealth = playerGroup.GroupLife;
            }
            // A strict comparison keeps the first group on a tie. For example, lives 40/50, 20/100
            // and 60/60 select the group at 20.
            if (groupHealth < lowestHealth)
            {
                lowestHealth = groupHealth;
                wounded = playerGroup;
            }
        }

        // The single target gets twice the base heal amount.
        Heal(wounded.GetCase(), (MainGameplay.Instance.Datas.HealerSpellInitialValue + MainGameplay.Instance.Datas.HealerSpellHealPerUnit * group.UnitsCount) * 2);
    }

    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackHealer);
    }

    public void BoostHealOnCase(BoardCase boardCase, ResourcesFight resource)
    {
        GameObject boost = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, resource);
        GameObject boostGO = Object.Instantiate(boost);
        boostGO.transform.position = boardCase.transform.position;

        BoostSpellPeriodicHeal boostScript = boostGO.GetComponent<BoostSpellPeriodicHeal>();
        boostScript.CurrentCase = boardCase;

        m_boosts.Add(boostScript);
    }

    public static void Heal(BoardCase boardCase, float healValue)
    {
        if (boardCase == null)
        {
            return;
        }

        if (MainGameplay.Instance.HealthBonus > 0.0001f)
        {
            // HealthBonus is a percentage: a bonus of 20 turns a heal of 50 into 60. The small
            // threshold skips the bonus when it is effectively zero.
            healValue += (MainGameplay.Instance.HealthBonus / 100f) * healValue;
        }

        GameObject healPrefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.HealSpell);
        GameObject healFx = Object.Instantiate(healPrefab);
        healFx.transform.position = boardCase.transform.position;

        if (boardCase.CurrentGroup != null)
        {
            boardCase.CurrentGroup.Heal(healValue);
        }
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            m_healLowestHealthGroup = true;
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_healAllGroups = true;
        }
    }

    #region Strengths

    internal override void RemoveEffect(int value)
    {
        // Every removal tears down the aura boosts, whatever the value passed in.
        ExitCase(null, null);
    }

    internal override void OnApply(CapacityType capacityType)
    {
        if (capacityType == CapacityType.BaseLeaderFirstCapacity)
        {
            m_aura = true;
        }
        else if (capacityType == CapacityType.BaseLeaderThirdCapacity)
        {
            m_aura = true;
            m_auraCross = true;
        }
    }

    internal override void OnUnApply(CapacityType capacityType)
    {
        // Any unapply turns off both the aura and the cross shape, whatever capacity is passed in.
        m_aura = false;
        m_auraCross = false;
    }

    #endregion
}
