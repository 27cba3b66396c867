/*
 * Drives an enemy that drops rocks on the board and then dives straight down a column, damaging
 * player heroes it passes and stopping, hurt and stunned, if it meets a rock. AttackSpecial1
 * places a rock and records it in m_rock and m_rocks. Attack1 reads m_rock to choose a column
 * other than the rock's, then moves the enemy down frame by frame while CheckDamage tests the
 * rocks and the heroes. m_unitsHit and m_hitRock are reset at the start of each dive, and m_rocks
 * is cleared when the dive ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPangolin : BaseAI
{
    public int DamageCollideRock;
    public float StunOnRock;
    public float WaitAfterJump;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Heroes already struck in the current dive, so each hero takes damage at most once per dive.
    /// </summary>
    private List<HeroView> m_unitsHit;

    /// <summary>
    /// The two columns the enemy may jump to: the three columns 0 to 2, minus the rock's column.
    /// </summary>
    private int[] m_jumpPositions = new int[2];
    private float m_damageOnRock;
    private bool m_hitRock;
    private RockBoardItem m_rock;
    private List<RockBoardItem> m_rocks = new List<RockBoardItem>();

    public AIPangolin(EnemyView enemy) : base(enemy)
    {
        // AIParams needs at least three entries: entry 0 gives the attack and rock damage, entry 1
        // the action list and stun time, and entry 2 the pause after jumping.
        var parameters = enemy.Informations.AIParams;
        Attack = parameters[0].AttackDefinition;
        ListActions = parameters[1].ListSequenceActions;

        DamageCollideRock = parameters[0].IntValue;
        StunOnRock = parameters[1].FloatValue;
        WaitAfterJump = parameters[2].FloatValue;
    }

    public override void BeforeStart()
    {
        m_unitsHit = new List<HeroView>();
        m_damageOnRock = GetLifePercentage(DamageCollideRock, 1);
    }

    protected override IEnumerator AttackSpecial1()
    {
        var boardCase = MainGameplay.Instance.Board.GetFreeCase();
        RockBoardItem rock = ResourcesManager.Instance.Instantiate<RockBoardItem>(ResourcesCollection.Fight, Attack.BulletResource);
        rock.Initialize(boardCase);
        // m_rock is what the next Attack1 avoids and destroys; m_rocks is what CheckDamage tests
        // for collisions.
        m_rock = rock;
        m_rocks.Add(rock);
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, 1f);

        yield return new WaitForSeconds(0.5f);
        rock.Show();

        yield break;
    }

    /// <summary>
    /// Example: excludedPosition 1 gives [0, 2] and excludedPosition 0 gives [1, 2]. The excluded
    /// value must be 0 to 2, or a third value would be written past the two-slot array.
    /// </summary>
    protected void SetJumpPositions(int excludedPosition)
    {
        int j = 0;
        for (int i = 0; i < 3; i++)
        {
            if (i == excludedPosition)
            {
                continue;
            }
            m_jumpPositions[j] = i;
            j++;
        }
    }

    /// <summary>
    /// Prefers a column where a player group stands. A column is added once per group found in it,
    /// so positions [0, 2] with groups at X 0, 0 and 2 give [0, 0, 2], and 0 is picked two times in
    /// three.
    /// </summary>
    protected int GetJumpPosition()
    {
        //Set adapted position if target exists
        List<int> inPositions = new List<int>();
        foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
        {
            foreach (int position in m_jumpPositions)
            {
                if (position == group.GetCase().X)
                {
                    inPositions.Add(position);
                }
            }
        }

        if (inPositions.Count > 0)
        {
            return inPositions[UnityEngine.Random.Range(0, inPositions.Count)];
        }

        //No target
        return m_jumpPositions[UnityEngine.Random.Range(0, m_jumpPositions.Length)];
    }

    protected override IEnumerator Attack1()
    {
        // This reads the rock's column, so AttackSpecial1 must have placed a rock before the first
        // Attack1.
        SetJumpPositions(m_rock.CurrentCase.X);
        m_enemy.SetState("AttackCycle");

        yield return JumpToX(GetJumpPosition());

        SoundsManager.PlaySound("event:/SFX/Enemy/pangolin/SFX_Pangolin_attack_01");

        yield return new WaitForSeconds(WaitAfterJump);
        m_enemy.SetState("AttackCycle");
        m_unitsHit.Clear();
        m_enemy.Attackable = false;
        Vector3 startPos = m_enemy.transform.position;

        // The dive ends one unit below the screen's lower bound, unless a rock stops it first.
        float minY = MainGameplay.Instance.GetPosition("ScreenMin").y - 1;
        float currentY = m_enemy.transform.position.y;

        // yBonus grows by 0.016 every frame, so the fall speeds up. With BulletSpeed 100 and a
        // 0.016 s frame, the first step is 0.0256 units, and by the hundredth frame the step is
        // about 2.6 times that.
        float yBonus = 1;

        m_hitRock = false;
        while (currentY > minY)
        {
            currentY -= 0.016f * Attack.BulletSpeed * yBonus * Time.deltaTime;
            yBonus += 0.016f;
            m_enemy.transform.position = new Vector3(m_enemy.transform.position.x, currentY, m_enemy.transform.position.z);

            CheckDamage();
            if(m_hitRock)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        m_enemy.SetState("Idle");

        if(m_hitRock)
        {
            BaseGameEvent.ShakeCameraBig();
            LeanTween.moveY(m_enemy.gameObject, startPos.y, 0.2f);

            if (m_rock != null)
            {
                m_rock.DestroyRock();
            }

            yield return new WaitForSeconds(0.2f);
            m_enemy.Stun(StunOnRock, true);
        }
        else
        {
            yield return new WaitForSeconds(1.5f);

            // Without a rock, the enemy reappears at its start with its sprite raised two units,
            // then lowered back over 0.2 s.
            m_enemy.transform.position = startPos;
            m_enemy.SpriteRenderer.transform.position += new Vector3(0, 2, 0);
            LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, startPos.y, 0.2f);

            if (m_rock != null)
            {
                m_rock.DestroyRock();
            }
        }
        
        yield return new WaitForSeconds(0.2f);
        BaseGameEvent.ShakeCameraLittle();

        m_enemy.Attackable = true;

        // After this clear, the next dive only collides with rocks placed after this one.
        m_rocks.Clear();
    }

    /// <summary>
    /// Rocks are tested before heroes. A rock within 0.08 units in x and y (a squared distance
    /// under 0.0064) hurts the enemy itself and ends the check, so no hero is damaged in that
    /// frame.
    /// </summary>
    private void CheckDamage()
    {
        bool shake = false;

        foreach(RockBoardItem rock in m_rocks)
        {
            Vector3 distance = m_enemy.transform.position - rock.transform.position;
            distance.z = 0;
            float sqrMagnitude = distance.sqrMagnitude;
            if (sqrMagnitude < 0.0064f)
            {
                m_hitRock = true;
                m_enemy.Hit(m_damageOnRock, HitType.FightNormal);
                BaseGameEvent.ShakeCameraBig();
                return;
            }
        }

        foreach (HeroView hero in MainGameplay.Instance.PlayerUnits)
        {
            // Heroes are skipped if their group can avoid attacks or if they were already hit this
            // dive.
            if (hero.GetGroup().CanAvoidAttack)
            {
                continue;
            }
            if (m_unitsHit.Contains(hero))
            {
                continue;
            }
            Vector3 distance = m_enemy.transform.position - hero.transform.position;
            distance.z = 0;
            float sqrMagnitude = distance.sqrMagnitude;
            if (sqrMagnitude < 0.0064f)
            {
                hero.Hit(GetDamage(Attack.AttackValue, false), HitType.FightNormal);
                m_unitsHit.Add(hero);
                shake = true;
            }
        }
        // There is one small shake per frame, however many heroes were hit in it.
        if(shake)
        {
            BaseGameEvent.ShakeCameraLittle(0.2f);
        }
    }
}
