/*
 * Runs a checkers-piece attack as one coroutine chain. A warning marker appears, the piece drops
 * onto the start case and hits it. It then jumps diagonally across the second coordinate 1 and
 * then 0, switching column each time. Then it jumps four case heights off the grid, invokes the
 * leave callback and destroys itself. Every landing on a case hits the item and group there, and
 * the case it stands on is marked Blocked until the next jump frees it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletCheckers : BulletBase, IPooledObject
{
    public ActorViewStandAlone View;

    public float DelayFirstCase = 1;
    public float DelayJump = 0.5f;
    public float DelayStart = 0.25f;

    public float OutOfGridDelay;

    BoardCase m_currentCase;
    float m_caseSize;

    private System.Action m_onLeaveBoard;

    public void Initialize(System.Action OnLeaveBoard, BoardCase boardCase, int damage)
    {
        // The step used off the grid is taken as the y distance between the first two board cases.
        m_caseSize = MainGameplay.Instance.Board.Cases[1].transform.position.y - MainGameplay.Instance.Board.Cases[0].transform.position.y;
        // Starts 1 unit above the case and drops onto it in Movement.
        transform.position = boardCase.transform.position + new Vector3(0, 1);
        m_currentCase = boardCase;

        Damage = damage;

        m_onLeaveBoard = OnLeaveBoard;

        StartCoroutine(Movement(boardCase));
    }

    public IEnumerator Movement(BoardCase startCase)
    {
        // The marker lasts 0.2 s longer than the wait to cover the drop tween that follows.
        CreateTarget(startCase.transform.position, ResourcesFight.TargetNaval, DelayFirstCase + 0.2f);
        yield return new WaitForSeconds(DelayFirstCase);

        LeanTween.moveY(gameObject, startCase.transform.position.y + 0.05f, 0.2f).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(0.2f);

        CheckDamage(m_currentCase);

        yield return new WaitForSeconds(DelayStart);

        int[] values = new int[2];
        int index = 0;

        // Edge columns go through column 1 and back, e.g. X 0 lands on 1 then 0. The middle column
        // picks 0 or 2 at random, then returns to 1.
        if (m_currentCase.X == 0)
        {
            values[0] = 1;
            values[1] = 0;
        }
        else if (m_currentCase.X == 2)
        {
            values[0] = 1;
            values[1] = 2;
        }
        else
        {
            if (UnityEngine.Random.Range(0, 2) > 0)
            {
                values[0] = 2;
            }
            else
            {
                values[0] = 0;
            }

            values[1] = 1;
        }

        for (int i = 1; i >= 0; i--)
        {
            BoardCase bc = MainGameplay.Instance.Board.GetCaseAt(values[index], i);

            yield return JumpTo(bc);

            CheckDamage(bc);

            // Keeps the case only if LockCase took it; if it was already blocked, m_currentCase
            // still names the freed previous case and is cleared.
            m_currentCase = m_currentCase == bc ? bc : null;

            yield return new WaitForSeconds(DelayJump);

            index = index == 0 ? 1 : 0;
        }

        // Four more jumps of m_caseSize each carry the piece off the board, with no damage or
        // locking.
        for (int i = 0; i < 4; i++)
        {
            yield return JumpTo(new Vector3(transform.position.x, transform.position.y - m_caseSize));

            yield return new WaitForSeconds(OutOfGridDelay);
        }

        m_onLeaveBoard?.Invoke();
        Destroy(gameObject);
    }

    protected IEnumerator JumpTo(BoardCase boardCase)
    {
        FreeCase();

        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, 0.5f);

        View.PlayAction("Attack", false);

        yield return new WaitForSeconds(0.3f);

        LeanTween.moveX(gameObject, boardCase.transform.position.x, 0.35f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveY(gameObject, boardCase.transform.position.y + 0.05f, 0.35f).setEase(LeanTweenType.easeInOutCubic);

        yield return new WaitForSeconds(0.25f);

        // Locking happens 0.25 s into the 0.35 s tween, before the piece visually settles.
        LockCase(boardCase);
    }

    protected IEnumerator JumpTo(Vector3 pos)
    {
        FreeCase();

        View.PlayAction("Attack", false);

        yield return new WaitForSeconds(0.3f);

        LeanTween.moveX(gameObject, pos.x, 0.35f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveY(gameObject, pos.y, 0.35f).setEase(LeanTweenType.easeInOutCubic);

        yield return new WaitForSeconds(0.25f);
    }

    private void CheckDamage(BoardCase targetCase)
    {
        if (targetCase.CurrentItemOnTile != null)
        {
            // Any item on the case is destroyed outright, before units are considered.
            Destroy(targetCase.CurrentItemOnTile.gameObject);
        }

        if (targetCase.CurrentGroup != null)
        {
            // Damage is applied only if the case allows it, but the group is knocked to a free
            // case either way when one exists.
            if (targetCase.CanDamage(Damage))
            {
                targetCase.DoDamage(Damage);
            }

            BoardCase caseToJump = MainGameplay.Instance.Board.GetFreeCase();
            if (caseToJump != null)
            {
                targetCase.CurrentGroup.MoveFly(caseToJump, 0.3f);
            }
        }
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
        if(boardCase == null) { return; }

        // An already blocked case is left alone and is not recorded as the current case.
        if (!boardCase.Blocked)
        {
            boardCase.Blocked = true;
            m_currentCase = boardCase;
        }
    }

    protected void CreateTarget(Vector3 position, ResourcesFight targetResource = ResourcesFight.TargetAnimation, float time = 1f)
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_attack_lockOn_01");
        var target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, targetResource);
        target.transform.position = position;
        // The marker is removed after time seconds, 1 s by default.
        Destroy(target, time);
    }

    public void ResetPooledObject()
    {
    }
}
