/*
 * Drives the mana healer class: a spell that gives mana to nearby or all allied groups, plus an
 * optional passive mana-regen aura. Its structure mirrors the healer. AddEffect arms one-shot
 * flags that LaunchSpell reads and then clears. OnApply enables the aura, which EnterCase lays on
 * the neighbouring cells during a fight and ExitCase removes. ManaHeal gives the actual mana,
 * sized by the caster's unit count, and can also refund mana to the caster. ManaHealVisual only
 * spawns the effect and has no gameplay result.
 */
using System.Collections.Generic;
using UnityEngine;

class ManaHealerBehavior : AuraClassBehavior
{
    private bool m_allGroupGainMana;
    private bool m_selfManaRegen;

    private bool m_aura;
    private bool m_auraCross;
    private List<BoostSpell> m_boosts = new List<BoostSpell>();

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

        // The left and right neighbours always receive the aura; the cross variant adds the cells
        // above and below. Cells off the board are skipped.
        BoardCase noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
        if (noTileCase != null)
        {
            ManaHealOnCase(noTileCase, ResourcesFight.BoostManaHealer);
        }

        noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
        if (noTileCase != null)
        {
            ManaHealOnCase(noTileCase, ResourcesFight.BoostManaHealer);
        }

        if (m_auraCross)
        {
            noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y + 1);
            if (noTileCase != null)
            {
                ManaHealOnCase(noTileCase, ResourcesFight.BoostManaHealer);
            }

            noTileCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 1);
            if (noTileCase != null)
            {
                ManaHealOnCase(noTileCase, ResourcesFight.BoostManaHealer);
            }
        }

        foreach (BoostSpell boost in m_boosts)
        {
            boost.BoostDuration = float.MaxValue;
            // Every tracked boost lasts until ExitCase and uses the configured passive multiplier
            // as its value.
            boost.BoostValue = MainGameplay.Instance.Datas.ManaHealerPassiveMul;
        }
    }

    internal override void ExitCase(HeroGroupView group, BoardCase boardCase)
    {
        foreach (BoostSpell boost in m_boosts)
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

        if (m_allGroupGainMana)
        {
            ManaHealAllSpell(group);
        }
        else
        {
            ManaHealBaseSpell(group);
        }

        // Both flags are one-shot. The self-regen flag is read inside ManaHeal during the spell,
        // so it has to be cleared only after the spell runs.
        m_allGroupGainMana = false;
        m_selfManaRegen = false;
    }

    internal void ManaHealOnCase(BoardCase boardCase, ResourcesFight resource)
    {
        // The prefab is always the mana-healer boost; the resource argument is not read.
        GameObject boost = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.BoostManaHealer);
        GameObject boostGO = Object.Instantiate(boost);
        boostGO.transform.position = boardCase.transform.position;

        BoostSpell boostScript = boostGO.GetComponent<BoostSpell>();
        boostScript.Type = BoostSpell.BoostType.ManaRegen;
        // The boost is registered on the cell as well as in m_boosts, so the cell knows a
        // mana-regen boost is present.
        boardCase.SetBoost(boostScript);

        m_boosts.Add(boostScript);
    }

    internal void ManaHealBaseSpell(HeroGroupView group)
    {
        for (int x = -1; x < 2; x++)
        {
            // Only the caster's row is covered: the cells at x-1, x and x+1.
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + x, group.GetCase().Y);
            if (boardCase == null)
            {
                continue;
            }
            ManaHealVisual(boardCase);
            // The caster's own cell shows the effect but gets no mana; only the left and right
            // neighbours are healed.
            if (Mathf.Abs(x) == 0)
            {
                continue;
            }

            ManaHeal(boardCase, group);
        }
    }

    internal void ManaHealAllSpell(HeroGroupView group)
    {
        ManaHealVisual(group.GetCase());
        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            // The caster is excluded from the gain, but its cell still shows the effect from the
            // first call above.
            if (playerGroup != group)
            {
                ManaHealVisual(playerGroup.GetCase());
                ManaHeal(playerGroup.GetCase(), group);
            }
        }
    }

    internal void ManaHeal(BoardCase boardCase, HeroGroupView group)
    {
        if (boardCase.CurrentGroup != null)
        {
            // The mana given is initial value + increment × the caster's unit count. Empty cells
            // give nothing and trigger no refund.
            boardCase.CurrentGroup.AddMana(MainGameplay.Instance.Datas.ManaHealerSpellInitialValue + MainGameplay.Instance.Datas.ManaHealerSpellIncrementalValue * group.UnitsCount);
            if (m_selfManaRegen)
            {
                // The refund is paid once per group that actually received mana. For example, a
                // base spell with both neighbours occupied refunds the caster twice.
                group.AddMana(MainGameplay.Instance.Datas.ManaHealerSelfManaHeal);
            }
        }
    }
    internal void ManaHealVisual(BoardCase boardCase)
    {
        GameObject healPrefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.ManaHealSpell);
        GameObject healFx = Object.Instantiate(healPrefab);
        healFx.transform.position = boardCase.transform.position;
    }
    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackHealer);
    }

    #region Strengths

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            m_selfManaRegen = true;
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_allGroupGainMana = true;
        }
    }

    internal override void RemoveEffect(int value)
    {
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
        m_aura = false;
        m_auraCross = false;
    }

    #endregion
}
