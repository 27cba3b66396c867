/*
 * Runs a rook-like enemy's charge: it drops row by row toward the nearest hero row, slides
 * sideways to the closest hero in that row, and ends by leaving the board and landing back at its
 * start. Each move segment shows a marker, waits, tweens the enemy, then moves its column lock in
 * AIManager and blocks the tile it lands on. While a segment runs, SetMove keeps a per-frame
 * DamageRoutine alive that hits and knocks away heroes the enemy passes over, each at most once
 * per segment. m_caseDistance, used by the final exit move, is set in BeforeStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AIRook : BaseAI
{
    /// <summary>
    /// Seconds per tile moved; every segment's duration is this times the number of tiles crossed.
    /// </summary>
    public float MoveTimePerCase = 0.2f;
    public float WaitMove = 0.5f;

    /// <summary>
    /// Delay between showing a target marker and starting the move; the marker lasts this delay
    /// plus the move time.
    /// </summary>
    public float DelayTargetMove;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Tile currently blocked by the rook; set by LockCase and unblocked, but not cleared, by
    /// FreeCase.
    /// </summary>
    private BoardCase m_currentCase;

    /// <summary>
    /// Y gap between board cases 0 and 1, set in BeforeStart; the exit move is measured in
    /// multiples of it.
    /// </summary>
    private float m_caseDistance;

    private const float m_distanceMul = 3.8f;
    /// <summary>
    /// True while a move tween runs; DamageRoutine loops on it.
    /// </summary>
    private bool m_moving;

    /// <summary>
    /// Heroes already hit in the current move segment, so each is damaged only once per segment.
    /// </summary>
    private List<HeroView> m_unitsHit = new List<HeroView>();

    /// <summary>
    /// Needs at least three AIParams entries: the first gives the attack and MoveTimePerCase, the
    /// second the action list and WaitMove, the third DelayTargetMove.
    /// </summary>
    public AIRook(EnemyView enemy) : base(enemy)
    {
        List<FieldData> list = enemy.Informations.AIParams;
        Attack = list[0].AttackDefinition;
        ListActions = list[1].ListSequenceActions;
        MoveTimePerCase = list[0].FloatValue;
        WaitMove = list[1].FloatValue;
        DelayTargetMove = list[2].FloatValue;
    }

    public override void BeforeStart()
    {
        m_caseDistance = MainGameplay.Instance.Board.Cases[1].transform.position.y - MainGameplay.Instance.Board.Cases[0].transform.position.y;
    }

    protected override IEnumerator Attack1()
    {
        m_startPosition = m_enemy.transform.position;

        m_enemy.Attackable = false;
        // Starting from row 3 makes GetNextRow first pick the highest hero row below it. Example:
        // heroes on rows 2 and 0 give a drop to row 2 lasting one MoveTimePerCase, then on to row
        // 0 lasting two.
        int row = 3;
        BoardCase boardCase = null;
        bool lineEnd = false;
        for (int i = 0; i < 3; i++)
        {
            if (lineEnd)
            {
                break;
            }

            int nextRow = GetNextRow(row);
            if (nextRow == -1)
            {
                break;
            }

            float time = (row - nextRow) * MoveTimePerCase;
            boardCase = MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, nextRow);
            yield return MoveToY(boardCase, time);

            int nextCol = GetNextCol(nextRow);
            time = Mathf.Abs(m_currentCase.X - nextCol) * MoveTimePerCase;
            // A sideways move ends the charge: lineEnd stops the loop on the next pass, after the
            // WaitMove pause.
            if (nextCol != -1)
            {
                yield return new WaitForSeconds(0.2f);

                boardCase = MainGameplay.Instance.Board.GetCaseAt(nextCol, nextRow);
                yield return MoveToX(boardCase, time);
                lineEnd = true;
            }

            row = nextRow;

            yield return new WaitForSeconds(WaitMove);
        }
        // Exit move of -(3.8 + Y) row gaps from the last blocked tile's row, at MoveTimePerCase
        // per gap. Example: Y = 1 and MoveTimePerCase 0.2 give 4.8 gaps in 0.96 seconds.
        yield return MoveToY(-(m_distanceMul + m_currentCase.Y) * m_caseDistance, MoveTimePerCase * (m_distanceMul + m_currentCase.Y));

        // The rook is then booked on column 1 with AIManager, whichever column it ended in.
        AIManager.Instance.UnLockCell(m_enemy.CurrentCell);
        AIManager.Instance.LockCell(1);
        m_enemy.CurrentCell = 1;

        SoundsManager.PlaySound("event:/SFX/Enemy/rook/SFX_Rook_attack_end_01");

        yield return ReturnToStartPosition();
        m_enemy.Attackable = true;
    }

    private IEnumerator MoveToX(BoardCase boardCase, float time)
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/rook/SFX_Rook_attack_start_01");

        // Negative when the target lies to the right, which flips the sprite with a -1 x scale;
        // MoveToY sets it back to 1.
        float mysign = m_enemy.transform.position.x - boardCase.transform.position.x;

        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, DelayTargetMove + time);

        yield return new WaitForSeconds(DelayTargetMove);
        SoundsManager.PlaySound("event:/SFX/Enemy/rook/SFX_Rook_attack_step_01");
        m_enemy.SetState("AttackSide");
        SetMove(true);

        if (mysign < 0)
        {
            m_enemy.transform.localScale = new Vector3(-1, 1, 1);
        }

        // Unblocks the previous tile before leaving; ActionOnCase blocks the new one on arrival.
        FreeCase();
        LeanTween.moveX(m_enemy.gameObject, boardCase.transform.position.x, time).setEaseInSine();

        yield return new WaitForSeconds(time);

        SetMove(false);
        m_enemy.SetState("IdleSide");
        ActionOnCase(boardCase);

    }

    private IEnumerator MoveToY(BoardCase boardCase, float time)
    {
        m_enemy.transform.localScale = new Vector3(1, 1, 1);

        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, DelayTargetMove + time);

        yield return new WaitForSeconds(DelayTargetMove);

        SoundsManager.PlaySound("event:/SFX/Enemy/rook/SFX_Rook_attack_start_01");
        m_enemy.SetState("Attack");
        SetMove(true);

        FreeCase();
        LeanTween.moveY(m_enemy.gameObject, boardCase.transform.position.y, time).setEaseInSine();

        yield return new WaitForSeconds(time);

        SetMove(false);
        m_enemy.SetState("Idle");
        ActionOnCase(boardCase);
    }

    /// <summary>
    /// Moves by a relative y offset with no target marker and no tile bookkeeping, so m_currentCase
    /// is left as it was.
    /// </summary>
    private IEnumerator MoveToY(float y, float time)
    {
        m_enemy.transform.localScale = new Vector3(1, 1, 1);

        SoundsManager.PlaySound("event:/SFX/Enemy/rook/SFX_Rook_attack_start_01");
        m_enemy.SetState("Attack");
        SetMove(true);
        FreeCase();

        LeanTween.moveY(m_enemy.gameObject, m_enemy.transform.position.y + y, time).setEaseInSine();

        yield return new WaitForSeconds(time);

        SetMove(false);
        m_enemy.SetState("Idle");
    }

    /// <summary>
    /// Moves the AIManager lock from the old column to the tile's column, destroys any item on the
    /// tile, then blocks the tile.
    /// </summary>
    private void ActionOnCase(BoardCase boardCase)
    {
        AIManager.Instance.UnLockCell(m_enemy.CurrentCell);
        AIManager.Instance.LockCell(boardCase.X);
        m_enemy.CurrentCell = boardCase.X;

        if (boardCase.CurrentItemOnTile != null)
        {
            UnityEngine.Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
        }

        LockCase(boardCase);
    }

    /// <summary>
    /// Collects hero columns in the given row among columns 0 to 2, skipping the rook's own tile,
    /// and returns the one nearest the rook's X, or -1 if none. Ties keep the lower column: from X
    /// = 1, heroes at 0 and 2 both give distance 1 and 0 wins, since only a strictly smaller
    /// distance replaces the result.
    /// </summary>
    private int GetNextCol(int currentRow)
    {
        List<int> units = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(i, currentRow);
            if (m_currentCase == boardCase || boardCase == null)
            {
                continue;
            }

            if (boardCase.CurrentGroup != null)
            {
                units.Add(boardCase.CurrentGroup.GetCase().X);
            }
        }

        int diff = -1;
        int min = 10;
        int result = -1;

        foreach (int x in units)
        {
            diff = Mathf.Abs(m_currentCase.X - x);

            if (diff <= 0 || result == m_enemy.CurrentCell)
            {
                continue;
            }
            if (diff < min)
            {
                min = diff;
                result = x;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the largest hero row strictly below currentRow, or -1 when none is left; from row 3
    /// with heroes on rows 0 and 2 it returns 2.
    /// </summary>
    private int GetNextRow(int currentRow)
    {
        List<int> units = new List<int>();
        foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
        {
            if (group.GetCase().Y < currentRow)
            {
                units.Add(group.GetCase().Y);
            }
        }

        if (units.Count == 0)
        {
            return -1;
        }

        units.Sort();
        return units[units.Count - 1];
    }

    private void FreeCase()
    {
        if (m_currentCase != null)
        {
            m_currentCase.Blocked = false;
        }
    }

    /// <summary>
    /// An already blocked tile is left alone and does not become m_currentCase.
    /// </summary>
    private void LockCase(BoardCase boardCase)
    {
        if (boardCase == null)
        {
            return;
        }
        if (boardCase.Blocked == false)
        {
            boardCase.Blocked = true;
            m_currentCase = boardCase;
        }
    }

    /// <summary>
    /// Each true call clears the hit list and starts a new DamageRoutine on MainGameplay; false
    /// lets the running one stop at its next check.
    /// </summary>
    private void SetMove(bool state)
    {
        m_moving = state;
        if (state)
        {
            m_unitsHit.Clear();
            MainGameplay.Instance.StartCoroutine(DamageRoutine());
        }
    }

    private IEnumerator DamageRoutine()
    {
        while (m_moving)
        {
            CheckDamage();

            yield return new WaitForEndOfFrame();
        }
    }

    private void CheckDamage()
    {
        bool isHit = false;
        foreach (HeroView unit in MainGameplay.Instance.PlayerUnits)
        {
            if (unit.GetGroup().CanAvoidAttack)
            {
                continue;
            }

            if (m_unitsHit.Contains(unit))
            {
                continue;
            }

            Vector3 diff = m_enemy.transform.position - unit.transform.position;
            diff.z = 0;

            float dist = diff.sqrMagnitude;
            // A squared x-y distance under 0.0064 means within 0.08 units; z is ignored.
            if (dist < 0.0064f)
            {
                unit.Hit(GetDamage(Attack.AttackValue, false), HitType.FightNormal, true);
                // The hit hero's group is flown to a free tile over 0.3 seconds.
                unit.GetGroup().MoveFly(MainGameplay.Instance.Board.GetFreeCase(), 0.3f);
                m_unitsHit.Add(unit);
                isHit = true;
            }
        }

        // The camera shakes once per frame, however many heroes were hit.
        if (isHit)
        {
            BaseGameEvent.ShakeCameraLittle(0.2f);
        }
    }

    /// <summary>
    /// Snaps the enemy back to the saved start position with its sprite raised by 2, then drops the
    /// sprite into place over 0.2 seconds with a big camera shake.
    /// </summary>
    protected override IEnumerator ReturnToStartPosition()
    {
        yield return new WaitForSeconds(0.2f);
        m_enemy.SpriteRenderer.transform.localPosition = new Vector3(0, 2, 0);
        m_enemy.transform.position = m_startPosition;
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0, 0.2f);

        BaseGameEvent.ShakeCameraBig(0.2f);

        yield return new WaitForSeconds(0.2f);
    }
}
