/*
 * The lizard engineer enemy fires a downward laser from an anchor under its sprite and, while the
 * laser is on, keeps pulling hero groups in its column one row down. BeforeStart must run before
 * Attack1, because it creates the laser and its MagicBarrier damage collider. Attack1 starts two
 * coroutines on MainGameplay: StopLaser ends the beam after 2 seconds, and Repulse shifts groups
 * every DelayRepulse seconds. The Attack1 loop redraws the beam each frame until IsShooting turns
 * false. StopBehavior tears all of this down if the enemy dies mid-attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AILizardManEngineer : BaseAI
{
    #region Fields
    public float DelayRepulse;
    public AIAttackDefinition Attack;
    private LaserBeam m_laser;
    private MagicBarrier m_laserCollider;
    private Coroutine m_repulseRoutine;
    private Coroutine m_stopRoutine;
    #endregion Fields

    #region Constructors
    public AILizardManEngineer(EnemyView enemy)
        : base(enemy)
    {

        // AIParams needs at least two entries: entry 0 supplies the attack and the repulse
        // interval, and entry 1 supplies the action sequence.
        List<FieldData> ListValues = enemy.Informations.AIParams;

        Attack = ListValues[0].AttackDefinition;
        ListActions = ListValues[1].ListSequenceActions;

        DelayRepulse = ListValues[0].FloatValue;
    }
    #endregion Constructors

    #region Methods
    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();
        m_laser = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.LizardLaser);
        m_laser.GetComponent<MagicBarrier>().Damage = GetDamage(Attack.AttackValue);
        m_laser.transform.parent = m_enemy.SpriteRenderer.transform.Find("LaserBeamPosition").transform;
        m_laser.transform.localPosition = Vector3.zero;
        m_laserCollider = m_laser.GetComponent<MagicBarrier>();
        // The collider stays inactive until the beam actually fires, so the laser deals no damage
        // while idle or charging.
        m_laserCollider.CanUpdate = false;


    }

    protected override IEnumerator Attack1()
    {
        m_enemy.SetState("AttackCycle");
        m_enemy.PlayAction("Attack");
        SoundsManager.PlaySound("event:/SFX/Enemy/lizardEngineer/SFX_LizardEngineer_attack_load_01");
        // The 0.8 s wait separates the charge sound from the fire sound.
        yield return new WaitForSeconds(0.8f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lizardEngineer/SFX_LizardEngineer_attack_fire_01");
        m_laser.StartLaser();
        // Both handles are kept so StopBehavior can cancel the routines; each attack overwrites
        // them.
        m_stopRoutine = MainGameplay.Instance.StartCoroutine(StopLaser(2.0f));
        m_repulseRoutine = MainGameplay.Instance.StartCoroutine(Repulse());
        m_laserCollider.CanUpdate = true;
        BaseGameEvent.ShakeCameraBig(0.2f);

        while (m_laser.IsShooting())
        {
            if (m_enemy.Life <= 0) // gerer deat en plein attack si life <
            {
                // Stopping here cancels the 2 s timer and the repulse loop, which would otherwise
                // keep running on MainGameplay.
                StopBehavior();
                break;
            }
            m_laser.DrawLaser(m_laser.transform.position, m_laser.transform.position + new Vector3(0, -1, 0));
            yield return new WaitForEndOfFrame();
        }
        m_enemy.SetState("Idle");


    }




    IEnumerator Repulse()
    {
        while (m_laser.IsShooting())
        {
            // Rows 1 and 2 of the enemy's column are checked in that order. A group found in row
            // index moves to row index - 1 of the same column only if that case exists and holds
            // no group, so row 2 goes to row 1. Row 0 is never a source.
            for (int index = 1; index < 3; index++)
            {
                BoardCase currentCase = MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, index);
                if (currentCase != null)
                {
                    if (currentCase.CurrentGroup != null)
                    {
                        BoardCase repulsedCase = MainGameplay.Instance.Board.GetCaseAt(currentCase.X, index - 1);

                        if (repulsedCase != null)
                        {
                            if (repulsedCase.CurrentGroup == null)
                            {
                                currentCase.CurrentGroup.SetCase(repulsedCase);
                            }

                        }
                    }
                }


            }
            // With DelayRepulse 0.5 and the 2 s laser, about four passes run before IsShooting
            // turns false.
            yield return new WaitForSeconds(DelayRepulse);
        }
    }
    protected IEnumerator StopLaser(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The collider is disabled before the beam stops, in the same order as StopBehavior.
        m_laserCollider.CanUpdate = false;
        m_laser.StopLaser();
    }

    private void StopBehavior()
    {
        m_laserCollider.CanUpdate = false;
        m_laser.StopLaser();
        if (m_repulseRoutine != null)
        {
            MainGameplay.Instance.StopCoroutine(m_repulseRoutine);
        }
        if (m_stopRoutine != null)
        {
            MainGameplay.Instance.StopCoroutine(m_stopRoutine);
        }
    }
    #endregion Methods
}
