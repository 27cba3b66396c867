/*
 * Drives an enemy's special attack: a diagonal charge across one of six fixed lanes of the board.
 * BeforeStart must run before AttackSpecial1, because it fills the lane table, the lane start
 * positions, the two directions and the case spacing that the attack reads. AttackSpecial1 picks a
 * lane, winds up, marks the lane's cases and then charges. During the charge, CheckDamage runs
 * alongside and hits occupied cases near the enemy; the shared m_attacking flag ends that check.
 * ReturnToStartPosition then drops the enemy back onto its start spot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBishop : BaseAI
{
    public AIAttackDefinition Attack;

    public float DelayTargetMove = 1;
    public float TargetLifeSpan = 1;

    private List<Vector3> m_posByAttack = new List<Vector3>();
    private List<Vector3> m_attackDir = new List<Vector3>();

    /// <summary>
    /// Maps each lane index (0 to 5, matching m_posByAttack) to the board case indices it sweeps;
    /// both the target markers and CheckDamage read it.
    /// </summary>
    private Dictionary<int, List<int>> m_casesByAttack = new Dictionary<int, List<int>>();

    /// <summary>
    /// True only while the charge tween runs; CheckDamage keeps looping while it is set.
    /// </summary>
    private bool m_attacking;
    private float m_caseDistance;

    /// <summary>
    /// Reads AIParams entry 0 for the attack and DelayTargetMove, and entry 1 for the action list
    /// and TargetLifeSpan, so AIParams needs at least two entries.
    /// </summary>
    public AIBishop(EnemyView enemy) : base(enemy)
    {
        var data = enemy.Informations.AIParams;
        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
        DelayTargetMove = data[0].FloatValue;
        TargetLifeSpan = data[1].FloatValue;
    }

    public override void BeforeStart()
    {
        m_startPosition = m_enemy.transform.position;

        m_casesByAttack.Add(0, new List<int>() { 5, 2, 1});
        m_casesByAttack.Add(1, new List<int>() { 8, 5, 4, 1, 0 });
        m_casesByAttack.Add(2, new List<int>() { 8, 7, 4, 3, 0 });
        m_casesByAttack.Add(3, new List<int>() { 5, 8, 7 });
        m_casesByAttack.Add(4, new List<int>() { 2, 5, 4, 7, 6 });
        m_casesByAttack.Add(5, new List<int>() { 2, 1, 4, 3, 6 });
        
        // One case spacing, taken as the vertical gap between cases 0 and 1; it offsets the lane
        // starts and is the hit radius in CheckDamage.
        m_caseDistance = MainGameplay.Instance.Board.Cases[1].transform.position.y - MainGameplay.Instance.Board.Cases[0].transform.position.y;
        var vector = new Vector3(m_caseDistance, m_caseDistance);
        // Lanes 0 to 2 start one step up and right of inter-case points and charge down-left;
        // lanes 3 to 5 start up and left and charge down-right.
        m_posByAttack.Add(vector + MainGameplay.Instance.Board.GetInterCase(10));
        m_posByAttack.Add(vector + MainGameplay.Instance.Board.GetInterCase(11));
        m_posByAttack.Add(vector + MainGameplay.Instance.Board.GetInterCase(11) + new Vector3(m_caseDistance, 0));

        vector = new Vector3(-m_caseDistance, m_caseDistance);
        m_posByAttack.Add(vector + MainGameplay.Instance.Board.GetInterCase(11));
        m_posByAttack.Add(vector + MainGameplay.Instance.Board.GetInterCase(10));
        m_posByAttack.Add(vector + MainGameplay.Instance.Board.GetInterCase(10) + new Vector3(-m_caseDistance, 0));

        // Index 0 is the down-left charge used by lanes 0 to 2, and index 1 is the down-right
        // charge used by lanes 3 to 5.
        m_attackDir.Add(new Vector3(-1, -1));
        m_attackDir.Add(new Vector3(1, -1));
    }

    protected override IEnumerator AttackSpecial1()
    {
        m_enemy.SetState("AttackUpCycle");
        // Random.Range with int arguments excludes the maximum, so this yields 0 to 5.
        int currAttack = Random.Range(0, m_posByAttack.Count);

        int currDir = 0;
        if (currAttack >= 3)
            currDir = 1;

        m_enemy.SpriteRenderer.transform.localScale = new Vector3(currDir != 0 ? 1 : -1, 1, 1);

        var moveTime = 10f;
        m_enemy.Attackable = false;
        // Subtracting the direction moves the wind-up one unit back up the diagonal, away from the
        // coming charge.
        var pos = m_enemy.transform.position - m_attackDir[currDir];
        moveTime = GetMoveTime(pos);
        LeanTween.move(m_enemy.gameObject, pos, moveTime).setEaseInSine();
        yield return new WaitForSeconds(moveTime + 0.2f);

        m_enemy.SetState("AttackDownCycle");

        m_enemy.SpriteRenderer.transform.localScale = new Vector3(currDir != 0 ? -1 : 1, 1, 1);

        // Teleports one step before the lane start so the charge covers the whole lane.
        m_enemy.transform.position = m_posByAttack[currAttack] - m_attackDir[currDir];

        foreach (var index in m_casesByAttack[currAttack])
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[index].transform.position, ResourcesFight.TargetNaval, TargetLifeSpan);
        }
        yield return new WaitForSeconds(DelayTargetMove);

        m_attacking = true;

        // The charge ends 1.5 units past the lane start, which is 2.5 diagonal units from here;
        // with sqrMagnitude 12.5, GetMoveTime gives 156.25 times BulletSpeed, and dividing by 20
        // leaves about 7.8 times BulletSpeed.
        pos = m_posByAttack[currAttack] + m_attackDir[currDir] * 1.5f;
        moveTime = GetMoveTime(pos) / 20;
        LeanTween.move(m_enemy.gameObject, pos, moveTime).setEaseInSine();

        // Runs on MainGameplay and stops once m_attacking is cleared after the charge wait.
        MainGameplay.Instance.StartCoroutine(CheckDamage(currAttack));

        yield return new WaitForSeconds(moveTime + 0.2f);

        m_attacking = false;
        m_enemy.SetState("Idle");

        yield return ReturnToStartPosition();

        m_enemy.Attackable = true;
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        // Raises the sprite two units over the start spot and tweens it down, which reads as a
        // landing.
        m_enemy.SpriteRenderer.transform.localPosition = new Vector3(0, 2);
        m_enemy.transform.position = m_startPosition;

        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0, 0.3f).setEaseInSine();
        yield return new WaitForSeconds(0.3f);

        BaseGameEvent.ShakeCameraBig();
    }

    /// <summary>
    /// Returns the fourth power of the distance times BulletSpeed. For example, the wind-up moves
    /// one diagonal unit (sqrMagnitude 2), which gives 4 times BulletSpeed.
    /// </summary>
    float GetMoveTime(Vector3 targetPosition)
    {
        var sqr = (m_enemy.transform.position - targetPosition).sqrMagnitude;
        return sqr * sqr * Attack.BulletSpeed;
    }

    IEnumerator CheckDamage(int index)
    {
        // Holds the cases already damaged during this charge, so each one is hit at most once.
        List<BoardCase> doneCase = new List<BoardCase>();

        while (m_attacking)
        {
            foreach (var currCase in m_casesByAttack[index])
            {
                BoardCase boardCase = MainGameplay.Instance.Board.Cases[currCase];

                if (boardCase.CurrentGroup != null)
                {
                    if (doneCase.Contains(boardCase))
                        continue;

                    // A case is hit when the enemy is within one case spacing of it; comparing
                    // squared values avoids a square root.
                    if ((boardCase.transform.position - m_enemy.transform.position).sqrMagnitude <= m_caseDistance * m_caseDistance)
                    {
                        // Groups that avoid the attack are not added to doneCase, so they are
                        // checked again on later frames.
                        if (boardCase.CurrentGroup.CanAvoidAttack) continue;

                        boardCase.DoDamage(GetDamage(Attack.AttackValue));
                        doneCase.Add(boardCase);
                        continue;
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }

    }
}
