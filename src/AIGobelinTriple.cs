/*
 * Goblin AI that runs its own loop instead of an action list. After a short random start delay, it
 * picks a target, jumps to its x position, waits JumpCD, attacks and fires the default bullet
 * downward, then rests for a random cooldown. It repeats while alive, with jump and cooldown
 * timing read from AI parameter entries 0 to 3.
 */
using System.Collections;
using UnityEngine;

public class AIGobelinTriple : BaseAI
{
    public AIAttackDefinition Attack;
    public float JumpCD = 1.4f;
    public int AttackMinCD = 2;
    public int AttackMaxCD = 5;
    public int Damages = 1;

    public AIGobelinTriple(EnemyView enemy) : base(enemy)
    {
        var fieldsAI = enemy.Informations.AIParams;

        Attack = fieldsAI[0].AttackDefinition;
        JumpCD = fieldsAI[0].FloatValue;

        AttackMinCD = fieldsAI[1].IntValue;
        AttackMaxCD = fieldsAI[2].IntValue;

        Damages = fieldsAI[3].IntValue;
    }

    protected override IEnumerator Start()
    {
        // Integer Random.Range excludes the max, so this waits 1 or 2 seconds.
        yield return new WaitForSeconds(Random.Range(1, 3));

        while (m_enemy.IsAlive)
        {
            m_target = GetTarget();

            yield return JumpToXTarget(0.25f);

            yield return new WaitForSeconds(JumpCD);

            m_enemy.Attack();

            yield return new WaitForSeconds(0.3f);
            ThrowBullet(ResourcesFight.Bullet, GetDamage(Attack.AttackValue),
                                new Vector2(0, -1), -0.2f);

            // With the defaults of 2 and 5, the rest is 2, 3 or 4 seconds.
            yield return new WaitForSeconds(Random.Range(AttackMinCD, AttackMaxCD));
        }
    }
}
