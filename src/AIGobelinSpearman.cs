/*
 * Drives a spearman enemy whose first attack marks three cells in its column with target
 * animations during the wind-up, then fires a bullet straight down. The attack settings come from
 * the first AI parameter entry, and the action sequence comes from the second.
 */
using System.Collections;
using UnityEngine;

public class AIGobelinSpearman : BaseAI
{
    public AIAttackDefinition Attack;

    public AIGobelinSpearman(EnemyView enemy) : base(enemy)
    {
        var fieldsAI = enemy.Informations.AIParams;
        Attack = fieldsAI[0].AttackDefinition;

        ListActions = fieldsAI[1].ListSequenceActions;
    }

    protected override IEnumerator Attack1()
    {
        // Run on the gameplay singleton so the markers play alongside the wind-up delays below.
        MainGameplay.Instance.StartCoroutine(AttackTargets());

        yield return new WaitForSeconds(0.4f);

        m_enemy.Attack();

        yield return new WaitForSeconds(0.6f);
        Bullet bullet = ThrowBullet(Attack.BulletResource, GetDamage(Attack.AttackValue),
                            new Vector2(0, -1), -0.2f);
        bullet.Speed = Attack.BulletSpeed;
    }

    IEnumerator AttackTargets()
    {
        // Counts down 2, 1, 0 and marks the cell at each y in column CurrentCell, 0.2 s apart.
        for (int i = 2; i >= 0; i--)
        {
            CreateTarget(MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, i).transform.position,
                        ResourcesFight.TargetAnimation);

            yield return new WaitForSeconds(0.2f);
        }
    }
}
