/*
 * Drives an enemy that marks a board case and, after AnticipationTime, spawns its attack prefab
 * there and damages that case. AttackCase returns at once and leaves the delayed strike to
 * DelayStalagmite, which runs on the enemy's own coroutine host. The three animation overrides
 * only switch the enemy's action and state, without waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AIBlueFireSpirit : BaseAI
{
    public AIAttackDefinition Attack;

    public float AnticipationTime = 1f;

    /// <summary>
    /// AIParams entry 0 supplies the attack and the anticipation delay, and entry 1 supplies the
    /// action list.
    /// </summary>
    public AIBlueFireSpirit(EnemyView enemy) : base(enemy)
    {
        var data = enemy.Informations.AIParams;
        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
        AnticipationTime = data[0].FloatValue;
    }

    protected override IEnumerator AttackCase(int index)
    {
        Vector3 position = GetPositionInBoard(index);

        CreateTarget(position, ResourcesFight.TargetAnimation, AnticipationTime);

        // Runs the strike as a separate coroutine so the action sequence does not wait through the
        // anticipation time.
        m_enemy.StartCoroutine(DelayStalagmite(index));

        yield break;
    }

    protected override IEnumerator AnimationAttack1()
    {
        m_enemy.PlayAction("BackToIdle", false);
        m_enemy.SetState("Idle");

        yield break;
    }

    protected override IEnumerator AnimationAttack2()
    {
        m_enemy.PlayAction("Cast", false);
        m_enemy.SetState("Cast");

        yield break;
    }

    protected override IEnumerator AnimationAttack3()
    {
        m_enemy.PlayAction("Attack", false);
        m_enemy.SetState("Attack");

        yield break;
    }

    IEnumerator DelayStalagmite(int indexCase)
    {
        yield return new WaitForSeconds(AnticipationTime);

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_icePick_spawn_01");

        ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource).transform.position = GetPositionInBoard(indexCase);

        // The shake and damage come 0.08 seconds after the spawn, so they follow the prefab's
        // appearance.
        yield return new WaitForSeconds(0.08f);

        BaseGameEvent.ShakeCameraLittle(0.2f);

        MainGameplay.Instance.Board.Cases[indexCase].DoDamage(GetDamage(Attack.AttackValue));
    }

    Vector3 GetPositionInBoard(int index)
    {
        return MainGameplay.Instance.Board.Cases[index].transform.position;
    }
}
