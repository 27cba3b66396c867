/*
 * Runs a troll enemy whose Attack1 sends a path-following bullet on a winding route across the
 * board cells. The route depends on the enemy's CurrentCell (0, 1 or 2). For cell 1, a coin flip
 * picks one of two finishing rows. Arrow targets are placed where the route turns; they sit
 * slightly below the cell by m_offset, which InitializeSceneInternal sets, and disappear after two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITroll : BaseAI
{
    public AIAttackDefinition Attack;

    Vector3 m_offset;

    public AITroll(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldData = enemy.Informations.AIParams;
        Attack    = fieldData[0].AttackDefinition;

        ListActions   = fieldData[1].ListSequenceActions;
    }

    protected override void InitializeSceneInternal()
    {
        m_offset = new Vector3(0f, -0.02f, 0f);
    }

    protected override IEnumerator Attack1()
    {
        // The bullet starts at the enemy and gets its Path only after the route below is built.
        BulletFollowPath bullet = ResourcesManager.Instance.Instantiate<BulletFollowPath>(ResourcesCollection.Fight, Attack.BulletResource);

        bullet.Speed  = Attack.BulletSpeed;
        bullet.Damage = GetDamage(Attack.AttackValue);
        bullet.transform.position = m_enemy.transform.position;
        AddGameplayGameObject(bullet.gameObject);

        // Nine points: the enemy's position, then seven cell positions, then one or two points one
        // unit above the last cell so the bullet leaves the board.
        Vector3[] positions = new Vector3[9];
        // If CurrentCell is not 0, 1 or 2, no branch runs, no arrows are made, and every path
        // point stays at Vector3.zero.
        if (m_enemy.CurrentCell == 0)
        {
            // Route for cell 0: cells 2, 1, 0, then 3, 6, then 7, 8.
            positions[0] = m_enemy.transform.position;
            positions[1] = MainGameplay.Instance.Board.Cases[2].transform.position;
            positions[2] = MainGameplay.Instance.Board.Cases[1].transform.position;
            positions[3] = MainGameplay.Instance.Board.Cases[0].transform.position;
            positions[4] = MainGameplay.Instance.Board.Cases[3].transform.position;
            positions[5] = MainGameplay.Instance.Board.Cases[6].transform.position;
            positions[6] = MainGameplay.Instance.Board.Cases[7].transform.position;
            positions[7] = MainGameplay.Instance.Board.Cases[8].transform.position;
            positions[8] = positions[7] + new Vector3(0f, 1f, 0f);

            Path0Target(positions);
        }
        else if (m_enemy.CurrentCell == 1)
        {
            bool left      = false;
            // A value of 0–99 below 50 finishes through cells 6, 7, 8; otherwise through 0, 1, 2.
            // Either way the route first passes 5, 4, 3.
            int randomWay = Random.Range(0,100);
            positions[0] = m_enemy.transform.position;
            positions[1] = MainGameplay.Instance.Board.Cases[5].transform.position;
            positions[2] = MainGameplay.Instance.Board.Cases[4].transform.position;
            positions[3] = MainGameplay.Instance.Board.Cases[3].transform.position;

            if (randomWay < 50)
            {
                positions[4] = MainGameplay.Instance.Board.Cases[6].transform.position;
                positions[5] = MainGameplay.Instance.Board.Cases[7].transform.position;
                positions[6] = MainGameplay.Instance.Board.Cases[8].transform.position;
            }
            else
            {
                left = true;

                positions[4] = MainGameplay.Instance.Board.Cases[0].transform.position;
                positions[5] = MainGameplay.Instance.Board.Cases[1].transform.position;
                positions[6] = MainGameplay.Instance.Board.Cases[2].transform.position;
            }
            // With six cell points in this branch, both tail points step one unit further up from
            // the last cell.
            positions[7] = positions[6] + new Vector3(0f, 1f, 0f);
            positions[8] = positions[7] + new Vector3(0f, 1f, 0f);

            Path1Target(positions, left);
        }
        else if (m_enemy.CurrentCell == 2)
        {
            positions[0] = m_enemy.transform.position;
            positions[1] = MainGameplay.Instance.Board.Cases[8].transform.position;
            positions[2] = MainGameplay.Instance.Board.Cases[7].transform.position;
            positions[3] = MainGameplay.Instance.Board.Cases[6].transform.position;
            positions[4] = MainGameplay.Instance.Board.Cases[3].transform.position;
            positions[5] = MainGameplay.Instance.Board.Cases[0].transform.position;
            positions[6] = MainGameplay.Instance.Board.Cases[1].transform.position;
            positions[7] = MainGameplay.Instance.Board.Cases[2].transform.position;
            positions[8] = positions[7] + new Vector3(0f, 1f, 0f);

            Path2Target(positions);
        }

        bullet.Path = positions;

        yield break;
    }

    /// <summary>
    /// Puts arrows on cell 0 (rotated 180°) and cell 6 (rotated −90°), the two turns of the cell 0
    /// route.
    /// </summary>
    void Path0Target(Vector3[] path)
    {
        Transform arrow = CreateArrowTarget(path[3]);
        arrow.localRotation = Quaternion.Euler(0f, 0f,180f);

        arrow = CreateArrowTarget(path[5]);
        arrow.localRotation = Quaternion.Euler(0f, 0f, -90f);
    }

    /// <summary>
    /// The first arrow, on cell 3, points at 0° when the route continues to cells 0–2 and at 180°
    /// when it continues to cells 6–8. The second arrow sits on the first cell of the chosen row.
    /// </summary>
    void Path1Target(Vector3[] path, bool left)
    {
        Transform arrow = CreateArrowTarget(path[3]);
        arrow.localRotation = left ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(0f, 0f, 180f);

        arrow = CreateArrowTarget(path[4]);
        arrow.localRotation = Quaternion.Euler(0f, 0f, -90f);
    }

    /// <summary>
    /// Mirror of Path0Target: the arrow on cell 6 is at 0° and the one on cell 0 at −90°.
    /// </summary>
    void Path2Target(Vector3[] path)
    {
        Transform arrow = CreateArrowTarget(path[3]);
        arrow.localRotation = Quaternion.Euler(0f, 0f,0f);

        arrow = CreateArrowTarget(path[5]);
        arrow.localRotation = Quaternion.Euler(0f, 0f, -90f);
    }

    Transform CreateArrowTarget(Vector3 pos)
    {
        Transform targetTransform = CreateTarget(ResourcesFight.TargetArrow).transform;
        targetTransform.position = pos + m_offset;
        // Each arrow is destroyed two seconds after it is made.
        Object.Destroy(targetTransform.gameObject, 2f);
        return targetTransform;
    }
}
