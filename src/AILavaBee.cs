/*
 * Drives an enemy that bombards chosen board cases with lava bombs. Board setup runs through base
 * lava helpers at two initialisation stages. Each AttackCase call starts BombDrop on
 * MainGameplay's coroutine runner and returns without waiting, so several drops can overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AILavaBee : BaseAI
{
    #region Global Members
    public AIAttackDefinition Attack;

    #endregion
    #region Initialization

    public AILavaBee(EnemyView enemy) : base(enemy)
    {
        List<FieldData> details = enemy.Informations.AIParams;
        Attack = details[0].AttackDefinition;
        ListActions = details[1].ListSequenceActions;
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();
    }

    #endregion Initialization

    #region custom methods
    protected override IEnumerator AttackCase(int index)
    {
        BoardCase boardCaseTarget = MainGameplay.Instance.Board.Cases[index];

        MainGameplay.Instance.StartCoroutine(BombDrop(boardCaseTarget));
        yield break;
    }

    private IEnumerator BombDrop(BoardCase boardCase)
    {
        if (m_enemy == null || boardCase == null)
            yield break;

        // The launch point is the enemy's position when the drop starts, before the 1.6 s warning.
        Vector3 targetPosition = m_enemy.transform.position;

        GameObject target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);
        target.transform.position = boardCase.transform.position;
        // The marker lives 2 s, which matches the 1.6 + 0.2 + 0.2 s until the explosion.
        Object.Destroy(target, 2f);
        yield return new WaitForSeconds(1.6f);

        if (m_enemy != null)
            m_enemy.PlayAction("Attack");

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Bee_attack_01");
        yield return new WaitForSeconds(0.2f);

        // Read before the bomb lands so the item can still be destroyed after the explosion.
        BaseBoardItem item = boardCase.CurrentItemOnTile;

        MoveableBomb bomb = ResourcesManager.Instance.Instantiate<MoveableBomb>(ResourcesCollection.Fight, ResourcesFight.MoveableBombLava);
        bomb.Damage = GetDamage(Attack.AttackValue);
        bomb.transform.position = targetPosition;
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(bomb.gameObject);
        bomb.Initialize(boardCase, false);

        LeanTween.move(bomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
        // The visual rises 0.4 in local Y and comes back once, over 0.15 s each way, giving the
        // bomb an arc.
        LeanTween.moveLocalY(bomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);

        yield return new WaitForSeconds(0.2f);

        // The bomb explodes only on a case holding a group or an item; on an empty case nothing
        // here explodes it.
        if (boardCase.CurrentGroup != null)
        {
            bomb.Explode(boardCase);
        }
        else if (item != null)
        {
            bomb.Explode(boardCase);
            Object.Destroy(item.gameObject);
        }
    }
    #endregion Public
}
