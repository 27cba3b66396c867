/*
 * Drops a bomb from the enemy onto a chosen board case. AttackCase starts the BombDrop coroutine
 * on MainGameplay and returns at once. BombDrop shows a target marker, plays the attack animation,
 * spawns a MoveableBomb at the enemy's starting position and tweens it onto the case with a hop.
 * It then explodes the bomb only if a group or an item is on the case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIIceBomber : BaseAI
{
    public AIAttackDefinition Attack;

    public AIIceBomber(EnemyView enemy) : base(enemy)
    {
        // AIParams is read by position: entry 0 gives the attack and entry 1 gives the action
        // sequence, so fewer than two entries throws here.
        List<FieldData> fieldDatas = enemy.Informations.AIParams;

        this.Attack = fieldDatas[0].AttackDefinition;
        this.ListActions = fieldDatas[1].ListSequenceActions;
    }

    protected override IEnumerator AttackCase(int index)
    {
        BoardCase boardCase = MainGameplay.Instance.Board.Cases[index];
        MainGameplay.Instance.StartCoroutine(BombDrop(boardCase));
        yield break;
    }

    private IEnumerator BombDrop(BoardCase boardCase)
    {
        if (m_enemy != null)
        {
            // The position is read before any wait, so the bomb starts from where the enemy stood
            // when the drop began.
            Vector3 enemyScreenPosition = m_enemy.transform.position;

            // Affiche la cible en rouge
            GameObject target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);
            target.transform.position = boardCase.transform.position;
            Object.Destroy(target, 2.0f);

            // Timeline: the marker appears at 0s, the attack animation plays at 1.6s, the bomb
            // spawns at 1.8s and it lands at 2.0s, when the marker is also destroyed.
            yield return new WaitForSeconds(1.6f);

            if (m_enemy != null)
            {
                m_enemy.PlayAction("Attack", false);
            }

            yield return new WaitForSeconds(0.2f);

            // The item is read when the bomb spawns, so the item destroyed later is the one on the
            // tile at 1.8s.
            BaseBoardItem droppedItem = boardCase.CurrentItemOnTile;
            MoveableBomb moveableBomb = ResourcesManager.Instance.Instantiate<MoveableBomb>(ResourcesCollection.Fight, this.Attack.BulletResource);
            moveableBomb.Damage = GetDamage(this.Attack.AttackValue, false);
            moveableBomb.transform.position = enemyScreenPosition;
            moveableBomb.Initialize(boardCase, false);
            
            // On le déplace jusqu'en x, y sur la grille
            LeanTween.move(moveableBomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
            // Un petit saut type pokeball sur l'axe y
            LeanTween.moveLocalY(moveableBomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);

            yield return new WaitForSeconds(0.2f);

            // If the case has neither a group nor an item, the bomb is left unexploded here.
            if (boardCase.CurrentGroup != null)
            {
                moveableBomb.Explode(boardCase);
            }
            else if (droppedItem != null)
            {
                moveableBomb.Explode(boardCase);
                Object.Destroy(droppedItem.gameObject);
            }
        }
    }
}
