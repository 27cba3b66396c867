/*
 * Drives an enemy that hops down its board column row by row, swerves into an adjacent column when
 * a player group stands there, then leaves the bottom of the board and reappears at its start.
 * Attack1 sequences the hops. JumpTo moves the enemy and, for board cases, releases the previous
 * case through FreeCase and blocks the landing case through LockCase, so m_currentCase names at
 * most one case this enemy holds. CheckDamage clears the landing case, damages its group and
 * throws the group to a free case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPawn : BaseAI
{
    public AIAttackDefinition Attack;
    public float CheckDelay = 0.5f;
    public float NoTargetDelay = 0.5f;
    public float OutOfGridDelay = 0.5f;

    private BoardCase m_currentCase;
    private float m_caseSize;

    public AIPawn(EnemyView enemy) : base(enemy)
    {
        // AIParams needs at least three entries: entry 0 gives the attack and post-hop delay,
        // entry 1 the action list and no-target delay, and entry 2 the off-grid delay.
        var parameters = enemy.Informations.AIParams;
        Attack = parameters[0].AttackDefinition;
        ListActions = parameters[1].ListSequenceActions;
        CheckDelay = parameters[0].FloatValue;
        NoTargetDelay = parameters[1].FloatValue;
        OutOfGridDelay = parameters[2].FloatValue;
    }

    public override void BeforeStart()
    {
        // This is the vertical distance between the first two board cases, and Attack1 uses it as
        // the length of each step off the board.
        m_caseSize = MainGameplay.Instance.Board.Cases[1].transform.position.y - MainGameplay.Instance.Board.Cases[0].transform.position.y;
    }

    protected override IEnumerator Attack1()
    {
        bool targetFound;
        BoardCase target;

        m_enemy.Attackable = false;
        m_startPosition = m_enemy.transform.position;
        int startX = m_enemy.CurrentCell;

        // i is the row index, walked from 2 down to 0.
        for (int i = 2; i >= 0; i--)
        {
            //Get closest target in front
            targetFound = false ;
            target = MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, i);

            // The left neighbour is checked before the right one, so a group on the left wins when
            // both sides hold one.
            var currentCase = MainGameplay.Instance.Board.GetCaseAt(target.X - 1, target.Y);
            if(currentCase != null && currentCase.CurrentGroup != null)
            {
                targetFound = true;
            }
            else
            {
                currentCase = MainGameplay.Instance.Board.GetCaseAt(target.X + 1, target.Y);
                if (currentCase != null && currentCase.CurrentGroup != null)
                {
                    targetFound = true;
                }
            }

            // The first hop, at row 2, always lands in the enemy's own column. After that, an
            // adjacent group pulls the enemy sideways. Example: with CurrentCell 1 and a group at
            // (0, 1), row 1 sends the enemy to (0, 1) and sets CurrentCell to 0, so row 0 is
            // searched around column 0.
            if (i != 2 && targetFound)
            {
                yield return JumpTo(currentCase);
                CheckDamage(currentCase);
                m_enemy.CurrentCell = currentCase.X;
            }
            else
            {
                yield return new WaitForSeconds(NoTargetDelay);
                yield return JumpTo(target);
                CheckDamage(target);
                m_enemy.CurrentCell = target.X;
            }

            yield return new WaitForSeconds(CheckDelay);
        }

        // Four hops of one case height each take the enemy below the grid without holding any
        // case.
        for (int i = 0; i < 4; i++)
        {
            yield return JumpTo(new Vector3(m_enemy.transform.position.x,
                                    m_enemy.transform.position.y - m_caseSize,
                                    0));

            yield return new WaitForSeconds(OutOfGridDelay);
        }

        FreeCase();

        yield return ReturnToStartPosition();

        // Sideways hops changed CurrentCell, so it is restored along with the start position.
        m_enemy.CurrentCell = startX;
        m_enemy.Attackable = true;
    }

    protected IEnumerator JumpTo(BoardCase boardCase)
    {
        FreeCase();

        m_enemy.PlayAction("Attack");
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, 0.7f);
        yield return new WaitForSeconds(0.2f);
        LeanTween.moveX(m_enemy.gameObject, boardCase.transform.position.x - 0.02f, 0.5f).setEaseInOutCubic();
        LeanTween.moveY(m_enemy.gameObject, boardCase.transform.position.y - 0.02f, 0.5f).setEaseInOutCubic();
        yield return new WaitForSeconds(0.5f);
        // The case is locked only after the 0.5 s tween, so it becomes blocked once the enemy has
        // landed.
        LockCase(boardCase);
    }

    /// <summary>
    /// This is used for the off-grid steps, so it shows no target marker and locks no case.
    /// </summary>
    protected IEnumerator JumpTo(Vector3 pos)
    {
        FreeCase();

        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.2f);
        LeanTween.moveX(m_enemy.gameObject, pos.x, 0.5f).setEaseInOutCubic();
        LeanTween.moveY(m_enemy.gameObject, pos.y, 0.5f).setEaseInOutCubic();
        yield return new WaitForSeconds(0.5f);
    }

    private void FreeCase()
    {
        // Only the case this enemy locked is released; a case blocked by anything else is left
        // alone here.
        if (m_currentCase != null)
        {
            m_currentCase.Blocked = false;
            m_currentCase = null;
        }
    }

    private void LockCase(BoardCase boardCase)
    {
        if(boardCase == null)
        {
            return;
        }

        // A case already blocked is not taken, and the enemy holds no case until its next lock.
        if(boardCase.Blocked == false)
        {
            boardCase.Blocked = true;
            m_currentCase = boardCase;
        }
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.3f);
        // The sprite is raised two units while the root snaps to the start, then falls back to its
        // local origin over 0.3 s before the camera shake.
        m_enemy.SpriteRenderer.transform.localPosition = new Vector3(0, 2, 0);
        m_enemy.transform.position = m_startPosition;
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0, 0.3f).setEaseInSine();

        yield return new WaitForSeconds(0.3f);
        BaseGameEvent.ShakeCameraBig();
    }

    private void CheckDamage(BoardCase targetCase)
    {
        if (targetCase.CurrentItemOnTile != null)
        {
            GameObject.Destroy(targetCase.CurrentItemOnTile.gameObject);
        }

        if(targetCase.CurrentGroup != null)
        {
            // Damage is applied only when CanDamage allows it, but the group is moved either way.
            // If GetFreeCase returns null, the group stays where it is.
            if (targetCase.CanDamage(GetDamage(Attack.AttackValue, false)))
            {
                targetCase.DoDamage(GetDamage(Attack.AttackValue, false));
            }

            //Move away group
            BoardCase destCase = MainGameplay.Instance.Board.GetFreeCase();
            if(destCase != null)
            {
                targetCase.CurrentGroup.MoveFly(destCase, 0.3f);
            }
        }
    }
}
