/*
 * Runs an enemy whose case attack lobs a poison bomb onto the chosen case, then splashes two more
 * onto its left and right neighbours. AttackCase hands the work to a coroutine on the gameplay
 * singleton and returns at once. BombDrop sequences the warning marker, the attack animation and
 * the throws, and LaunchBomb flies each bomb for 0.3 seconds before exploding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIScorpionPike : BaseAI
{
    // [Settings]
    public AIAttackDefinition Attack;

    public AIScorpionPike(EnemyView enemy) : base(enemy)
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
            // The throw origin is captured now, so the first bomb starts where the enemy stood
            // when the attack began.
            Vector3 position = m_enemy.transform.position;
            GameObject target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);
            target.transform.position = boardCase.transform.position;
            UnityEngine.Object.Destroy(target, 2.0f);
            yield return new WaitForSeconds(1.6f);

            // The enemy is checked again because the 1.6-second wait gives it time to be removed,
            // and the throws below do not depend on it.
            if (m_enemy != null)
            {
                m_enemy.PlayAction("Attack");
            }


            yield return new WaitForSeconds(0.2f);

            MainGameplay.Instance.StartCoroutine(LaunchBomb(position, boardCase));

            // This wait matches the 0.3-second flight in LaunchBomb, so the side bombs leave the
            // centre as the first one explodes. The timeline is: marker at 0, centre throw at 1.8,
            // centre blast at 2.1, side blasts at 2.4 seconds.
            yield return new WaitForSeconds(0.3f);

            // Neighbours are in the same row at X minus one and X plus one, and each gets a bomb
            // only when GetCaseAt returns a case.
            BoardCase caseLeft = MainGameplay.Instance.Board.GetCaseAt(boardCase.X -1 , boardCase.Y);
            if (caseLeft != null)
            {
                MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, caseLeft));
            }
            BoardCase caseRight = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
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
        // A 0.15-second rise that ping-pongs back once brings the visual down by the 0.3-second
        // landing, which makes the throw arc.
        LeanTween.moveLocalY(t.Visual, 0.4f, 0.15f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.3f);
        t.Explode();
    }
}
