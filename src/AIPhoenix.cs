/*
 * Drives a boss enemy that, on reaching its minimum life, turns into an egg for RebirthTime
 * seconds and then revives with a smaller life pool. Start runs RebirthBehavior, which loops until
 * the enemy dies: it handles the egg transition, waits out pauses, and plays one weighted random
 * action sequence per wave. The attacks share the m_rocks list. Falling and dropped rocks are
 * capped at two, the laser sweep damages rocks and heroes along a raycast, and rocks the laser hit
 * are destroyed when the sweep ends. Entering the egg removes every rock.
 */
using FMOD.Studio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPhoenix : BaseAI
{
    /// <summary>
    /// Seconds spent as an egg before RebirthDelay revives the enemy; read from the first AI
    /// parameter.
    /// </summary>
    public float RebirthTime;

    public AIAttackDefinition Attack;

    private LaserBeam m_laserBeam;
    private GameObject m_laserImpact;

    /// <summary>
    /// Pool for weighted random picks, filled by RebirthBehavior from the RandomPhase1 and
    /// RandomPhase1_2 sequences.
    /// </summary>
    private List<AISequenceActions> m_actionsPhase1 = new List<AISequenceActions>();
    private AISequenceActions m_actionsStartPhase1;

    /// <summary>
    /// Set on entering the egg and cleared by RebirthDelay; it stops the egg transition from
    /// repeating and makes AttackSpecial1 and AttackCase return at once.
    /// </summary>
    private bool m_isEgg = false;
    private bool m_deathAnimPlayed = false;

    /// <summary>
    /// Counts egg transitions and divides the restored life, so each rebirth brings back less.
    /// </summary>
    private int m_numberDeath = 0;

    public AttackType RockDamage;

    public AIPhoenix(EnemyView enemy) : base(enemy)
    {
        // Requires at least two AI parameters: the first gives the laser attack and rebirth time,
        // the second gives the sequence list and the rock damage type.
        var aiParams = enemy.Informations.AIParams;
        Attack = aiParams[0].AttackDefinition;
        ListActions = aiParams[1].ListSequenceActions;
        RebirthTime = aiParams[0].FloatValue;
        RockDamage = aiParams[1].AttackTypeValue;
    }

    /// <summary>
    /// Rocks placed by AttackCase and AttackSpecial2; both refuse to add another once two are
    /// present.
    /// </summary>
    private List<RockBoardItem> m_rocks = new List<RockBoardItem>();
    /// <summary>
    /// Heroes recently hit by the laser, each with a countdown that blocks repeat damage during the
    /// sweep.
    /// </summary>
    private List<HeroHitTick> m_heroHits = new List<HeroHitTick>();
    private RaycastHit2D m_rayCast;
    private LayerMask m_heroMask;

    public override void BeforeStart()
    {
        m_laserBeam = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.LaserPhoenix);
        // Parenting the beam to the sprite's LaserBeamPosition child makes it follow the sprite
        // and sets the ray origin used in AttackSpecial1.
        m_laserBeam.transform.parent = m_enemy.SpriteRenderer.transform.Find("LaserBeamPosition").transform;
        m_laserBeam.transform.localPosition = Vector3.zero;
        m_laserBeam.gameObject.SetActive(false);

        m_laserImpact = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LaserImpactPhoenix);
        m_laserImpact.gameObject.SetActive(false);

        // RebirthBehavior treats Life equal to LifeMin as the cue to become an egg; LifeMin drops
        // to 0 only while in egg form.
        m_enemy.LifeMin = 1;

        m_numberDeath = 0;
        m_heroMask = MainGameplay.Instance.Datas.heroLayerMask;
    }

    protected override IEnumerator Start()
    {
        yield return RebirthBehavior(m_enemy.Informations.AIParams[1].ListSequenceActions);
    }

    /// <summary>
    /// Plays the death effect: a white flash with a small hop over 0.4 seconds, then a shrink, fade
    /// and drift up and to the right over 0.5 seconds.
    /// </summary>
    private IEnumerator KillEnum(SpriteRenderer enemyVisual)
    {
        if (enemyVisual != null)
        {
            LeanTween.color(enemyVisual.gameObject, Color.white, 0.3f);
            LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y + 0.055f, 0.1f);
            LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y, 0.1f).setDelay(0.1f);
            yield return new WaitForSeconds(0.4f);
        }
        // Checked again because the renderer may have been destroyed during the first wait.
        if (enemyVisual != null)
        {
            LeanTween.scale(enemyVisual.gameObject, Vector3.zero, 0.5f).setEaseInBounce();
            LeanTween.color(enemyVisual.gameObject, new Color(1, 1, 1, 0), 0.5f);
            LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y + 0.6f, 0.5f).setEaseInOutCubic();
            LeanTween.moveX(enemyVisual.gameObject, enemyVisual.transform.position.x + 0.15f, 0.5f).setEaseInOutQuad();
            yield return new WaitForSeconds(0.5f);
        }
    }

    private IEnumerator RebirthBehavior(List<AISequenceActions> listActions)
    {
        // Start1 is played once before the loop; any other sequence type is ignored here.
        foreach (var item in listActions)
        {
            if (item.SequenceType == AISequenceActions.AISequenceType.RandomPhase1 ||
                item.SequenceType == AISequenceActions.AISequenceType.RandomPhase1_2)
            {
                m_actionsPhase1.Add(item);
            }
            else if (item.SequenceType == AISequenceActions.AISequenceType.Start1)
            {
                m_actionsStartPhase1 = item;
            }
        }

        if (m_actionsStartPhase1 != null)
            yield return PlayAction(m_actionsStartPhase1);

        // Computed once, because the pool does not change after sorting.
        float totalWeight = GetTotalWeightInternal(m_actionsPhase1);

        while (m_enemy.IsAlive)
        {
            // The !m_isEgg guard stops a second transition while the egg sits at LifeMin.
            if (m_enemy.Life == m_enemy.LifeMin && !m_isEgg)
            {
                m_isEgg = true;
                m_numberDeath++;
                // With LifeMax 1000, the first egg gets 1000 / 2 = 500 life and the second gets
                // 1000 / 4 = 250.
                m_enemy.Life = m_enemy.LifeMax / (2 * m_numberDeath);
                m_enemy.ForceLifeUpdate();

                // Lets the egg's life reach 0, which the pause loop below treats as death.
                m_enemy.LifeMin = 0;
                m_enemy.SetState("Egg");
                m_enemy.PlayAction("ToEgg", false);
                m_enemy.RequestPause = true;
                // Started on MainGameplay so the countdown keeps running while this coroutine
                // waits in the pause loop.
                MainGameplay.Instance.StartCoroutine(RebirthDelay());

                CleanRocks();
            }

            if (m_enemy.RequestPause)
            {
                m_enemy.PauseAI();
                m_enemy.RequestPause = false;
            }

            while (m_enemy.IsPaused())
            {
                // m_deathAnimPlayed makes sure the death effect starts only once, even though this
                // check runs every paused frame.
                if (!m_deathAnimPlayed && m_enemy.Life == 0)
                {
                    m_deathAnimPlayed = true;
                    MainGameplay.Instance.StartCoroutine(KillEnum(m_enemy.SpriteRenderer));
                }
                yield return new WaitForEndOfFrame();
            }

            m_target = GetTarget();

            var action = GetWeightedRandomSequenceInternal(m_actionsPhase1, totalWeight);
            yield return PlayAction(action);

            // The wave delay plus the global bonus is the gap between two actions.
            yield return new WaitForSeconds(m_enemy.Informations.WaveDelay + MainGameplay.Instance.EnemyWaveDelayBonus);

            FillAvailableCases();
        }
        Clean();
    }

    public AISequenceActions GetWeightedRandomSequenceInternal(List<AISequenceActions> sequences, float totalWeight)
    {
        // Weights 2, 0 and 3 give a total of 5. A roll of 3.5 fails the first weight (3.5 > 2) and
        // leaves 1.5, skips the zero weight, and then picks the third (1.5 <= 3). An empty pool
        // returns null.
        float randomVal = Random.Range(0, totalWeight);

        foreach (var item in sequences)
        {
            if (Mathf.Abs(item.Weight) < 0.001f)
                continue;
            if (randomVal <= item.Weight)
                return item;
            randomVal -= item.Weight;
        }
        return null;
    }

    public float GetTotalWeightInternal(List<AISequenceActions> sequences)
    {
        float weight = 0;
        foreach (var action in sequences)
        {
            weight += action.Weight;
        }
        return weight;
    }

    /// <summary>
    /// Revives only if the enemy is still alive after the wait. Restoring LifeMin to 1 re-arms the
    /// next egg transition.
    /// </summary>
    private IEnumerator RebirthDelay()
    {
        yield return new WaitForSeconds(RebirthTime);
        if (m_enemy.IsAlive)
        {
            m_isEgg = false;
            m_enemy.UnPauseAI();
            m_enemy.SetState("Idle");
            m_enemy.PlayAction("Revive", false);
            m_enemy.LifeMin = 1;
        }
    }

    private void CleanRocks()
    {
        foreach (var item in m_rocks)
        {
            if (item != null)
                item.DestroyRock();
        }
        m_rocks.Clear();
    }

    protected override IEnumerator AttackSpecial1()
    {
        if (m_isEgg)
            yield break;

        // Without a rock on the board, one is dropped first, and the sweep waits for that drop to
        // finish.
        if (m_rocks.Count == 0)
        {
            yield return AttackSpecial2();
        }

        m_enemy.PlayAction("AttackCast", false);
        m_enemy.SetState("AttackCycle");

        EventInstance sound = SoundsManager.PlaySound("event:/SFX/Enemy/phoenix/SFX_Phoenix_attack_01");
        yield return new WaitForSeconds(0.64f);

        // Use this for rotation
        float currentAngle = 0;
        float maxAngle = -Mathf.PI;

        m_laserBeam.StartLaser();
        m_laserBeam.gameObject.SetActive(true);

        // The direction (-cos a, sin a) starts pointing left at a = 0, passes straight down at
        // -π/2, and ends pointing right at -π, so the beam sweeps under the boss from left to
        // right.
        while (currentAngle >= maxAngle)
        {
            bool noHeroHit = false;

            // Get the direction from the angle
            Vector2 direction = new Vector2(-Mathf.Cos(currentAngle), Mathf.Sin(currentAngle));

            // Look for heroes
            m_rayCast = Physics2D.Raycast(m_laserBeam.transform.position, direction, 10, m_heroMask);

            // Check the result
            if (m_rayCast.transform != null)
            {
                m_laserImpact.SetActive(true);
                m_laserImpact.transform.position = m_rayCast.point;
                m_laserBeam.DrawLaser(m_laserBeam.transform.position, m_rayCast.point);

                // Check rocks
                foreach (var rock in m_rocks)
                {
                    if (rock.WasHit)
                        continue;

                    if (rock != null && m_rayCast.transform != null)
                    {
                        if (rock.transform == m_rayCast.transform)
                        {
                            rock.DamageRock();
                        }
                    }
                }

                if (!noHeroHit)
                {
                    foreach (var hero in MainGameplay.Instance.PlayerUnits)
                    {
                        // Heroes still in m_heroHits, dead heroes, and heroes whose group can
                        // avoid attacks take no damage.
                        if (AlreadyHit(hero) || hero.Life <= 0 || hero.GetGroup().CanAvoidAttack)
                        {
                            continue;
                        }

                        if (hero.transform == m_rayCast.transform)
                        {
                            hero.DoDamage(GetDamage(Attack.AttackValue), HitType.FightNormal);
                            var data = new HeroHitTick();
                            // The counter drops once per loop frame, and the entry is removed once
                            // it falls below 0, so the same hero can be damaged again after 11
                            // frames.
                            data.Tick = 10;
                            data.Unit = hero;
                            m_heroHits.Add(data);
                        }
                    }
                }
            }
            else
            {
                m_laserImpact.SetActive(false);
                // With no hero in range, the beam is drawn as a fixed two-unit stub along the
                // current direction.
                m_laserBeam.DrawLaser(m_laserBeam.transform.position, (Vector2)m_laserBeam.transform.position + direction * 2);
            }

            yield return new WaitForEndOfFrame();

            // The sweep turns at 0.05 × BulletSpeed radians per second. With BulletSpeed 20 that
            // is 1 rad/s, so the half turn takes about 3.14 seconds.
            currentAngle -= 0.05f * Attack.BulletSpeed * Time.deltaTime;

            for (int i = m_heroHits.Count - 1; i >= 0; i--)
            {
                m_heroHits[i].Tick--;
                if (m_heroHits[i].Tick < 0)
                    m_heroHits.RemoveAt(i);
            }

            // Ends the sweep early once life is down to 1, so the egg transition in
            // RebirthBehavior can take over.
            if (m_enemy.Life <= 1)
                break;
        }

        sound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        m_laserBeam.StopLaser();
        m_laserImpact.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        m_enemy.PlayAction("AttackToStatic", false);
        m_enemy.SetState("Idle");

        // Walking backwards keeps the indices valid while rocks hit during the sweep are removed.
        for (int i = m_rocks.Count - 1; i >= 0; i--)
        {
            if (m_rocks[i].WasHit)
            {
                m_rocks[i].DestroyRock();
                m_rocks.RemoveAt(i);
            }
        }
    }

    private bool AlreadyHit(UnitView unit)
    {
        foreach (var item in m_heroHits)
        {
            if (item.Unit == unit)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tick is counted down by whole steps even though it is stored as a float.
    /// </summary>
    private class HeroHitTick
    {
        public UnitView Unit;
        public float Tick;
    }

    protected override IEnumerator AttackCase(int index)
    {
        if (m_rocks.Count >= 2 || m_isEgg)
            yield break;

        // RockFall runs on MainGameplay and AttackCase returns immediately, so the caller does not
        // wait for the rock to land.
        MainGameplay.Instance.StartCoroutine(RockFall(index));
    }

    private IEnumerator RockFall(int index)
    {
        BoardCase targetCase = MainGameplay.Instance.Board.Cases[index];
        // If a movable item occupies the chosen case, the rock retargets the first player group
        // standing on a different case. If that case is also occupied, it falls back to
        // GetNoItemCase.
        if (targetCase.CurrentItemOnTile != null && targetCase.CurrentItemOnTile.GetComponent<MoveableBoardItem>() != null)
        {
            foreach (var item in MainGameplay.Instance.PlayerGroups)
            {
                if (item.GetCase() != null && item.GetCase() != targetCase)
                {
                    targetCase = item.GetCase();
                    break;
                }
            }
            if (targetCase.CurrentItemOnTile != null && targetCase.CurrentItemOnTile.GetComponent<MoveableBoardItem>() != null)
            {
                targetCase = MainGameplay.Instance.Board.GetNoItemCase();
            }
        }

        RockBoardItem rock = ResourcesManager.Instance.Instantiate<RockBoardItem>(ResourcesCollection.Fight, Attack.BulletResource);
        rock.Initialize(targetCase, true);

        CreateTarget(targetCase.transform.position, ResourcesFight.TargetAnimation, 1);

        // Added before the fall delay so it counts toward the two-rock cap at once.
        m_rocks.Add(rock);

        yield return new WaitForSeconds(1);

        rock.Show();
        yield return new WaitForSeconds(0.5f);
        
        BaseGameEvent.ShakeCameraLittle();

        // A group on the landing case takes RockDamage and is thrown to a free case over 0.3
        // seconds.
        if (rock.CurrentCase.CurrentGroup != null)
        {
            rock.CurrentCase.CurrentGroup.AreaDamage(GetDamage(RockDamage));
            rock.CurrentCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase(), 0.3f);
        }
    }

    protected override IEnumerator AttackSpecial2()
    {
        if (m_rocks.Count >= 2)
            yield break;

        // The rock lands on a free case, and unlike RockFall it deals no damage on landing.
        BoardCase targetCase = MainGameplay.Instance.Board.GetFreeCase();

        RockBoardItem rock = ResourcesManager.Instance.Instantiate<RockBoardItem>(ResourcesCollection.Fight, Attack.BulletResource);
        rock.Initialize(targetCase, false);
        rock.transform.position = targetCase.transform.position;

        CreateTarget(targetCase.transform.position, ResourcesFight.TargetAnimation, 1f);

        m_rocks.Add(rock);

        yield return new WaitForSeconds(1);

        rock.Show();
        BaseGameEvent.ShakeCameraLittle();
    }
}
