/*
 * Drives a cactus enemy that burrows to a chosen board case, hits whatever group stands there and
 * can then spin, firing spines along that case's open directions. AttackCase stores those
 * directions in two index-aligned lists. The spin loop started by AttackSpecial1 rereads them on
 * every volley, so a later AttackCase retargets a running spin. AttackSpecial1 flips a shared flag
 * that starts the loop on one call and lets it end on the next. ReturnToStartPosition undoes the
 * move and the sprite offset and makes the enemy attackable again.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AICactus : BaseAI
{
    public AttackType BodyDamage;
    public float SpinesPerSec;
    public float WaitOnCase;
    /// <summary>
    /// Spin flag: true while AttackCycle should keep firing, flipped by each AttackSpecial1 call.
    /// </summary>
    private bool m_attack;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Firing directions and matching Euler rotations for the current case; entry i of one list
    /// pairs with entry i of the other.
    /// </summary>
    private List<Vector2> m_directions = new List<Vector2>();
    private List<Vector3> m_bulletOrientation = new List<Vector3>();

    public AICactus(EnemyView enemy) : base(enemy)
    { 
        // Parameter slots are read by position: slot 0 gives the spine attack and body damage,
        // slot 1 the action sequence and volley delay, slot 2 the pause after landing.
        var parameters = enemy.Informations.AIParams as List<FieldData>;
        Attack = parameters[0].AttackDefinition as AIAttackDefinition;
        ListActions = parameters[1].ListSequenceActions;
        BodyDamage = parameters[0].AttackTypeValue;
        SpinesPerSec = parameters[1].FloatValue;
        WaitOnCase = parameters[2].FloatValue;
    }

	public override void BeforeStart()
    {
        m_startPosition = m_enemy.transform.position;
    }

	protected override IEnumerator AttackCase(int index)
    {
        BoardCase boardCase = MainGameplay.Instance.Board.Cases[index];

        //On cache le cactus
        m_enemy.SetState("Hided");
        m_enemy.PlayAction("Hide");
        SoundsManager.PlaySound("event:/SFX/Enemy/cactus/SFX_Enemy_Cactus_disappear_01");
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation);
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Hide"));

        //Déplacer le case
        m_enemy.Attackable = false;
        // The enemy stays unattackable from here until ReturnToStartPosition finishes.
        m_enemy.transform.position = boardCase.transform.position;
        // The sprite drops 0.1 world units below the case; ReturnToStartPosition resets its local
        // position to zero.
        m_enemy.SpriteRenderer.transform.position += new Vector3(0, -0.1f, 0);
        yield return new WaitForSeconds(0.5f);

        //Attaque
        m_enemy.SetState("Idle");
        m_enemy.PlayAction("Show");
        SoundsManager.PlaySound("event:/SFX/Enemy/cactus/SFX_Enemy_Cactus_appear_01");
        BaseGameEvent.ShakeCameraLittle();

        if (boardCase.CurrentGroup != null)
        {
            boardCase.DoDamage(GetDamage(BodyDamage));
            // A group on the case takes body damage and is sent flying to a free case.
            boardCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase());            
        }

        if (boardCase.CurrentItemOnTile != null)
        {
            UnityEngine.Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
        }

        //On stocke les cases où on attaque dans tire le bullet
        GetDirectionsWithIndex(index);

        yield return new WaitForSeconds(WaitOnCase);
    }

    protected override IEnumerator AttackSpecial1()
    {
        // The first call starts the loop; the second only clears the flag, and the running loop
        // stops after its current wait.
        m_attack = !m_attack;
        if (m_attack)
            MainGameplay.Instance.StartCoroutine(AttackCycle());
        yield return null;
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        m_enemy.SetState("Hided");
        m_enemy.PlayAction("Hide");
        SoundsManager.PlaySound("event:/SFX/Enemy/cactus/SFX_Enemy_Cactus_disappear_01");
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Hide"));

        m_enemy.transform.position = m_startPosition;
        m_enemy.SpriteRenderer.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(0.5f);

        m_enemy.SetState("Idle");
        m_enemy.PlayAction("Show");
        SoundsManager.PlaySound("event:/SFX/Enemy/cactus/SFX_Enemy_Cactus_appear_01");
        yield return new WaitForSeconds(0.5f);

        m_enemy.Attackable = true;
    }

    /// <summary>
    /// Adds only directions allowed for the index: index 0 gets (0,1) and (1,0), while the centre
    /// index 4 gets all four.
    /// </summary>
    void GetDirectionsWithIndex(int index)
    {
        m_directions.Clear();
        m_bulletOrientation.Clear();

        //On Tire Up?
        if (index != 2 && index != 5 && index != 8)
        {
            m_directions.Add(new Vector2(0, 1));
            m_bulletOrientation.Add(new Vector3(0, 0, - 90));
        }

        //On Tire Left?
        if (index < 6)
        {
            m_directions.Add(new Vector2(1, 0));
            m_bulletOrientation.Add(new Vector3(0, 0, 180));
        }

        //On Tire Down?
        if (index != 0 && index != 3 && index != 6)
        {
            m_directions.Add(new Vector2(0, -1));
            m_bulletOrientation.Add(new Vector3(0, 0, 90));
        }

        //On Tire Right?
        if (index >= 3)
        {
            m_directions.Add(new Vector2(-1, 0));
            m_bulletOrientation.Add(new Vector3(0, 0, 0));
        }
    }

    IEnumerator AttackCycle()
    {
        // The sound handle is kept so the spin sound can fade out once the loop ends.
        var sound = SoundsManager.PlaySound("event:/SFX/Enemy/cactus/SFX_Enemy_Cactus_spin_01");

        m_enemy.PlayAction("SpinStart");
        m_enemy.SetState("SpinCycle");
        yield return new WaitForSeconds(0.2f);

        // Before any AttackCase the lists are empty, so the loop only waits.
        while (m_attack)
        {
            for (int i = 0; i < m_directions.Count; i++)
            {
                var spine = ThrowBullet(Attack.BulletResource, GetDamage(Attack.AttackValue), m_directions[i],-0.2f);

                spine.transform.position = m_enemy.transform.position;
                spine.Speed = Attack.BulletSpeed;
                spine.transform.localRotation = Quaternion.Euler(m_bulletOrientation[i]);

                // Each spine's speed eases from 1.2 to 0.8 times the base over 0.3 s; with
                // BulletSpeed 10 it goes from 12 down to 8.
                LeanTween.value(spine.gameObject, spine.SetSpeed, Attack.BulletSpeed * 1.2f, Attack.BulletSpeed * 0.8f, 0.3f).setEaseInCirc();
            }

            // SpinesPerSec is used as a delay in seconds between volleys, so a larger value fires
            // less often.
            yield return new WaitForSeconds(SpinesPerSec);
        }

        m_enemy.PlayAction("SpinEnd");
        m_enemy.SetState("Idle");
        sound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }
}
