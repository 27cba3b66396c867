/*
 * Drives a lava-board enemy that throws a downward spear bullet and can fracture the lava cases of
 * its own cell, after BackstageInitialisation and BeforeStart have prepared the lava board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AILavaGobelin : BaseAI
{
    public AIAttackDefinition Attack;

    public float IntervalCaseBreak = 0.08f;

    public AILavaGobelin(EnemyView enemy)
        : base(enemy)
    {
        List<FieldData> datas = enemy.Informations.AIParams;
        Attack = datas[0].AttackDefinition;
        ListActions = datas[1].ListSequenceActions;
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();
    }

    protected override IEnumerator AttackSpecial1()
    {
        m_enemy.PlayAction("Break");
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaGobelin/SFX_LavaGobelin_attack_bricks_break_01");

        yield return new WaitForSeconds(0.6f);

        // Walks i = 2, 1, 0 on the enemy's current cell, fracturing one case every
        // IntervalCaseBreak seconds; the default of 0.08 s puts 0.16 s between the first and the
        // last break.
        for (int i = 2; i >= 0; i--)
        {
            LavaCaseEffect lavaEffect = MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, i).CurrentEffectOnTile as LavaCaseEffect;
            lavaEffect.SetState(LavaCaseState.Fractured);
            yield return new WaitForSeconds(IntervalCaseBreak);
        }
    }

    protected override IEnumerator Attack1()
    {
        m_enemy.Attack();
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaGobelin/SFX_LavaGobelin_attack_spear_01");

        yield return new WaitForSeconds(0.6f);

        Bullet bullet = ThrowBullet(Attack.BulletResource,
                                    GetDamage(Attack.AttackValue, false),
                                    new Vector3(0,-1,0), -0.2f);
        // Speed is set after ThrowBullet returns, so the attack definition's bullet speed replaces
        // the speed the bullet was given.
        bullet.Speed = Attack.BulletSpeed;
    }
}
