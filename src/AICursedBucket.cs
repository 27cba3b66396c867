/*
 * Drives an enemy that jumps onto one of four board points, each covering four cases. Attack4Case
 * picks a point other than the current one, makes the enemy unattackable and jumps there. On
 * landing, it blocks the covered cases, destroys non-blockable items on them, and damages groups
 * before flying them to a free case. ReturnToStartPosition jumps back without landing on cases and
 * makes the enemy attackable again. m_casesBlocked records only the cases this AI blocked, so
 * ResetBoardCases unblocks just those at the start of each jump and in Clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICursedBucket : BaseAI
{
    public AIAttackDefinition Attack;

    public float JumpTime = 2f;
    public float AirTime = 2f;

    List<BoardCase> m_casesBlocked = new List<BoardCase>();
    private BoardCase[] m_targetCases = new BoardCase[4];
    /// <summary>
    /// -1 means the enemy is at its start position, so any of the four points can be chosen next.
    /// </summary>
    private int m_currentIndex = -1;

    public AICursedBucket(EnemyView enemy) : base(enemy)
    {
        List<FieldData> data = enemy.Informations.AIParams;

        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
        JumpTime = data[0].FloatValue;
        AirTime = data[1].FloatValue;
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();
        m_startPosition = m_enemy.transform.position;
    }

    protected override IEnumerator Attack4Case(int index)
    {
        // This prevents landing on the same point twice in a row; for example, with a current
        // index of 2 the choice is among 0, 1 and 3.
        if (index == m_currentIndex)
            index = GetNewIndex();

        m_enemy.Attackable = false;

        Vector3 position = MainGameplay.Instance.Board.Get4CasePoint(index);
        position.y -= 0.2f;
        MainGameplay.Instance.Board.Get4CaseByPoint(ref m_targetCases, index);

        SoundsManager.PlaySound("event:/SFX/Enemy/cursedBucket/SFX_CursedBucket_attack_jump_01");

        // The shadow target sits 0.16 above the landing position, which was lowered by 0.2.
        yield return JumpTo(position, position + new Vector3(0f, 0.16f, 0f));

        m_currentIndex = index;
    }

    private int GetNewIndex()
    {
        List<int> ints = new List<int>() { 0, 1, 2, 3 };
        // When m_currentIndex is -1, Remove finds nothing and all four indices stay.
        ints.Remove(m_currentIndex);

        return ints[UnityEngine.Random.Range(0, ints.Count)];
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/cursedBucket/SFX_CursedBucket_attack_goBack_01");

        yield return JumpTo(m_startPosition, m_startPosition + new Vector3(0f, 0.16f, 0f), false);

        m_currentIndex = -1;
        m_enemy.Attackable = true;
    }

    private void CheckDamage()
    {
        BoardCase free;
        foreach(BoardCase caseView in m_targetCases)
        {
            // Items that are BlockableBoardItem are left in place; any other item on a covered
            // case is destroyed.
            if (caseView.CurrentItemOnTile != null && !(caseView.CurrentItemOnTile is BlockableBoardItem))
                UnityEngine.Object.Destroy(caseView.CurrentItemOnTile.gameObject);

            if(caseView.CurrentGroup != null && caseView.CanDamage(GetDamage(Attack.AttackValue)))
            {
                caseView.DoDamage(GetDamage(Attack.AttackValue));
                // If GetFreeCase returns null, the damaged group stays where it is.
                free = MainGameplay.Instance.Board.GetFreeCase();

                if (free != null)
                    caseView.CurrentGroup.MoveFly(free, 0.3f);
            }
        }
    }

    protected IEnumerator JumpTo(Vector3 position, Vector3 targetPosition, bool onCases = true)
    {
        m_enemy.PlayAction("Attack", false);

        ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BucketFXJump).transform.position = m_enemy.transform.position;
        // Cases blocked by the previous landing are released as the enemy takes off.
        ResetBoardCases();
        LeanTween.moveX(m_enemy.gameObject, position.x, JumpTime).setEaseInOutCubic();
        LeanTween.moveY(m_enemy.gameObject, position.y, JumpTime).setEaseInOutCubic();

        // When landing on cases, the shadow lasts for JumpTime plus AirTime; for example, 2 + 2
        // keeps it for 4 seconds.
        float time = JumpTime;
        if (onCases)
            time += AirTime;
        CreateTarget(targetPosition, ResourcesFight.TargetBigShadow, time);

        yield return new WaitForSeconds(0.3f);

        if(onCases)
        {
            // Impact comes at 0.3 + AirTime + (JumpTime - 0.3), which equals JumpTime + AirTime,
            // while the position tweens finish after JumpTime.
            m_enemy.ActorView.PauseAction();
            yield return new WaitForSeconds(AirTime);
            m_enemy.ActorView.ResumeAction();
        }

        SoundsManager.PlaySound("event:/SFX/Enemy/cursedBucket/SFX_CursedBucket_attack_fall_01");

        yield return new WaitForSeconds(JumpTime - 0.3f);

        ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BucketFXHit).transform.position = targetPosition;
        BaseGameEvent.ShakeCameraBig(0f);
        // Only the list is cleared here; the cases it held were unblocked by ResetBoardCases at
        // take-off.
        m_casesBlocked.Clear();

        if(onCases)
        {
            LockCases();
            CheckDamage();
        }
    }

    private void LockCases()
    {
        foreach(BoardCase caseView in m_targetCases)
        {
            // Cases that were already blocked are not recorded, so ResetBoardCases leaves them
            // blocked.
            if (!caseView.Blocked)
            {
                caseView.Blocked = true;
                m_casesBlocked.Add(caseView);
            }
        }
    }

    private void ResetBoardCases()
    {
        foreach(BoardCase caseView in m_casesBlocked)
            caseView.Blocked = false;
    }

    public override void Clean()
    {
        // This releases the cases from the last landing when the AI is cleaned up.
        ResetBoardCases();
    }
}
