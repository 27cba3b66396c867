/*
 * Drives a carrot enemy that burrows to a board case, claims it and fires carrots in turn toward
 * each usable neighbouring direction. Four fixed directions and rotations are built once in
 * BeforeStart. Each AttackCase then recomputes which of them are usable from the case index.
 * AttackCycle walks both lists in step, and the list position picks the animation and the
 * neighbour to mark. The occupied case is flagged Blocked while the carrot sits on it and released
 * when the carrot moves to another case, returns to its start position or is cleaned up.
 * AttackCase awaits a full firing cycle, while AttackSpecial1 only launches one.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AICarrot : BaseAI
{
    public AttackType BodyDamage;
    public float CarrotsPerSec;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Case the carrot last moved to; the reference is kept after the case is unblocked.
    /// </summary>
    private BoardCase m_boardCase;
    private List<Vector2> m_directions = new List<Vector2>();
    /// <summary>
    /// Usability of each direction, in the same down, left, up, right order as m_directions; empty
    /// until the first AttackCase.
    /// </summary>
    private List<bool> m_dirAvailable = new List<bool>();
    private List<Vector3> m_bulletOrientation = new List<Vector3>();

    public AICarrot(EnemyView enemy) : base(enemy)
    {
        var parameters = enemy.Informations.AIParams as List<FieldData>;
        Attack = parameters[0].AttackDefinition as AIAttackDefinition;
        ListActions = parameters[1].ListSequenceActions;
        BodyDamage = parameters[0].AttackTypeValue;
        CarrotsPerSec = parameters[1].FloatValue;
    }

    public override void BeforeStart()
    {
        // Directions must exist before any AttackCycle runs, since AttackCycle iterates
        // m_directions.
        SetupDirAndRotation();
        m_startPosition = m_enemy.transform.position;
    }

    protected override IEnumerator Start()
    {
        yield return DefaultAIBehavior(ListActions);
    }

    protected override IEnumerator AttackCase(int index)
    {
        m_enemy.Attackable = false;

        //On rentre sous terre
        if(m_boardCase != null)
        {
            // The previous case is released before a new one is chosen, so only one case is held
            // at a time.
            m_boardCase.Blocked = false;
        }

        // index is used directly on Board.Cases, so it must lie within that array.
        m_boardCase = MainGameplay.Instance.Board.Cases[index];

        m_enemy.PlayAction("Hide");
        m_enemy.SetState("Hided");
        CreateTarget(m_boardCase.transform.position, ResourcesFight.TargetAnimation);
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Hide"));

        //Déplacer le case
        m_enemy.transform.position = m_boardCase.transform.position;
        m_enemy.SpriteRenderer.transform.position += new Vector3(0, -0.1f, 0);
        yield return new WaitForSeconds(0.5f);

        m_enemy.PlayAction("Show");
        m_enemy.SetState("Idle");

        //Attaque
        BaseGameEvent.ShakeCameraLittle();

        //On occupe la case
        if (m_boardCase.CurrentGroup != null)
        {
            m_boardCase.DoDamage(GetDamage(BodyDamage));
            m_boardCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase());
        }

        // The landing case stays Blocked until the next AttackCase, ReturnToStartPosition or
        // Clean.
        m_boardCase.Blocked = true;

        GetDirectionsWithIndex(index);        
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Show"));

        // Awaited here, so AttackCase ends only after every usable direction has fired; at index 4
        // with CarrotsPerSec 0.4 that is four shots 0.5 s apart.
        yield return AttackCycle();

        // Checked after the cycle, so a carrot killed while firing frees its case.
        if (m_enemy.Life <= 0)
            Clean();
    }

    protected override IEnumerator AttackSpecial1()
    {
        // Not awaited; the cycle runs on MainGameplay and can overlap the actions that follow.
        MainGameplay.Instance.StartCoroutine(AttackCycle());
        yield return null;
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        m_enemy.PlayAction("Hide");
        m_enemy.SetState("Hided");
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Hide"));

        m_enemy.transform.position = m_startPosition;
        m_enemy.SpriteRenderer.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(0.5f);

        m_enemy.PlayAction("Show");
        m_enemy.SetState("Idle");

        if (m_boardCase != null)
        {
            // The case is released only after the carrot has reappeared at its start position.
            m_boardCase.Blocked = false;
        }

        yield return new WaitForSeconds(0.2f);

        m_enemy.Attackable = true;
    }

    /// <summary>
    /// This order fixes the slot index used everywhere: 0 is (0,-1), 1 is (-1,0), 2 is (0,1), 3 is
    /// (1,0), each with its own sprite rotation.
    /// </summary>
    void SetupDirAndRotation()
    {
        m_directions.Clear();
        m_bulletOrientation.Clear();

        //Bas     
        m_directions.Add(new Vector2(0, -1));
        m_bulletOrientation.Add(new Vector3(0, 0, 0));

        //Gauche        
        m_directions.Add(new Vector2(-1, 0));
        m_bulletOrientation.Add(new Vector3(0, 0, -90));

        //Haut
        m_directions.Add(new Vector2(0, 1));
        m_bulletOrientation.Add(new Vector3(0, 0, 180));

        //Droite
        m_directions.Add(new Vector2(1, 0));
        m_bulletOrientation.Add(new Vector3(0, 0, 90));
    }

    /// <summary>
    /// For index 0 this gives [false, false, true, true], so only slots 2 and 3 fire; index 4 gives
    /// all true.
    /// </summary>
    void GetDirectionsWithIndex(int index)
    {
        m_dirAvailable.Clear();

        //Bas    
        m_dirAvailable.Add(index != 0 && index != 3 && index != 6);

        //Gauche        
        m_dirAvailable.Add(index >= 3);

        //Haut
        m_dirAvailable.Add(index != 2 && index != 5 && index != 8);

        //Droite
        m_dirAvailable.Add(index < 6);
    }

    IEnumerator AttackCycle()
    {
        int i = 0;

        foreach(var dir in m_directions)
        {
            // With no availability list yet, as when AttackSpecial1 runs before any AttackCase,
            // every direction fires.
            if (i >= m_dirAvailable.Count || m_dirAvailable[i])
            {
                if (i == 0)
                {
                    // Slot 0 sets its state without playing an action, unlike the other three
                    // slots.
                    m_enemy.SetState("AttackDown");
                    if (m_boardCase != null)
                    {
                        // The marked neighbour is one step lower in Y; a null result just shows no
                        // marker.
                        var pointingCase = MainGameplay.Instance.Board.GetCaseAt(m_boardCase.X, m_boardCase.Y - 1);
                        if (pointingCase != null)
                            CreateTarget(pointingCase.transform.position, ResourcesFight.TargetAnimation);
                    }
                }   
                else if(i == 1)
                {
                    m_enemy.PlayAction("AttackLeft");
                    m_enemy.SetState("AttackLeft");
                    if (m_boardCase != null)
                    {
                        var pointingCase = MainGameplay.Instance.Board.GetCaseAt(m_boardCase.X - 1, m_boardCase.Y);
                        if (pointingCase != null)
                            CreateTarget(pointingCase.transform.position, ResourcesFight.TargetAnimation);
                    }
                }
                else if (i == 2)
                {
                    m_enemy.PlayAction("AttackUp");
                    m_enemy.SetState("AttackUp");
                    if (m_boardCase != null)
                    {
                        var pointingCase = MainGameplay.Instance.Board.GetCaseAt(m_boardCase.X, m_boardCase.Y + 1);
                        if (pointingCase != null)
                            CreateTarget(pointingCase.transform.position, ResourcesFight.TargetAnimation);
                    }
                }
                else if(i == 3)
                {
                    m_enemy.PlayAction("AttackRight");
                    m_enemy.SetState("AttackRight");
                    if (m_boardCase != null)
                    {
                        var pointingCase = MainGameplay.Instance.Board.GetCaseAt(m_boardCase.X + 1, m_boardCase.Y);
                        if (pointingCase != null)
                            CreateTarget(pointingCase.transform.position, ResourcesFight.TargetAnimation);
                    }
                }

                var bullet = ThrowBullet(Attack.BulletResource, GetDamage(Attack.AttackValue), m_directions[i],-0.2f);
                bullet.transform.position = m_enemy.transform.position;
                bullet.Speed = Attack.BulletSpeed;
                bullet.transform.localRotation = Quaternion.Euler(m_bulletOrientation[i]);

                // The slot 3 bullet is drawn 100 sorting units below the others.
                if (i == 3)
                    bullet.SortingOffset -= 100;

                // Each shot costs 0.1 s plus CarrotsPerSec, which acts as a per-shot delay;
                // unusable slots add no wait.
                yield return new WaitForSeconds(0.1f);

                yield return new WaitForSeconds(CarrotsPerSec);
            }

            i++;
        }

        // After the last shot the AttackDown action plays and the state returns to Idle.
        m_enemy.PlayAction("AttackDown");
        m_enemy.SetState("Idle");
    }

    /// <summary>
    /// Releases the held case; AttackCase calls this when life has dropped to zero.
    /// </summary>
    public override void Clean()
    {
        if (m_boardCase != null)
        {
            m_boardCase.Blocked = false;
        }
    }
}
