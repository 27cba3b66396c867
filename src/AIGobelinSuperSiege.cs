/*
 * Siege goblin AI whose area attack spawns a warrior effect at board case 5 and sweeps cases 2, 4,
 * 6 and 8, damaging each occupied case and flying its group to another case. The attack definition
 * comes from AI parameter entry 0, and the action list comes from entry 1. MoveGroup shifts a
 * group by a direction, or stuns it and records it in m_groupsToDamage when it cannot move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIGobelinSuperSiege : BaseAI
{
    public AIAttackDefinition Attack;

    private int? m_index;

    private List<HeroGroupView> m_groupsToDamage = new List<HeroGroupView>();

    public AIGobelinSuperSiege(EnemyView enemy) : base(enemy)
    {
        var fieldsAI = enemy.Informations.AIParams;
        Attack = fieldsAI[0].AttackDefinition;

        ListActions = fieldsAI[1].ListSequenceActions;
    }

    protected override IEnumerator AttackAround(int index)
    {
        var warrior = ResourcesManager.Instance.Instantiate(
                        ResourcesCollection.Fight, ResourcesFight.AttackWarrior);
        warrior.transform.position = MainGameplay.Instance.Board.Cases[5].transform.position;

        // Stepping by two visits cases 2, 4, 6 and 8.
        for (int i = 2; i <= 8; i += 2)
        {
            BoardCase bCase = MainGameplay.Instance.Board.Cases[i];

            if (bCase.CurrentGroup != null)
            {
                bCase.CurrentGroup.AreaDamage(GetDamage(Attack.AttackValue));

                // Landing case: first two cases back (from 6, case 4), then one back (case 5),
                // otherwise any free case the board returns.
                BoardCase caseToMove = MainGameplay.Instance.Board.Cases[i - 2];
                if (caseToMove.CurrentGroup != null)
                {
                    caseToMove = MainGameplay.Instance.Board.Cases[i - 1];
                    if (caseToMove.CurrentGroup != null)
                    {
                        caseToMove = MainGameplay.Instance.Board.GetFreeCase();
                    }
                }

                bCase.CurrentGroup.MoveFly(caseToMove, 0.3f);
            }
        }

        // All the work above happens in one frame; the iterator ends here.
        yield break;
    }

    /// <summary>
    /// Takes y before x, while GetCaseAt takes x first.
    /// </summary>
    private void MoveGroup(int directionX, int directionY, int y, int x)
    {
        HeroGroupView group = MainGameplay.Instance.Board.GetCaseAt(x, y).CurrentGroup;

        if (group != null)
        {
            BoardCase newCase = MainGameplay.Instance.Board.GetCaseAt(x + directionX, y + directionY);

            // A null case (off the board) or an occupied one blocks the move; the group then stays
            // put, is stunned and is queued for damage.
            if (newCase != null && newCase.CurrentGroup == null)
            {
                group.SetCase(newCase);
            }
            else
            {
                m_groupsToDamage.Add(group);
                group.StartStun();
            }
        }
    }
}
