/*
 * Drives an enemy that leaps around the board in a chain of jumps, damaging whatever is on each
 * landing case, then leaps back to where it began. BeforeStart fills a table that gives, for each
 * case, the next case in each turning direction, and Attack1 walks that table JumpCount times.
 * Each jump goes through SetAnimDirection, FreeCase, the tween, CheckDamage and LockCase, with
 * m_currentCase carrying the occupied case from one jump to the next. ReturnToStartPosition clears
 * that field so the next attack starts again from the enemy's own cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIKnight : BaseAI
{
    #region Global Members
    public AIAttackDefinition Attack;
    public float JumpDelay = 0.5f;
    public int JumpCount = 3;

    private Direction directionIndex;
    /// <summary>
    /// Maps a case index to {ClockWise next, AntiClockWise next}. Key -1 is a start entry; no key
    /// or value is 4, so every lookup in Attack1 finds a key.
    /// </summary>
    private Dictionary<int, int[]> m_targetCases = new Dictionary<int, int[]>();
    /// <summary>
    /// The case the enemy currently blocks, or null before the first jump and after the return.
    /// </summary>
    BoardCase m_currentCase;
    #endregion

    enum Direction { ClockWise, AntiClockWise }
    #region Initialization
    public AIKnight(EnemyView enemy) : base(enemy)
    {
        List<FieldData> details = enemy.Informations.AIParams;
        Attack = details[0].AttackDefinition;
        ListActions = details[1].ListSequenceActions;
        JumpDelay = details[0].FloatValue;
        JumpCount = details[1].IntValue;
    }

    public override void BeforeStart()
    {
        // Dictionary.Add throws on an existing key, so this must run only once per instance.
        m_targetCases.Add(-1, new int[2] { 7, 1 });
        m_targetCases.Add(0, new int[2] { 5, 7 });
        m_targetCases.Add(1, new int[2] { 8, 6 });
        m_targetCases.Add(2, new int[2] { 7, 3 });
        m_targetCases.Add(3, new int[2] { 2, 8 });
        m_targetCases.Add(5, new int[2] { 6, 0 });
        m_targetCases.Add(6, new int[2] { 1, 5 });
        m_targetCases.Add(7, new int[2] { 0, 2 });
        m_targetCases.Add(8, new int[2] { 3, 1 });
    }
    #endregion Initialization

    #region custom methods

    protected override IEnumerator Attack1()
    {
        m_enemy.Attackable = false;
        m_startPosition = m_enemy.transform.position;
        int jumps = 3;
        bool start = false;

        // From cell 0 or 2 the walk starts at key 3, and the first jump takes the opposite slot.
        // For example, cell 0 with JumpCount 3 lands on [3][1]=8, then [8][0]=3, then [3][0]=2.
        // Other cells start at key -1 in a random direction; clockwise gives 7, 0, 5.
        if (m_enemy.CurrentCell == 0)
        {
            directionIndex = Direction.ClockWise;
        }
        else if (m_enemy.CurrentCell == 2)
        {
            directionIndex = Direction.AntiClockWise;
        }
        else
        {
            directionIndex = (Direction)Random.Range(0, 2);
            jumps = -1;
            start = true;
        }

        int previousTileIndex = jumps;
        for (int i = 0; i < JumpCount; i++)
        {
            if(i == 0 && !start)
            {
                yield return JumpTo(GetCase(m_targetCases[previousTileIndex][1 - (int)directionIndex]));
                previousTileIndex = m_targetCases[previousTileIndex][1 - (int)directionIndex];
            }
            else
            {
                yield return JumpTo(GetCase(m_targetCases[previousTileIndex][(int)directionIndex]));
                previousTileIndex = m_targetCases[previousTileIndex][(int)directionIndex];
            }

            yield return new WaitForSeconds(JumpDelay);

        }

        yield return ReturnToStartPosition();

        // Attackable stays false from the first jump until the enemy is back at m_startPosition.
        m_enemy.Attackable = true;
    }

    private BoardCase GetCase(int index)
    {
        return MainGameplay.Instance.Board.Cases[index];
    }

    private int CaseIndex(BoardCase boardCase)
    {
        return MainGameplay.Instance.Board.Cases.IndexOf(boardCase);
    }

    protected IEnumerator JumpTo(BoardCase boardCase)
    {
        // Must run before FreeCase and LockCase, because it compares the target with
        // m_currentCase, the case being left.
        SetAnimDirection(boardCase);
        FreeCase();
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, 0.7f);
        yield return new WaitForSeconds(0.2f);
        // X and Y are tweened separately over 0.5 s; the next 0.5 s wait lets both finish before
        // damage is applied.
        LeanTween.moveX(m_enemy.gameObject, boardCase.transform.position.x, 0.5f).setEaseInOutCubic();
        LeanTween.moveY(m_enemy.gameObject, boardCase.transform.position.y, 0.5f).setEaseInOutCubic();
        yield return new WaitForSeconds(0.5f);
        BaseGameEvent.ShakeCameraBig();
        CheckDamage(boardCase);

        LockCase(boardCase);
    }

    protected IEnumerator JumpToStart()
    {
        FreeCase();
        yield return new WaitForSeconds(0.2f);
        LeanTween.moveX(m_enemy.gameObject, m_startPosition.x, 0.5f).setEaseInOutCubic();
        LeanTween.moveY(m_enemy.gameObject, m_startPosition.y, 0.5f).setEaseInOutCubic();
        yield return new WaitForSeconds(0.5f);
        BaseGameEvent.ShakeCameraBig();
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        m_enemy.transform.localScale = new Vector3(1, 1, 1);
        m_enemy.SetState("IdleUp");
        m_enemy.PlayAction("AttackUp");

        yield return JumpToStart();
        m_enemy.SetState("Idle");
        // Clearing this makes the next SetAnimDirection choose its facing from CurrentCell.
        m_currentCase = null;
    }

    private void FreeCase()
    {
        if (m_currentCase != null)
        {
            m_currentCase.Blocked = false;
        }
    }

    private void LockCase(BoardCase boardCase)
    {
        if (boardCase == null)
            return;

        // An already blocked case is left as it is, and m_currentCase keeps the previous case,
        // which FreeCase has already released.
        if (!boardCase.Blocked)
        {
            boardCase.Blocked = true;
            m_currentCase = boardCase;
        }
    }

    private void SetAnimDirection(BoardCase targetCase)
    {
        // If the move is 2 apart in neither X nor Y, only this scale reset applies and the
        // animation stays as it was.
        m_enemy.transform.localScale = new Vector3(1, 1, 1);

        if (m_currentCase == null)
        {
            // Before the first jump, facing comes from the enemy's cell: cell 0 flips x so the
            // left animations face right, and cell 2 uses them unflipped.
            if (m_enemy.CurrentCell == 0)
            {
                m_enemy.transform.localScale = new Vector3(-1, 1, 1);
                m_enemy.SetState("IdleLeft");
                m_enemy.PlayAction("AttackLeft");
            }
            else if (m_enemy.CurrentCell == 2)
            {
                m_enemy.SetState("IdleLeft");
                m_enemy.PlayAction("AttackLeft");
            }
            else
            {
                m_enemy.SetState("Idle");
                m_enemy.PlayAction("Attack");
            }
        }
        else
        {
            // DIST = 2 = RIGHT OR LEFT
            if (Mathf.Abs(m_currentCase.X - targetCase.X) == 2)
            {
                // Flipping when moving toward a larger X reuses the left-facing animations for
                // rightward jumps.
                if (m_currentCase.X < targetCase.X)
                {
                    m_enemy.transform.localScale = new Vector3(-1, 1, 1);
                }
                m_enemy.SetState("IdleLeft");
                m_enemy.PlayAction("AttackLeft");
            }
            else if (Mathf.Abs(m_currentCase.Y - targetCase.Y) == 2) // UP OR DOWN
            {
                if (m_currentCase.Y < targetCase.Y)
                {
                    m_enemy.SetState("IdleUp");
                    m_enemy.PlayAction("AttackUp");
                }
                else
                {
                    m_enemy.SetState("Idle");
                    m_enemy.PlayAction("Attack");
                }
            }
        }
    }

    private void CheckDamage(BoardCase targetCase)
    {
        if (targetCase.CurrentItemOnTile != null)
        {
            Object.Destroy(targetCase.CurrentItemOnTile.gameObject);
        }
        if (targetCase.CurrentGroup != null)
        {
            // A group takes damage only if CanDamage accepts the amount, but it is pushed to a
            // free case either way, unless GetFreeCase returns null.
            if (targetCase.CanDamage(GetDamage(Attack.AttackValue)))
            {
                targetCase.DoDamage(GetDamage(Attack.AttackValue));
            }
            BoardCase boardCaseTarget = MainGameplay.Instance.Board.GetFreeCase();
            if (boardCaseTarget != null)
                targetCase.CurrentGroup.MoveFly(boardCaseTarget, 0.3f);
        }
    }
    #endregion Public
}
