/*
 * Runs an enemy whose case attack marks the chosen case and its left and right neighbours, then
 * lobs a poison bomb onto the centre and splashes two more sideways from it. AttackCase starts
 * BombDrop on the gameplay singleton and returns at once. LaunchBomb flies each bomb for 0.3
 * seconds, hands it to the current event and then explodes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIScorpionPoison : BaseAI
{
    // [Settings]
    public AIAttackDefinition Attack;

    public AIScorpionPoison(EnemyView enemy) : base(enemy)
    {
        var aiParams = enemy.Informations.AIParams;
        Attack = aiParams[0].AttackDefinition;
        ListActions = aiParams[1].ListSequenceActions;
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
            // The origin is taken before any wait, so the first bomb starts where the enemy stood
            // when the attack began.
            Vector3 position = m_enemy.transform.position;

            // Neighbours are resolved up front so the warning markers and the later side bombs hit
            // the same cases, and a missing neighbour gets neither.
            BoardCase caseLeft = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
            BoardCase caseRight = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);

            CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, 2.0f);

            if (caseLeft != null)
            {
                CreateTarget(caseLeft.transform.position, ResourcesFight.TargetAnimation, 2.0f);
            }

            if (caseRight != null)
            {
                CreateTarget(caseRight.transform.position, ResourcesFight.TargetAnimation, 2.0f);
            }
            yield return new WaitForSeconds(1.6f);

            // The enemy is checked again because the 1.6-second wait gives it time to be removed.
            if (m_enemy != null)
            {
                m_enemy.PlayAction("Attack");
            }


            // The timeline is: markers at 0, attack animation at 1.6, centre throw at 2.1 with its
            // blast at 2.4. At 2.4 the side bombs leave the centre, and they burst at 2.7 seconds.
            yield return new WaitForSeconds(0.5f);

            MainGameplay.Instance.StartCoroutine(LaunchBomb(position, boardCase));

            yield return new WaitForSeconds(0.3f);

            if (caseLeft != null)
            {
                MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, caseLeft));
            }

            if (caseRight != null)
            {
                MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, caseRight));
            }
        }
    }

    private IEnumerator LaunchBomb(Vector3 position, BoardCase boardCase)
    {
        MoveableBombPoison t = ResourcesManager.Instance
            .Instantiate<MoveableBombPoison>(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison);
        t.transform.position = position;
        t.BoardCase = boardCase;
        t.Damage = GetDamage(Attack.AttackValue);
        LeanTween.move(t.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
        // The visual rises for 0.15 seconds and ping-pongs back once, arcing over the 0.3-second
        // flight.
        LeanTween.moveLocalY(t.Visual, 0.4f, 0.15f).setLoopPingPong(1);
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(t.gameObject);
        yield return new WaitForSeconds(0.3f);
        t.Explode();
    }
}
