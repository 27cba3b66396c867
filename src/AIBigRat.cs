/*
 * Drives a big rat enemy that jumps onto the meeting point of four board cases, hangs above a
 * shadow marker, then crashes down. On landing it blocks the four cases, destroys loose items on
 * them, damages occupied cases and sends their groups to a free case if the board has one. A
 * second later it unblocks only the cases it blocked itself and hops back to where it started. The
 * enemy cannot be attacked from take-off until after it lands back at its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In the target case
/// Attack4Case
/// A B
/// C D
/// </summary>
public class AIBigRat : BaseAI {
    public AIAttackDefinition Attack;
    /// <summary>
    /// Rise, hang and drop durations, read from AIParams entries 0 to 2 in the constructor.
    /// </summary>
    public float JumpTime = 0.7f;
    public float CoyoteTime = 1.3f;
    public float FallTime = 0.15f;

    private readonly List<BoardCase> m_casesBlocked = new List<BoardCase>();
    /// <summary>
    /// Filled by the board for the attacked point with the four cases A to D from the class
    /// comment.
    /// </summary>
    private BoardCase[] m_targetCases = new BoardCase[4];

    public AIBigRat(EnemyView enemy)
        : base(enemy) {
        var refData = enemy.Informations.AIParams;
        Attack = refData[0].AttackDefinition;
        ListActions = refData[1].ListSequenceActions;
        JumpTime = refData[0].FloatValue;
        CoyoteTime = refData[1].FloatValue;
        FallTime = refData[2].FloatValue;
    }

    protected override IEnumerator Attack4Case(int index) {
        m_enemy.Attackable = false;

        var oldPos = m_enemy.transform.position;
        var landPos = MainGameplay.Instance.Board.Get4CasePoint(index);
        MainGameplay.Instance.Board.Get4CaseByPoint(ref m_targetCases, index);

        m_enemy.PlayAction("Jump", false);
        m_enemy.SetState("Coyote");

        SoundsManager.PlaySound("event:/SFX/Enemy/bigRat/SFX_BigRat_attack_jump_01");
        SoundsManager.PlaySound("event:/SFX/Enemy/bigRat/SFX_BigRat_attack_jump_bark_01");

        yield return new WaitForSeconds(0.2f);

        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, landPos.y + 0.2f, JumpTime).setEaseOutCubic();
        LeanTween.moveX(m_enemy.gameObject, landPos.x, JumpTime).setEaseOutCubic();

        m_enemy.HideShadow(0.6f);

        // The marker lasts CoyoteTime + FallTime, which is from here until the rat lands.
        CreateTarget(landPos, ResourcesFight.TargetBigShadow, CoyoteTime + FallTime);

        yield return new WaitForSeconds(CoyoteTime);

        m_enemy.PlayAction("Fall", false);
        m_enemy.SetState("Idle");

        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, landPos.y - 0.4f, FallTime).setEaseInCirc();

        BaseGameEvent.ShakeCameraBig(FallTime);
        SoundsManager.PlaySound("event:/SFX/Enemy/bigRat/SFX_BigRat_attack_land_01");
        SoundsManager.PlaySound("event:/SFX/Enemy/bigRat/SFX_BigRat_attack_land_bark_01");

        yield return new WaitForSeconds(FallTime);

        // Damage is applied only after the fall tween has finished.
        CheckDamage();

        yield return new WaitForSeconds(1f);

        ResetBoardCases();

        // Return hop: the sprite rises to just above its old height while the body slides back,
        // then drops to local 0 with a small shake.
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, oldPos.y + 0.1f, 0.4f).setEaseOutCubic();
        LeanTween.moveX(m_enemy.gameObject, oldPos.x, 0.5f).setEaseOutCubic();

        yield return new WaitForSeconds(0.4f);

        m_enemy.ShowShadow(0.25f);

        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0, 0.1f).setEaseInCubic();

        BaseGameEvent.ShakeCameraBig(0.1f);

        yield return new WaitForSeconds(0.1f);

        m_enemy.Attackable = true;
    }

    /// <summary>
    /// Records only cases that were not already blocked, so ResetBoardCases leaves blocks set
    /// elsewhere in place. BlockableBoardItem items survive. A group is damaged only when CanDamage
    /// accepts the damage, and it is then moved to a free case if one exists.
    /// </summary>
    private void CheckDamage() {
        m_casesBlocked.Clear();

        foreach (var boardCase in m_targetCases) {
            if (!boardCase.Blocked) {
                boardCase.Blocked = true;
                m_casesBlocked.Add(boardCase);
            }

            if (boardCase.CurrentItemOnTile != null && !(boardCase.CurrentItemOnTile is BlockableBoardItem)) {
                Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
            }

            if (boardCase.CurrentGroup != null && boardCase.CanDamage(GetDamage(Attack.AttackValue, false))) {
                boardCase.DoDamage(GetDamage(Attack.AttackValue, false));

                var freeCase = MainGameplay.Instance.Board.GetFreeCase();

                if (freeCase != null) {
                    boardCase.CurrentGroup.MoveFly(freeCase, 0.3f);
                }
            }
        }
    }

    private void ResetBoardCases() {
        foreach (var item in m_casesBlocked) {
            item.Blocked = false;
        }
    }
}
