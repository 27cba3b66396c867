/*
 * Drives an enemy that throws three checker pieces onto the board. The constructor reads an attack
 * and four delays from AIParams. Attack1 plays the throw and then spawns the pieces one by one in
 * random distinct columns. It waits until every piece has reported leaving through the
 * OnBoardLeave callback before it plays the landing. m_onBoardCount is the counter shared between
 * the coroutine and that callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICheckers : BaseAI
{
    public float DelayPieceSpawn;
    public float DelayJumpPiece;
    public float DelayStartPiece;
    public float DelayFirstCase = 1f;
    public AIAttackDefinition Attack;
    private int m_onBoardCount;

    public AICheckers(EnemyView enemy) : base(enemy)
    {
        // The list needs at least four entries, because data[3] is read.
        List<FieldData> data = enemy.Informations.AIParams;

        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
        DelayPieceSpawn = data[0].FloatValue;
        DelayJumpPiece = data[1].FloatValue;
        DelayStartPiece = data[2].FloatValue;
        DelayFirstCase = data[3].FloatValue;
    }

    protected override IEnumerator Attack1()
    {
        m_enemy.SetState("Idle_Empty");
        m_enemy.PlayAction("Throw", false);

        yield return new WaitForSeconds(0.8f);

        // The counter is set before any piece exists, so a callback that arrives during the spawn
        // loop still counts down from the full three.
        m_onBoardCount = 3;
        List<int> indexes = new List<int>() { 0, 1, 2 };
        int index = 0;
        BulletCheckers checker;

        for (int i = 0; i < 3; ++i)
        {
            // Drawing from indexes and then removing the drawn value gives three distinct indices
            // in random order, for example 2, 0, 1.
            index = indexes[UnityEngine.Random.Range(0, indexes.Count)];
            indexes.Remove(index);

            checker = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BulletCheckers).GetComponent<BulletCheckers>();
            checker.DelayFirstCase = DelayFirstCase;
            checker.DelayJump = DelayJumpPiece;
            checker.DelayStart = DelayStartPiece;
            // Each piece starts on GetCaseAt(index, 2) and gets OnBoardLeave, which it calls when
            // it leaves the board.
            checker.Initialize(OnBoardLeave, MainGameplay.Instance.Board.GetCaseAt(index, 2), GetDamage(Attack.AttackValue));

            yield return new WaitForSeconds(DelayPieceSpawn);
        }

        // This polls once per frame; if a piece never calls back, the coroutine never reaches the
        // landing.
        while(m_onBoardCount > 0)
            yield return new WaitForEndOfFrame();

        m_enemy.SetState("Idle");
        m_enemy.PlayAction("Landing", false);
    }

    private void OnBoardLeave()
    {
        --m_onBoardCount;
    }
}
