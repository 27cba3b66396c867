/*
 * The lizard masseur enemy slams the three board cases of its own column. On each case it
 * fractures the lava effect, damages any hero group standing there and knocks that group sideways.
 * Attack1 picks the knockback direction once per attack from the enemy's cell, then calls
 * AttackCase for rows 0 to 2. MoveGroup reads that shared direction flag for every group hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AILizardManMassager : BaseAI
{
    #region Fields
    public AIAttackDefinition Attack;
    private bool m_repulseToRight;
    #endregion Fields
    #region Constructors
    public AILizardManMassager(EnemyView enemy)
        : base(enemy)
    {
        List<FieldData> ListValues = enemy.Informations.AIParams;
        Attack = ListValues[0].AttackDefinition;
        ListActions = ListValues[1].ListSequenceActions;
    }
    #endregion Constructors
    #region Methods
    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();
    }

    protected override IEnumerator Attack1()
    {
        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.2f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lizardMasseur/SFX_LizardMasseur_attack_01");
        yield return new WaitForSeconds(0.6f);
        m_repulseToRight = true;
        // In the middle cell 1 the side is a coin flip, since Range(0, 2) returns 0 or 1. From
        // cell 0 groups go right, and from any other cell they go left.
        if (m_enemy.CurrentCell == 1)
        {
            m_repulseToRight = UnityEngine.Random.Range(0, 2) > 0;
        }
        else
        {
            m_repulseToRight = m_enemy.CurrentCell == 0 ? true : false;
        }
        BaseGameEvent.ShakeCameraBig(0);
        for (int index = 0; index < 3; index++)
        {
            AttackCase(MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, index));
        }
    }

    protected void AttackCase(BoardCase boardCase)
    {
        // The cast yields null when the case holds no LavaCaseEffect, and SetState would then
        // throw.
        LavaCaseEffect currentEffect = boardCase.CurrentEffectOnTile as LavaCaseEffect;
        currentEffect.SetState(LavaCaseState.Fractured);

        if (boardCase.CurrentGroup != null)
        {
            boardCase.DoDamage(GetDamage(Attack.AttackValue));
            MoveGroup(boardCase.CurrentGroup);
        }
        ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BigImpactFX).transform.position = boardCase.transform.position;
    }

    private void MoveGroup(HeroGroupView group)
    {
        BoardCase targetCase1;
        BoardCase targetCase2;
        // targetCase1 is the neighbour in the knockback direction, and targetCase2 is the
        // neighbour on the opposite side.
        targetCase1 = MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + (m_repulseToRight ? 1 : -1), group.GetCase().Y);
        targetCase2 = MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + (m_repulseToRight ? -1 : 1), group.GetCase().Y);


        // With no neighbour in the knockback direction the group stays put, even when the opposite
        // side is free.
        if (targetCase1 != null)
        {
            bool allowToSwitchCase = true;
            if (targetCase1.CurrentGroup != null)
            {
                // If the first neighbour is occupied, the group tries one case further in the same
                // direction, then the opposite neighbour. For example, pushed right from X 1 with
                // X 2 taken, it lands on X 3 if that case exists and is free, otherwise on X 0 if
                // free, otherwise it stays.
                BoardCase caseBeyond = MainGameplay.Instance.Board.GetCaseAt(targetCase1.X + (m_repulseToRight ? 1 : -1), targetCase1.Y);

                if (caseBeyond != null && caseBeyond.CurrentGroup == null)
                {
                    targetCase1 = caseBeyond;
                }
                else if (targetCase2 != null && targetCase2.CurrentGroup == null)
                {
                    targetCase1 = targetCase2;
                }
                else
                {
                    allowToSwitchCase = false;
                }
            }
            if (allowToSwitchCase)
            {
                group.SetCase(targetCase1);
            }

        }
    }
    #endregion Methods
}
