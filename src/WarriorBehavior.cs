/*
 * Gives the warrior a spell that places shield objects on board cases, with an absorb value that
 * grows with the casting group's unit count. By default there is one shield on the group's own
 * case. The second leader capacity makes it a golden shield multiplied by WarriorShieldValueMul,
 * and the fourth shields the three cases in the group's row. Both flags are cleared after every
 * cast, and the row shield wins when both are set. The first and third capacities heal at once by
 * a base value plus an amount per unit.
 */
using UnityEngine;

class WarriorBehavior : BaseClassBehavior
{
    bool m_rowShield = false;
    bool m_buffShield = false;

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

        if (m_rowShield)
        {
            // Columns 0 to 2 of the group's row; a null case is skipped inside CreateShield. Row
            // shields use a multiplier of 1 and the normal prefab.
            for (int i = 0; i < 3; i++)
            {
                BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(i, group.GetCase().Y);
                CreateShield(boardCase, group);
            }
        }
        else if (m_buffShield)
        {
            CreateShield(group.GetCase(), group, MainGameplay.Instance.Datas.WarriorShieldValueMul, true);
        }
        else
        {
            CreateShield(group.GetCase(), group);
        }

        m_rowShield = false;
        m_buffShield = false;
    }

    void HealOnSpell(HeroGroupView group, int dataIndex)
    {
        // For example, a base of 10 plus 2 per unit with 4 units heals 18. The dataIndex of 0 or 1
        // picks the first or third capacity's values.
        group.Heal(MainGameplay.Instance.Datas.WarriorHealBaseValue[dataIndex]
            + MainGameplay.Instance.Datas.WarriorHealOnSpellPerUnit[dataIndex] * group.UnitsCount);
    }

    public static void CreateShield(BoardCase boardCase, HeroGroupView group, float mul = 1, bool leader = false)
    {
        if (boardCase == null)
            return;
        GameObject prefab = null;
        if (leader)
        {
            prefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.ShieldSpellGolden);
        }
        else
        {
            prefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.ShieldSpell);
        }

        GameObject spell = Object.Instantiate(prefab);
        spell.transform.position = boardCase.transform.position;
        var shield = spell.GetComponent<ShieldSpell>();
        // For example, 5 per unit × 4 units × 1.5 gives a shield of 30.
        shield.DamageCount = MainGameplay.Instance.Datas.WarriorSpellShieldValuePerUnit * group.UnitsCount * mul;
        shield.SetCase(boardCase);
        // The shield is linked to the case in both directions: first to the case, then the case to
        // the shield.
        boardCase.SetShield(shield);
        // Hands the shield object to the current event's list of gameplay objects.
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(spell); 
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderFirstCapacity)
            HealOnSpell(group, 0);
        else if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            m_buffShield = true;
        }
        else if (value == CapacityType.BaseLeaderThirdCapacity)
        {
            HealOnSpell(group, 1);
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_rowShield = true;
        }
    }
}
