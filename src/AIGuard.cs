/*
 * Guard AI with two attacks, configured from AI parameter entries 0 and 1. Attack1 fires the
 * configured bullet downward after a 0.6 s wind-up. AttackSpecial1 works only from cell 1 with a
 * hero in row 2. It spawns a warrior effect at case 5, damages occupied cases 2, 5 and 8, and
 * flies each hit group to another case.
 */
using System.Collections;
using UnityEngine;

public class AIGuard : BaseAI
{
    public AIAttackDefinition Attack;

    public AIGuard(EnemyView enemy) : base(enemy)
    {
        var fieldsAI = enemy.Informations.AIParams;
        Attack = fieldsAI[0].AttackDefinition;

        ListActions = fieldsAI[1].ListSequenceActions;
    }

    // Shoot Arrow to ennemy
    protected override IEnumerator Attack1()
    {
        m_enemy.Attack();

        yield return new WaitForSeconds(0.6f);
        Bullet bullet = ThrowBullet(Attack.BulletResource, GetDamage(Attack.AttackValue),
                                new Vector2(0, -1), -0.2f);
        // Speed is set after spawning, overriding whatever the bullet resource holds.
        bullet.Speed = Attack.BulletSpeed;
    }

    protected override IEnumerator AttackSpecial1()
    {
        // Both checks exit before any animation plays, so a skipped special costs no time.
        if (m_enemy.CurrentCell != 1)
            yield break;

        if (!HasHeroInRow(2))
            yield break;

        m_enemy.Attack();

        yield return new WaitForSeconds(0.6f);

        GameObject warrior = ResourcesManager.Instance.Instantiate(
                        ResourcesCollection.Fight, ResourcesFight.AttackWarrior);
        warrior.transform.position = MainGameplay.Instance.Board.Cases[5].transform.position;

        // Stepping by three visits cases 2, 5 and 8.
        for (int i = 2; i <= 8; i += 3)
        {
            BoardCase bCase = MainGameplay.Instance.Board.Cases[i];

            if (bCase.CurrentGroup != null)
            {
                bCase.CurrentGroup.AreaDamage(GetDamage(Attack.AttackValue));

                // From case 5, the landing order is case 3, then case 4, then any free case; from
                // case 2, it is case 0, then case 1.
                BoardCase caseToMove = MainGameplay.Instance.Board.Cases[i - 2];
                if (caseToMove.CurrentGroup != null)
                {
                    caseToMove = MainGameplay.Instance.Board.Cases[i - 1];
                    if (caseToMove.CurrentGroup != null)
                    {
                        caseToMove = MainGameplay.Instance.Board.GetFreeCase();
                    }
                }

                // Flies the group to its landing case over 0.3 s.
                bCase.CurrentGroup.MoveFly(caseToMove, 0.3f);
            }
        }
    }
}
