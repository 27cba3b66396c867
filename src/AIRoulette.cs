/*
 * Runs a roulette-style enemy that splits the eight outer board cases into two alternating sets
 * and bombards one whole set on each attack. The constructor reads the attack, the action list and
 * two delays from the enemy's AI parameters. The scene setup paints a marker on each outer case,
 * and BeforeStart sorts the same cases into two lists by index parity. Attack1 spins, picks a set,
 * then starts one target-and-bullet routine per case on the gameplay singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIRoulette : BaseAI
{
    // [Settings]
    public AIAttackDefinition Attack;

    // [Components]
    private SpriteRenderer m_indicator;
    public float DelayColorTarget = 0.5f;
    public float DelayTargetBomb = 0.5f;

    // [State]
    private List<BoardCase> m_blackCases = new List<BoardCase>();
    private List<BoardCase> m_redCases = new List<BoardCase>();

    /// <summary>
    /// Parameter slot 0 supplies the attack and the colour-to-target delay, and slot 1 supplies the
    /// action sequence and the target-to-bomb delay, so the enemy data needs at least two entries.
    /// </summary>
    public AIRoulette(EnemyView enemy) : base(enemy)
    {
        var aiParams = enemy.Informations.AIParams;
        Attack = aiParams[0].AttackDefinition;
        ListActions = aiParams[1].ListSequenceActions;
        DelayColorTarget = aiParams[0].FloatValue;
        DelayTargetBomb = aiParams[1].FloatValue;
    }

    protected override void InitializeSceneInternal()
    {
        Color orange_color = new Color32(46, 221, 255, 255);
        Color base_color1 = new Color32(255, 46, 248, 255);

        for (int i = 0; i < 9; i++)
        {
            if (i == 4) continue; // middle table
            SpriteRenderer t = ResourcesManager.Instance
                .Instantiate(ResourcesCollection.Fight, ResourcesFight.TwisterColor).GetComponent<SpriteRenderer>();

            // Odd indices take one colour and even indices the other, which matches the black and
            // red lists built in BeforeStart.
            t.color = (i % 2 != 0) ? orange_color : base_color1;

            AddGameplayGameObject(t.gameObject);
            t.transform.position = MainGameplay.Instance.Board.Cases[i].transform.position;
        }
    }

    public override void BeforeStart()
    {
        for (int i = 0; i < 9; i++)
        {
            if (i == 4) continue; // middle table
            if (i % 2 == 0)
            {
                m_redCases.Add(MainGameplay.Instance.Board.Cases[i]);
            }
            else
            {
                m_blackCases.Add(MainGameplay.Instance.Board.Cases[i]);
            }
        }
    }

    protected override IEnumerator Attack1()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/roulette/SFX_Roulette_attack_01");

        // The int overload of Range excludes its maximum, so special is 0, 1 or 2. Values 1 and 2
        // (two chances in three) hit the even-index cases, and 0 hits the odd-index cases.
        int special = UnityEngine.Random.Range(0, 3);

        m_enemy.SetState("SpinCycle");
        yield return new WaitForSeconds(2f);

        if (special > 0)
        {
            m_enemy.SetState("IdleBlue");
            m_enemy.PlayAction("AttackBlue");
        }
        else
        {
            m_enemy.SetState("IdlePurple");
            m_enemy.PlayAction("AttackPink");
        }

        yield return new WaitForSeconds(DelayColorTarget);

        if (special > 0)
        {
            StartRoutine(AttackCases(m_redCases));
        }
        else
        {
            StartRoutine(AttackCases(m_blackCases));
        }

        // This wait is all that holds the attack open. The bullets fall DelayTargetBomb after the
        // case routines start, on their own coroutines.
        yield return new WaitForSeconds(1f);
    }

    protected IEnumerator AttackCases(List<BoardCase> cases)
    {
        foreach (var c in cases)
        {
            StartRoutine(AttackOnCase(c));
        }
        yield break;
    }

    private void StartRoutine(IEnumerator routine)
    {
        MainGameplay.Instance.StartCoroutine(routine);
    }

    private IEnumerator AttackOnCase(BoardCase boardCase)
    {
        // The marker and the bullet drop share the same DelayTargetBomb value.
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, DelayTargetBomb);
        StartRoutine(OnBulletDown(boardCase, DelayTargetBomb));
        yield break;
    }

    private IEnumerator OnBulletDown(BoardCase boardCase, float delay)
    {
        yield return new WaitForSeconds(delay);
        CreateBullet(boardCase);
    }

    private void CreateBullet(BoardCase boardCase)
    {
        BulletAreaCase b = ResourcesManager.Instance
                .Instantiate<BulletAreaCase>(ResourcesCollection.Fight, Attack.BulletResource);
        b.Damage = GetDamage(Attack.AttackValue);
        b.SetDestination(boardCase);
        // The bullet spawns five units above the case, with that case already set as its
        // destination.
        b.transform.position = boardCase.transform.position + new Vector3(0, 5, 0);
    }
}
