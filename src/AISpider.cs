/*
 * Runs a spider enemy with two attacks. Attack2 plays the attack animation and then fires a bullet
 * straight down. Attack1 picks one of cells 2, 5 or 8 and starts BombDrop on MainGameplay.
 * BombDrop marks that cell and the two cells below it, then throws poison bombs one after another:
 * the first from the enemy to the chosen cell, and the next ones from that cell to each cell
 * below. Each bomb flies in a LeanTween arc and explodes when it lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISpider : BaseAI
{
    public AIAttackDefinition Attack;

    public AISpider(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldData = enemy.Informations.AIParams;
        Attack    = fieldData[0].AttackDefinition;

        ListActions   = fieldData[1].ListSequenceActions;
    }

    protected override IEnumerator Start()
    {
        yield return PhaseAIBehavior(ListActions, 50, false);
    }

    protected override IEnumerator Attack2()
    {
        // animation
        m_enemy.Attack();
        // The bullet leaves 0.6 seconds after the animation starts.
        yield return new WaitForSeconds(0.6f);

        // lancement projectile
        Bullet bullet = ThrowBullet(Attack.BulletResource, GetDamage(Attack.AttackValue), new Vector2(0f, -1f), -0.2f);
        bullet.Speed  = Attack.BulletSpeed;
    }

    protected override IEnumerator Attack1()
    {
        // Random.Range with int arguments excludes the maximum, so the roll is 0, 1 or 2. The
        // branches below map it to cell 2, 5 or 8.
        int randomIndex = Random.Range(0, 3);

        if (randomIndex == 0)
        {
            randomIndex = 2;
        }
        else if (randomIndex == 1)
        {
            randomIndex = 5;
        }
        else if (randomIndex == 2)
        {
            randomIndex = 8;
        }

        BoardCase boardCase = MainGameplay.Instance.Board.Cases[randomIndex];

        // Running BombDrop on MainGameplay lets Attack1 end at once while the drop plays out on
        // its own timeline.
        MainGameplay.Instance.StartCoroutine(BombDrop(boardCase));

        yield break;
    }

    IEnumerator BombDrop(BoardCase boardCase)
    {
        if (m_enemy == null)  yield break;

        // Captured before the waits, so the first bomb leaves from where the spider stood when the
        // drop began.
        Vector3 posOriginal = m_enemy.transform.position;

        // These are the two cells below the target (Y−1 and Y−2). Later, a bomb is launched only
        // if its cell is not null.
        BoardCase caseBottom1 = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 1);
        BoardCase caseBottom2 = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 2);

        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, 2f);
        CreateTarget(caseBottom1.transform.position, ResourcesFight.TargetAnimation, 2f);
        CreateTarget(caseBottom2.transform.position, ResourcesFight.TargetAnimation, 2f);

        // Timing: the markers last 2 s. The first bomb leaves at 1.3 s and lands at 1.6 s, the
        // second leaves at 1.6 s and the third at 1.9 s.
        yield return new WaitForSeconds(1.3f);
        MainGameplay.Instance.StartCoroutine(LaunchBomb(posOriginal, boardCase));
        yield return new WaitForSeconds (0.3f);

        if (caseBottom1 != null)
        {
            // Later bombs start from the first target cell, so they hop onward from where the
            // first one landed.
            MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, caseBottom1));
        }
        yield return new WaitForSeconds(0.3f);

        if (caseBottom2 != null)
        {
            MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, caseBottom2));
        }
    }

    IEnumerator LaunchBomb(Vector3 position, BoardCase boardCase )
    {
        MoveableBombPoison bomb = ResourcesManager.Instance.Instantiate<MoveableBombPoison>(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison);

        bomb.transform.position = position;
        bomb.BoardCase = boardCase;
        bomb.Damage = GetDamage(Attack.AttackValue);

        // The 0.3 s move matches the wait before Explode. Raising Visual 0.4 units over 0.15 s and
        // ping-ponging once gives an up-and-down arc that ends when the bomb lands.
        LeanTween.move(bomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
        LeanTween.moveLocalY(bomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);    

        yield return new WaitForSeconds(0.3f);

        bomb.Explode();
    }
}
