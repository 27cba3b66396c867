/*
 * Runs a snake enemy whose head follows a curve through chosen board cells and then returns.
 * BeforeStart takes the first child of "Body" as the head and the other children as body parts,
 * and gives each part's MagicBarrier the attack damage. Each AttackCase call adds a cell position
 * to m_casesPath. AnimationAttack1 uses those positions: it adds the head's start at the front and
 * three points at the enemy's side at the end, moves the head along the spline, then clears the
 * list for the next attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISnake : BaseAI
{
    public AIAttackDefinition Attack;

    Transform m_head;
    List<Transform> m_bodyParts = new List<Transform>();
    /// <summary>
    /// Cell positions added by AttackCase. AnimationAttack1 reads this list and empties it after
    /// each run.
    /// </summary>
    List<Vector3> m_casesPath = new List<Vector3>();

    public AISnake(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldData = enemy.Informations.AIParams;
        Attack    = fieldData[0].AttackDefinition;

        ListActions   = fieldData[1].ListSequenceActions;
    }

    public override void BeforeStart()
    {
        Transform body = m_enemy.ActorView.transform.Find("Body");

        for (int i = 0; i < body.childCount; i++)
        {
            // Child order decides the roles: index 0 is the head and every later child is a body
            // part.
            if (i == 0 )
            {
                m_head = body.GetChild(i);
            }
            else
            {
                m_bodyParts.Add(body.GetChild(i));
            }
        }

        m_head.GetComponent<MagicBarrier>().Damage = GetDamage(Attack.AttackValue);

        foreach (Transform transform in m_bodyParts)
        {
            transform.GetComponent<MagicBarrier>().Damage = GetDamage(Attack.AttackValue);
        }
    }

    protected override IEnumerator AttackCase(int index)
    {
        m_casesPath.Add(MainGameplay.Instance.Board.Cases[index].transform.position);

        yield break;
    }

    protected override IEnumerator AnimationAttack1()
    {
        // Inserting the head's current position first makes the curve start where the head already
        // is, so it does not jump.
        m_casesPath.Insert(0,m_head.transform.position);

        // The three tail points are 0.5 and 1.5 units left of the enemy and then the enemy itself,
        // so the head loops back to its home position.
        m_casesPath.Add(m_enemy.transform.position + new Vector3(-0.5f, 0f, 0f));
        m_casesPath.Add(m_enemy.transform.position + new Vector3(-1.5f, 0f, 0f));
        m_casesPath.Add(m_enemy.transform.position);
        Vector3[] positions = m_casesPath.ToArray();

        // Each frame advances j by 0.001 × BulletSpeed. For example, BulletSpeed 10 gives a step
        // of 0.01, so the trip takes about 100 frames.
        for (float j = 0f; j <= 1f; j += 0.001f * Attack.BulletSpeed)
        {
            m_head.transform.position = CatmullRomSpline.GetCatmullRomPosition(j, positions);
            yield return new WaitForEndOfFrame();
        }

        m_casesPath.Clear();
    }
}
