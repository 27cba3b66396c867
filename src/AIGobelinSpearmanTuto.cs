/*
 * Tutorial spearman that shows a guard message, waits until it ends, then runs the normal action
 * sequence. Its attack keeps at most one tutorial bullet alive at a time. It spawns that bullet
 * through its own ThrowBullet overload, which builds a BulletTutorial from the attack's resource
 * rather than using the base helper.
 */
using System.Collections;
using UnityEngine;

public class AIGobelinSpearmanTuto : BaseAI
{
    public AIAttackDefinition Attack;

    /// <summary>
    /// Bullet currently in flight; while it is non-null Attack1 does nothing, so a new shot only
    /// comes once Unity reports this object destroyed.
    /// </summary>
    private BulletTutorial m_bullet;

    public AIGobelinSpearmanTuto(EnemyView enemy) : base(enemy)
    {
        var fieldsAI = enemy.Informations.AIParams;
        Attack = fieldsAI[0].AttackDefinition;

        ListActions = fieldsAI[1].ListSequenceActions;
    }

    protected override IEnumerator Start()
    {
        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_FIGHT_AVOID"),
                            GuardExpression.Pointing, false);

        yield return TutorialManager.WaitEndOfMessage();

        yield return DefaultAIBehavior(ListActions);
    }

    protected override IEnumerator Attack1()
    {
        // Skips the attack while a bullet is still alive, while the tutorial has paused the game,
        // or once the enemy is gone.
        if (m_bullet == null && !TutorialManager.IsGamePaused() && m_enemy != null)
        {
            m_enemy.Attack();

            yield return new WaitForSeconds(0.6f);
            m_bullet = ThrowBullet(GetDamage(Attack.AttackValue),
                                new Vector2(0, -1), -0.2f);

            // ThrowBullet returns null if the enemy vanished during the 0.6 s wait.
            if (m_bullet != null)
            {
                m_bullet.Speed = Attack.BulletSpeed;
            }
        }
    }

    protected BulletTutorial ThrowBullet(int damage, Vector2 direction, float offsetY = -0.2f)
    {
        if (m_enemy == null)
        {
            return null;
        }

        BulletTutorial bullet = ResourcesManager.Instance.Instantiate<BulletTutorial>(
                    ResourcesCollection.Fight, Attack.BulletResource);

        bullet.Damage = damage;
        bullet.Direction = direction;
        // Spawns just below the enemy, 0.2 units lower with the default offset.
        bullet.transform.position = m_enemy.transform.position + new Vector3(0, offsetY, 0);

        return bullet;
    }
}
