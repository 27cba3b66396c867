/*
 * Drives the ice troll enemy: it reads its attack definition and timings from the enemy's AI
 * parameters and runs two coroutine attacks. Attack4Case marks a four-tile area with a shadow,
 * drops a falling snowball on it, then starts CheckDamage on the gameplay object to hurt and
 * briefly stun groups there. AttackAround maps the given index to one of two launch points and
 * sends a rolling ball down the board that carries its own damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIIceTroll : BaseAI
{
    public AIAttackDefinition Attack;
    public float DelayAfterShadow = 1.5f;
    public float DelayAfterAttackRolling = 0.2f;
    public float RollingBallLifetime = 0.2f;

    // Attack 4 targets
    private List<HeroGroupView> m_heroesHit = new List<HeroGroupView>();
    /// <summary>
    /// Filled in place by Get4CaseByPoint for each area attack and read later by CheckDamage, so it
    /// holds the targets of the most recent area attack.
    /// </summary>
    private BoardCase[] m_targetCases = new BoardCase[4];

    public AIIceTroll(EnemyView enemy) : base(enemy)
    {
        // AIParams must have at least three entries; entries 0 to 2 each give one float.
        List<FieldData> list = enemy.Informations.AIParams;
        Attack = list[0].AttackDefinition;
        ListActions = list[1].ListSequenceActions;
        DelayAfterShadow = list[0].FloatValue;
        DelayAfterAttackRolling = list[1].FloatValue;
        RollingBallLifetime = list[2].FloatValue;
    }

    #region ATTACKS

    // 1st attack - damage 4 case
    protected override IEnumerator Attack4Case(int index)
    {
        Vector3 posTower = MainGameplay.Instance.Board.Get4CasePoint(index);
        MainGameplay.Instance.Board.Get4CaseByPoint(ref m_targetCases, index);

        m_enemy.Attack();

        // Attack animation
        yield return new WaitForSeconds(0.8f);

        BaseGameEvent.ShakeCameraBig();
        SoundsManager.PlaySound("event:/SFX/Enemy/iceTroll/SFX_IceTroll_attack_iceBall_fall_01");

        // Target shadow appears
        CreateTarget(posTower, ResourcesFight.TargetBigShadow, DelayAfterShadow + 0.25f);
        yield return new WaitForSeconds(DelayAfterShadow);

        // Projectile creation + time to land
        GameObject projectile = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FallingBigSnowBall);
        projectile.transform.position = posTower;
        yield return new WaitForSeconds(0.25f);

        // Projectile explosion + sfx + check heroes damage
        SoundsManager.PlaySound("event:/SFX/Enemy/iceTroll/SFX_IceTroll_attack_iceBall_crash_01");
        BaseGameEvent.ShakeCameraBig();
        LeanTween.alpha(projectile.gameObject, 0f, 1f);
        Object.Destroy(projectile.gameObject, 1f);

        // Started on MainGameplay so the stun and release run on their own; this attack does not
        // wait the extra second.
        MainGameplay.Instance.StartCoroutine(CheckDamage());
    }

    // 2nd attack attack on column
    protected override IEnumerator AttackAround(int index)
    {
        // Indices 0 and 8 launch from point 0, 2 and 6 from point 1, and any other index picks 0
        // or 1 at random, since the integer Range excludes 2.
        if (index == 0 || index == 8)
        {
            index = 0;
        }
        else if (index == 2 || index == 6)
        {
            index = 1;
        }
        else
        {
            index = Random.Range(0, 2);
        }

        m_enemy.Attack();
        yield return new WaitForSeconds(0.8f);

        BaseGameEvent.ShakeCameraBig();

        // Launch rolling snow ball
        yield return new WaitForSeconds(DelayAfterAttackRolling);

        Vector3 pos = MainGameplay.Instance.Board.Get4CasePoint(index);
        SoundsManager.PlaySound("event:/SFX/Enemy/iceTroll/SFX_IceTroll_attack_iceBall_roll_01");

        BulletLargeStick ball = ResourcesManager.Instance.Instantiate<BulletLargeStick>(ResourcesCollection.Fight, Attack.BulletResource);
        // Damage is fixed when the ball is launched, and the ball carries it down the board.
        ball.Damage = GetDamage(Attack.AttackValue, false);
        ball.Speed = Attack.BulletSpeed;
        ball.SortingOffset = 100;
        ball.Direction = new Vector2(0, -1);
        // The ball starts 1.75 units above the chosen point and rolls downward until
        // RollingBallLifetime ends it.
        ball.transform.position = pos + new Vector3(0f, 1.75f, 0f);

        Object.Destroy(ball.gameObject, RollingBallLifetime);
    }

    // Check damage on target zone
    private IEnumerator CheckDamage()
    {
        m_heroesHit.Clear();

        BoardCase[] boardsCases = m_targetCases;
        for (int i = 0; i < boardsCases.Length; i++)
        {
            BoardCase boardCase = boardsCases[i];
            // Items without a BlockableBoardItem are destroyed by the impact, while blockable ones
            // stay.
            if (boardCase.CurrentItemOnTile != null)
            {
                BlockableBoardItem item = boardCase.CurrentItemOnTile.GetComponent<BlockableBoardItem>();
                if (item == null)
                {
                    Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
                }
            }

            if (boardCase.CurrentGroup != null)
            {
                // The same damage value is checked and then applied; only groups that take damage
                // are stunned and recorded.
                if (boardCase.CanDamage(GetDamage(Attack.AttackValue, false)))
                {
                    boardCase.DoDamage(GetDamage(Attack.AttackValue, false));
                    boardCase.CurrentGroup.StartStun();
                    m_heroesHit.Add(boardCase.CurrentGroup);
                }
            }
        }

        yield return new WaitForSeconds(1.0f);

        // After one second every group stunned by this impact is released.
        foreach (HeroGroupView heroGroup in m_heroesHit)
        {
            heroGroup.StopStun();
        }
    }

    #endregion
}
