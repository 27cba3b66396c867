/*
 * Drives a lava-board enemy that vanishes, reappears on a chosen board case, hits and displaces
 * whatever group stands there, then fires child lasers until sent back. AttackCase goes through
 * MoveTo(BoardCase), which blocks the landing case. ReturnToStartPosition hides the lasers and
 * goes through MoveTo(Vector3). Both moves free the held case, as does Clean. BeforeStart must run
 * first, since it records the start position and gathers the laser animators and damage colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AILavaElemental : BaseAI
{
    public AttackType BodyDamage;
    public AIAttackDefinition Attack;
    private BoardCase m_boardCase;
    private GameObject m_laserParent;

    ActorViewStandAlone[] m_laserAnims;
    MagicBarrier[] m_laserColliders;

    public AILavaElemental(EnemyView enemy)
        : base(enemy)
    {
        List<FieldData> datas = enemy.Informations.AIParams;
        Attack = datas[0].AttackDefinition;
        ListActions = datas[1].ListSequenceActions;
        // Both the attack definition and the body-hit damage type come from the first parameter
        // entry.
        BodyDamage = datas[0].AttackTypeValue;
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();

        m_startPosition = m_enemy.transform.position;

        m_laserParent = m_enemy.SpriteRenderer.transform.Find("Lasers").gameObject;
        m_laserColliders = m_laserParent.GetComponentsInChildren<MagicBarrier>();
        m_laserAnims = m_laserParent.GetComponentsInChildren<ActorViewStandAlone>();

        foreach (MagicBarrier cl in m_laserColliders)
        {
            cl.Damage = GetDamage(Attack.AttackValue, false);
        }
    }

    /// <summary>
    /// Puts every laser animator in the same state and turns all damage colliders on or off
    /// together.
    /// </summary>
    void LaserState(string state, bool attack)
    {
        foreach (ActorViewStandAlone an in m_laserAnims)
            an.SetState(state);
        foreach (MagicBarrier cl in m_laserColliders)
            cl.CanUpdate = attack;
    }

    protected override IEnumerator AttackCase(int index)
    {
        BoardCase bc = MainGameplay.Instance.Board.Cases[index];
        yield return MoveTo(bc);
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        LaserState("Hided", false);
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaElemental/SFX_LavaElemental_attack_goBack_01");
        yield return MoveTo(m_startPosition);
    }

    protected IEnumerator MoveTo(BoardCase boardCase)
    {
        // Releases any case held from an earlier landing before moving, so the enemy holds at most
        // one blocked case.
        FreeCase();

        m_enemy.SetState("Hided");
        m_enemy.PlayAction("DeSpawn");

        SoundsManager.PlaySound("event:/SFX/Enemy/lavaElemental/SFX_LavaElemental_attack_disappear_01");
        yield return new WaitForSeconds(0.5f);
        CreateTarget(boardCase.transform.position,
            ResourcesFight.TargetAnimation,
            1f);
        yield return new WaitForSeconds(1f);

        // The enemy cannot be hit while it sits on a case; MoveTo(Vector3) restores this.
        m_enemy.Attackable = false;

        // LockCase only takes an unblocked case; if it is already blocked, the enemy holds no case.
        LockCase(boardCase);

        m_enemy.transform.position = boardCase.transform.position + new Vector3(0f, -0.1f, 0f);
        m_enemy.PlayAction("SpawnAttack");

        yield return new WaitForSeconds(0.2f);

        if (boardCase.CurrentGroup != null)
        {
            boardCase.DoDamage(GetDamage(BodyDamage, false));
            // The group on the landing case takes body damage and is flown to a free case, which
            // clears the spot.
            boardCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase());
        }

        SoundsManager.PlaySound("event:/SFX/Enemy/lavaElemental/SFX_LavaElemental_attack_laser_01");
        yield return new WaitForSeconds(0.28f);

        m_enemy.SetState("AttackCycle");
        // The lasers turn on about 1.98 s after the move began: 0.5 + 1 + 0.2 + 0.28.
        LaserState("Attack", true);
    }

    protected IEnumerator MoveTo(Vector3 pos)
    {
        m_enemy.SetState("Hided");
        m_enemy.PlayAction("DeSpawnAttack");
        yield return new WaitForSeconds(1.1f);

        // Freed only after the 1.1 s despawn, so the case stays blocked while the enemy is leaving
        // it.
        FreeCase();

        m_enemy.Attackable = true;

        m_enemy.transform.position = pos;
        m_enemy.SetState("Idle");
        m_enemy.PlayAction("Spawn");

        yield return new WaitForSeconds(0.88f);
    }

    public override void Clean()
    {
        FreeCase();
    }

    void FreeCase()
    {
        if (m_boardCase != null)
            m_boardCase.Blocked = false;
        m_boardCase = null;
    }

    void LockCase(BoardCase boardCase)
    {
        if (!boardCase.Blocked)
        {
            boardCase.Blocked = true;
            m_boardCase = boardCase;
        }
    }
}
