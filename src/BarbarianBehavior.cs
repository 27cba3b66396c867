/*
 * Melee class whose spell sends every unit of the group charging at the target, followed by one
 * damage hit. PlayUlti starts a staggered AttackUlti animation for each unit, waits, and then
 * computes damage from the unit count. The leader capacity adds a bonus through m_damageUp, which
 * AddEffect fills in while ApplyLeaderSpellEffect runs. The group can avoid attacks while the
 * charge lasts.
 */
using System.Collections;
using UnityEngine;

internal class BarbarianBehavior : BaseClassBehavior
{
	/// <summary>
	/// Extra spell damage from a leader capacity. It is zeroed before ApplyLeaderSpellEffect so
	/// that only the current cast's bonus counts.
	/// </summary>
	private int m_damageUp;


    /// <summary>
    /// Barbarians attack in melee, unlike the base class default.
    /// </summary>
    internal override bool IsRange()
    {
        return false;
    }

    public override void LaunchSpell(HeroGroupView group)
    {
        MainGameplay.Instance.StartCoroutine(PlayUlti(group));

    }

    private IEnumerator PlayUlti(HeroGroupView group)
    {
        EnemyView enemy = group.GetTarget();
        if (enemy != null)
        {
            group.CanAvoidAttack = true;

            var i = 0;
            foreach (var unit in group.Units)
            {
                // Each unit starts 0.05 s after the previous one; with 4 units the delays are 0,
                // 0.05, 0.1 and 0.15 s.
                float waitTime = i * 0.05f;
                MainGameplay.Instance.StartCoroutine(AttackUlti(unit, enemy, waitTime));
                i++;
            }
            yield return new WaitForSeconds(0.15f);

            // For example, 5 units at 10 damage per unit give 50 before the leader bonus.
            int totalDamage = group.UnitsCount * MainGameplay.Instance.Datas.BarbarianSpellDamagePerUnit;
            if (LeaderCapacity != null)
            {
                m_damageUp = 0;
                LeaderCapacity.ApplyLeaderSpellEffect(group);
                totalDamage += m_damageUp;
            }
            enemy.Hit(totalDamage, HitType.FightNormal, true);

            // A brief time stop on impact, then another 0.2 s before the group can be attacked
            // again.
            TimeManager.Instance.StopTime(0.1f);
            yield return new WaitForSeconds(0.2f);
            group.CanAvoidAttack = false;
        }
    }

    private IEnumerator AttackUlti(UnitView unit, EnemyView enemy, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        unit.ActorView.PlayAction("Attack");
        // Ping-pong with one loop moves the unit to the enemy and back, 0.2 s each way, while its
        // sprite hops up 0.15 and down again.
        LeanTween.move(unit.gameObject, enemy.transform.position, 0.2f).setLoopPingPong(1).setEaseInOutCubic();
        LeanTween.moveLocalY(unit.SpriteRenderer.gameObject, 0.15f, 0.1f).setLoopPingPong(1).setEaseInOutCubic();
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderFirstCapacity)
        {
            AddUnitCountDamageSpell(group, 0);
        }
        else if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            AddGoldSpell(group);
        }
        else if (value == CapacityType.BaseLeaderThirdCapacity)
        {
            AddUnitCountDamageSpell(group, 1);
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            AddNeighborDamageSpell(group);
        }
    }

    internal void AddGoldSpell(HeroGroupView group)
    {
        // Adds gold equal to the group's unit count.
        GameplayTools.AddGold(group, group.UnitsCount);
    }

    internal void AddUnitCountDamageSpell(HeroGroupView group, int dataIndex)
    {
        // Overwrites m_damageUp with the unit count times the per-unit bonus at the given capacity
        // index.
        m_damageUp = group.UnitsCount * MainGameplay.Instance.Datas.BarbarianSpellAdditionalDamagePerUnit[dataIndex];
    }

    internal void AddNeighborDamageSpell(HeroGroupView group)
    {
        int groupAmount = 0;
        var boardCase = group.GetCase();
        // Only the left and right neighbours on the same row count; a missing case or an empty one
        // adds nothing.
        var rightCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
        var leftCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);


        if (rightCase != null && rightCase.CurrentGroup != null)
        {
            groupAmount += rightCase.CurrentGroup.UnitsCount;
        }
        if (leftCase != null && leftCase.CurrentGroup != null)
        {
            groupAmount += leftCase.CurrentGroup.UnitsCount;
        }
        // For example, 3 units to the right and 2 to the left at 4 damage per unit give 20.
        m_damageUp = groupAmount * MainGameplay.Instance.Datas.BarbarianLeaderSpellDamagePerNeighborUnit;
    }

    internal override bool CanLaunchSpell(HeroGroupView group)
    {
        return group.GetTarget() != null && group.GetTarget().Attackable;
    }
}
