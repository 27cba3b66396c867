/*
 * Drives an enemy that attacks by dropping wolf-child bullets from the top of the screen down one
 * board column. The constructor takes the attack settings and action sequence from the enemy's AI
 * parameters, and Start passes the sequence to PhaseAIBehavior in the base class, which calls back
 * into the attack overrides. Every attack ends in SummonWolfChild. Attack1, Attack2 and
 * GetFreeColumn choose columns from the enemy's own cell n (0, 1 or 2), aiming only at cases 0, 3
 * and 6 and never at case 3n.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIIceWolf : BaseAI
{
    #region Global Members

    public AIAttackDefinition Attack;
    #endregion
    /// <summary>
    /// Scratch list reused by GetFreeColumn; it is cleared on each call, so nothing carries over
    /// between attacks.
    /// </summary>
    readonly List<int> m_indexes = new List<int>();

    #region Initialization

    public AIIceWolf(EnemyView enemy) : base(enemy)
    {
        // Parameter order is fixed: entry 0 supplies the attack and entry 1 the action sequence.
        List<FieldData> details = enemy.Informations.AIParams;
        Attack = details[0].AttackDefinition;
        ListActions = details[1].ListSequenceActions;
    }

    #endregion Initialization

    #region custom methods

    protected override IEnumerator Start()
    {
        yield return PhaseAIBehavior(ListActions, 75);
    }

    protected override IEnumerator AnimationAttack1()
    {
        m_enemy.PlayAction("Howling");
        yield return new WaitForSeconds(1.2f);
    }

    protected override IEnumerator Attack1()
    {
        SummonWolfChild(GetFreeColumn(), Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        yield return new WaitForSeconds(1);
    }

    protected override IEnumerator Attack2()
    {
        // Fires into both columns GetFreeColumn could pick, so cell 0 hits cases 3 and 6; any
        // other cell value summons nothing but still waits one second.
        if (m_enemy.CurrentCell == 0)
        {
            SummonWolfChild(3, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
            SummonWolfChild(6, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        }
        else if (m_enemy.CurrentCell == 1)
        {
            SummonWolfChild(0, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
            SummonWolfChild(6, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        }
        else if (m_enemy.CurrentCell == 2)
        {
            SummonWolfChild(0, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
            SummonWolfChild(3, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        }
        yield return new WaitForSeconds(1);
    }

    protected override IEnumerator AttackAround(int index)
    {
        //Top
        if (index == 8)
        {
            SummonWolfChild(0, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        }
        // Left
        else if (index == 7)
        {
            SummonWolfChild(3, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        }
        // Bot
        else if (index == 6)
        {
            SummonWolfChild(6, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
        }
        else
        {
            // An unsupported index only logs; the coroutine still ends at once without a bullet.
            Debug.LogError("This AttackAround " + index + " is not supported, use 6 7 8");
        }
        yield break;
    }

    private void SummonWolfChild(int index, float bulletSpeed, int damage)
    {
        BulletWolfChild bullet = ResourcesManager.Instance.Instantiate<BulletWolfChild>(ResourcesCollection.Fight, ResourcesFight.WolfChild);
        // Bullets fall straight down; only the case's x is used, and y comes from the ScreenMax
        // position so they enter from the top edge.
        Vector2 direction = new Vector2(0, -1);

        BoardCase spawnPointStart = null;
        spawnPointStart = MainGameplay.Instance.Board.Cases[index];
        bullet.transform.position = new Vector3(spawnPointStart.transform.position.x, MainGameplay.Instance.GetPosition("ScreenMax").y, 0);

        bullet.Direction = direction;
        bullet.Speed = bulletSpeed;
        bullet.Damage = damage;
    }

    // Retrieves a random column other than the enemy's own
    private int GetFreeColumn()
    {
        m_indexes.Clear();

        if (m_enemy.CurrentCell == 0)
        {
            m_indexes.Add(3);
            m_indexes.Add(6);
        }
        else if (m_enemy.CurrentCell == 1)
        {
            m_indexes.Add(0);
            m_indexes.Add(6);
        }
        else if (m_enemy.CurrentCell == 2)
        {
            m_indexes.Add(0);
            m_indexes.Add(3);
        }

        // Integer Random.Range excludes its upper bound, so with two entries it picks index 0 or
        // 1; for example, cell 1 yields case 0 or case 6.
        return m_indexes[Random.Range(0, m_indexes.Count)];
    }
    #endregion Public
}
