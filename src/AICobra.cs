/*
 * Drives an enemy that lobs bombs at board cases. AttackCase starts BombDrop on MainGameplay and
 * returns at once. BombDrop shows a target marker on the case and plays the attack after 1.6
 * seconds. It then tweens a bomb from where the enemy stood to the case. It explodes the bomb only
 * if the case holds a group or an item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICobra : BaseAI
{
    public AIAttackDefinition Attack;

    public AICobra(EnemyView enemy): base(enemy)
    {
        List<FieldData> data = enemy.Informations.AIParams;

        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
    }
    
    protected override IEnumerator AttackCase(int index)
    {
        BoardCase bCase = MainGameplay.Instance.Board.Cases[index];
        // The drop runs on MainGameplay instead of being yielded, so this attack ends immediately
        // and several drops can overlap.
        MainGameplay.Instance.StartCoroutine(BombDrop(bCase));
     
        yield break;
    }

    private IEnumerator BombDrop(BoardCase boardCase)
    {
        if (m_enemy == null)
            yield break;

        // The launch point is captured before the waits, so the bomb starts from here even if the
        // enemy has moved or been destroyed.
        Vector3 position = m_enemy.transform.position;
        GameObject target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);
        target.transform.position = boardCase.transform.position;
        MonoBehaviour.Destroy(target, 2f);

        yield return new WaitForSeconds(1.6f);

        // The enemy is checked again because it may have been destroyed during the 1.6-second
        // wait.
        if (m_enemy != null)
            m_enemy.PlayAction("Attack", false);

        yield return new WaitForSeconds(0.2f);

        // The item is read before the bomb is initialised on the case, so the check below uses
        // what stood there at that moment.
        BaseBoardItem item = boardCase.CurrentItemOnTile;

        MoveableBomb bomb = ResourcesManager.Instance.Instantiate<MoveableBomb>(ResourcesCollection.Fight, ResourcesFight.MoveableBomb);
        bomb.transform.position = position;
        bomb.Damage = GetDamage(Attack.AttackValue);
        bomb.Initialize(boardCase);

        // The move takes 0.3 seconds while Visual rises 0.4 and returns, 0.15 seconds each way;
        // the explosion check below runs at 0.2 seconds.
        LeanTween.move(bomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
        LeanTween.moveLocalY(bomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);

        yield return new WaitForSeconds(0.2f);

        // With neither a group nor an item on the case, the bomb is not told to explode here.
        if (boardCase.CurrentGroup != null)
            bomb.Explode(boardCase);
        else if (item != null)
        {
            bomb.Explode(boardCase);
            MonoBehaviour.Destroy(item.gameObject);
        }
    }
}
