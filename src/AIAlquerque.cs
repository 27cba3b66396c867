/*
 * Drives an enemy's two-colour laser attack across the board. The constructor reads tuning values
 * from the enemy's AI parameters. BeforeStart builds the index tables and creates the two reusable
 * beams and four hidden damage colliders. AttackSpecial1 runs the whole attack as one coroutine:
 * it picks a random pink and blue start, spawns markers at each start and its mapped end, and
 * places the colliders on the board cases for those starts. It then fires thin warning beams, then
 * full beams while the colliders are active, and finally cleans up, with beams timed by StartLaser
 * and StopLaser on MainGameplay's coroutine runner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AIAlquerque : BaseAI
{
    public AIAttackDefinition Attack;

    /// <summary>
    /// Each beam object is reused for both the warning and the full shot of its colour; only width
    /// and endpoints change between uses.
    /// </summary>
    private LaserBeam m_pinkLaser = null;
    private LaserBeam m_blueLaser = null;

    public float LaserDuration = 2;
    public float DelaySameColor = 0.2f;
    public float DelayDifferentColor = 0.5f;
    public float DelayLaserIndication = 1.0f;
    public float DelayLaserDisapearance = 1.0f;
    public float FallTime = 1f;

    /// <summary>
    /// Slots 0 and 1 cover the two pink board cases and slots 2 and 3 the two blue ones; all four
    /// share one damage value.
    /// </summary>
    private MagicBarrier[] m_laserCollider = new MagicBarrier[4];

    /// <summary>
    /// Candidate start indices; each must be a key of the matching index dictionary and have a
    /// branch in GetCasesByIndex.
    /// </summary>
    private int[] m_pinkKeys = new int[4];
    private int[] m_blueKeys = new int[4];

    /// <summary>
    /// Start index to end index for Board.Get4CasePoint, e.g. pink start 7 ends at 3.
    /// </summary>
    private Dictionary<int, int> m_pinkIndexes = new Dictionary<int, int>();
    private Dictionary<int, int> m_blueIndexes = new Dictionary<int, int>();

    /// <summary>
    /// Expects at least six AIParams entries; entries 0 and 1 each supply two values (an attack or
    /// action list plus a float), and these overwrite the field defaults above.
    /// </summary>
    public AIAlquerque(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldData = enemy.Informations.AIParams;
        Attack = fieldData[0].AttackDefinition;
        ListActions = fieldData[1].ListSequenceActions;
        LaserDuration = fieldData[0].FloatValue;
        DelaySameColor = fieldData[1].FloatValue;
        DelayDifferentColor = fieldData[2].FloatValue;
        DelayLaserIndication = fieldData[3].FloatValue;
        DelayLaserDisapearance = fieldData[4].FloatValue;
        FallTime = fieldData[5].FloatValue;
    }
    
    public override void BeforeStart()
    {
        // Must run only once per instance, since Dictionary.Add throws on a repeated key.
        base.BeforeStart();
        m_pinkIndexes.Add(1, 13);
        m_pinkIndexes.Add(6, 14);
        m_pinkIndexes.Add(7, 3);
        m_pinkIndexes.Add(8, 12);

        m_blueIndexes.Add(0, 10);
        m_blueIndexes.Add(15, 11);
        m_blueIndexes.Add(5, 9);
        m_blueIndexes.Add(4, 2);

        // Replaces the arrays from the field initializers; the keys match the dictionary keys
        // exactly, so every random pick has an end index.
        m_pinkKeys = new int[4] { 1, 6, 7, 8 };
        m_blueKeys = new int[4] { 0, 15, 5, 4 };

        m_pinkLaser = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.AlquerqueLaserPink);
        m_blueLaser = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.AlquerqueLaserBlue);

        m_laserCollider[0] = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LaserHitBoxAlquerque).GetComponent<MagicBarrier>();
        m_laserCollider[1] = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LaserHitBoxAlquerque).GetComponent<MagicBarrier>();
        m_laserCollider[2] = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LaserHitBoxAlquerque).GetComponent<MagicBarrier>();
        m_laserCollider[3] = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LaserHitBoxAlquerque).GetComponent<MagicBarrier>();

        // Damage is computed once here, so later changes to Attack do not reach the colliders;
        // they stay inactive until the full beams fire.
        foreach (var item in m_laserCollider)
        {
            item.Damage = GetDamage(Attack.AttackValue);
            item.gameObject.SetActive(false);
        }
    }

    protected override IEnumerator AnimationAttack1()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/alquerque/SFX_Alquerque_attack_01a");
        m_enemy.SetState("ChewCycle");
        yield return new WaitForSeconds(0.24f);
    }

    protected override IEnumerator AttackSpecial1()
    {
        m_enemy.SetState("Idle");
        m_enemy.PlayAction("Attack", false);
        // Markers appear only after the full attack animation has played.
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Attack"));

        // Random.Range with int bounds excludes the upper bound, so each of the four keys is
        // equally likely.
        int pinkIndex = m_pinkKeys[UnityEngine.Random.Range(0, m_pinkKeys.Length)];
        int blueIndex = m_blueKeys[UnityEngine.Random.Range(0, m_blueKeys.Length)];

        BulletAlquerque pinkSource = ResourcesManager.Instance.Instantiate<BulletAlquerque>(ResourcesCollection.Fight, Attack.BulletResource);
        pinkSource.transform.position = MainGameplay.Instance.Board.Get4CasePoint(pinkIndex);
        pinkSource.SetSuffix("Pink");
        // Spawn order is pink start, pink end, blue start, blue end; the gap within a colour is
        // DelaySameColor and the gap between colours is DelayDifferentColor.
        yield return new WaitForSeconds(DelaySameColor);

        BulletAlquerque pinkTarget = ResourcesManager.Instance.Instantiate<BulletAlquerque>(ResourcesCollection.Fight, Attack.BulletResource);
        pinkTarget.transform.position = MainGameplay.Instance.Board.Get4CasePoint(m_pinkIndexes[pinkIndex]);
        pinkTarget.SetSuffix("Pink");
        yield return new WaitForSeconds(DelayDifferentColor);

        BulletAlquerque blueSource = ResourcesManager.Instance.Instantiate<BulletAlquerque>(ResourcesCollection.Fight, Attack.BulletResource);
        blueSource.transform.position = MainGameplay.Instance.Board.Get4CasePoint(blueIndex);
        blueSource.SetSuffix("Blue");
        yield return new WaitForSeconds(DelaySameColor);

        BulletAlquerque blueTarget = ResourcesManager.Instance.Instantiate<BulletAlquerque>(ResourcesCollection.Fight, Attack.BulletResource);
        blueTarget.transform.position = MainGameplay.Instance.Board.Get4CasePoint(m_blueIndexes[blueIndex]);
        blueTarget.SetSuffix("Blue");

        // Gives the markers time to land before the hit boxes are placed.
        yield return new WaitForSeconds(FallTime);

        BoardCase[] pinkCases = GetCasesByIndex(pinkIndex);
        BoardCase[] blueCases = GetCasesByIndex(blueIndex);

        Vector3 position;
        // For example, pinkIndex 7 puts colliders 0 and 1 on Cases[4] and Cases[6], and blueIndex
        // 0 puts colliders 2 and 3 on Cases[4] and Cases[8].
        for (int i = 0; i < 4; i++)
        {
            if(i < 2)
            {
                position = pinkCases[i].transform.position;
            }
            else
            {
                position = blueCases[i - 2].transform.position;
            }
            
            m_laserCollider[i].transform.position = position;
        }

        yield return new WaitForSeconds(DelayLaserIndication);

        SoundsManager.PlaySound("event:/SFX/Enemy/alquerque/SFX_Alquerque_attack_01b");
        BaseGameEvent.ShakeCameraLittle(0f);
        
        // Thin warning beams last DelayLaserDisapearance, and the wait below is the same length,
        // so the full beams start as the warnings end.
        m_pinkLaser.SetWidth(0.03f);
        m_blueLaser.SetWidth(0.03f);
        // Positions are passed as Vector3 values, so each beam is drawn between where the markers
        // stand at this moment.
        StartRoutine(StartLaser(m_pinkLaser, pinkSource.transform.position, pinkTarget.transform.position, DelayLaserDisapearance));
        StartRoutine(StartLaser(m_blueLaser, blueSource.transform.position, blueTarget.transform.position, DelayLaserDisapearance));

        yield return new WaitForSeconds(DelayLaserDisapearance);
        
        pinkSource.SetState("Attack");
        pinkTarget.SetState("Attack");
        blueSource.SetState("Attack");
        blueTarget.SetState("Attack");

        BaseGameEvent.ShakeCameraBig();
        m_pinkLaser.SetWidth(0.2f);
        m_blueLaser.SetWidth(0.2f);
        StartRoutine(StartLaser(m_pinkLaser, pinkSource.transform.position, pinkTarget.transform.position, LaserDuration));
        StartRoutine(StartLaser(m_blueLaser, blueSource.transform.position, blueTarget.transform.position, LaserDuration));

        // Colliders switch on 0.2 s after the full beams and off LaserDuration - 0.2 s later, so
        // damage ends as the beams stop; e.g. LaserDuration 2 gives 1.8 s of active hit boxes.
        yield return new WaitForSeconds(0.2f);

        foreach (var item in m_laserCollider)
        {
            item.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(LaserDuration - 0.2f);

        foreach (var item in m_laserCollider)
        {
            item.gameObject.SetActive(false);
        }

        // Markers are destroyed after the colliders are disabled; the beams and colliders persist
        // for the next attack.
        GameObject.Destroy(pinkSource.gameObject);
        GameObject.Destroy(pinkTarget.gameObject);
        GameObject.Destroy(blueSource.gameObject);
        GameObject.Destroy(blueTarget.gameObject);

        m_enemy.SetState("Idle");
    }

    /// <summary>
    /// Starts the beam, schedules its stop after delay, and redraws it at the end of every frame
    /// until IsShooting turns false.
    /// </summary>
    protected IEnumerator StartLaser(LaserBeam laser, Vector3 startPosition, Vector3 endPosition, float delay)
    {
        laser.StartLaser();
        StartRoutine(StopLaser(laser, delay));

        while (laser.IsShooting())
        {
            laser.DrawLaser(startPosition, endPosition);
            yield return new WaitForEndOfFrame();
        }
    }

    protected IEnumerator StopLaser(LaserBeam laser, float delay)
    {
        yield return new WaitForSeconds(delay);

        laser.StopLaser();
    }

    /// <summary>
    /// Lifts the object 2 units and tweens it back to its original height over duration with an
    /// ease-in sine, shaking the camera as the drop starts; e.g. y 0 starts at 2 and lands at 0
    /// after 1 s.
    /// </summary>
    protected void Fall(GameObject item, float duration = 1f)
    {
        float altitude = item.transform.position.y;
        item.transform.position += new Vector3(0, 2, 0);

        LeanTween.moveY(item, altitude, duration).setEaseInSine();

        BaseGameEvent.ShakeCameraLittle();
    }

    /// <summary>
    /// Maps each of the eight start keys to two entries of Board.Cases for the hit boxes; any other
    /// index leaves both slots null.
    /// </summary>
    private BoardCase[] GetCasesByIndex(int index)
    {
        BoardCase[] cases = new BoardCase[2];
        if(index == 1)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[2];
            cases[1] = MainGameplay.Instance.Board.Cases[4];
        }
        else if(index == 6)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[1];
            cases[1] = MainGameplay.Instance.Board.Cases[3];
        }
        else if (index == 7)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[4];
            cases[1] = MainGameplay.Instance.Board.Cases[6];
        }
        else if (index == 8)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[5];
            cases[1] = MainGameplay.Instance.Board.Cases[7];
        }
        else if (index == 0)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[4];
            cases[1] = MainGameplay.Instance.Board.Cases[8];
        }
        else if (index == 15)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[1];
            cases[1] = MainGameplay.Instance.Board.Cases[5];
        }
        else if (index == 5)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[3];
            cases[1] = MainGameplay.Instance.Board.Cases[7];
        }
        else if (index == 4)
        {
            cases[0] = MainGameplay.Instance.Board.Cases[0];
            cases[1] = MainGameplay.Instance.Board.Cases[4];
        }

        return cases;
    }

    /// <summary>
    /// Coroutines run on MainGameplay.Instance, so they stop if that object is disabled or
    /// destroyed.
    /// </summary>
    private void StartRoutine(IEnumerator routine)
    {
        MainGameplay.Instance.StartCoroutine(routine);
    }
}
