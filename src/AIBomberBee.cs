/*
 * Drives an enemy that drops a bomb on a chosen case, unless that case holds a BlockableBoardItem.
 * BombDrop shows a target marker and plays the attack animation at 1.6 seconds. It throws a
 * MoveableBomb from the enemy's earlier position at 1.8 seconds and explodes it at 2.0 seconds, as
 * the marker is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBomberBee : BaseAI
{
    public AIAttackDefinition Attack;

    public AIBomberBee(EnemyView enemy) : base(enemy)
    {
        var data = enemy.Informations.AIParams;
        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
    }

    protected override IEnumerator AttackCase(int index)
    {
        var  boardCase = MainGameplay.Instance.Board.Cases[index];

        if (boardCase != null && boardCase.CurrentItemOnTile is BlockableBoardItem) yield break;
        // Started on MainGameplay so the drop does not depend on the enemy's own coroutines. A
        // null case passes the check above and is turned away inside BombDrop.
        MainGameplay.Instance.StartCoroutine(BombDrop(boardCase));
    }

    IEnumerator BombDrop(BoardCase boardCase)
    {
        if (m_enemy == null || boardCase == null) yield break;

        // Captured before the waits, so the bomb starts from where the enemy stood when the drop
        // began.
        var enemyPosition = m_enemy.transform.position;

        var target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);
        target.transform.position = boardCase.transform.position;
        GameObject.Destroy(target, 2);

        yield return new WaitForSeconds(1.6f);

        if (m_enemy != null)
        {
            m_enemy.PlayAction("Attack", false);
        }

        yield return new WaitForSeconds(0.2f);

        // Read before the bomb lands; when no group stands on the case, this item is destroyed
        // along with the explosion.
        var boardItem = boardCase.CurrentItemOnTile;
        var currBomb = ResourcesManager.Instance.Instantiate<MoveableBomb>(ResourcesCollection.Fight, Attack.BulletResource);

        AddGameplayGameObject(currBomb.gameObject);

        currBomb.Damage = GetDamage(Attack.AttackValue);
        currBomb.transform.position = enemyPosition;
        currBomb.Initialize(boardCase, false);

        LeanTween.move(currBomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
        // Lifts the visual 0.4 units and brings it back once, giving the 0.3 second throw an arc.
        LeanTween.moveLocalY(currBomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);

        yield return new WaitForSeconds(0.2f);


        if (boardCase.CurrentGroup != null)
        {
            currBomb.Explode(boardCase);
        }
        else if (boardItem != null)
        {
            currBomb.Explode(boardCase);
            GameObject.Destroy(boardItem.gameObject);
        }
    }
}
