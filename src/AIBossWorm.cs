/*
 * Drives a worm boss fight on the game board in two phases, choosing attacks through the base
 * class's PhaseAIBehavior over the action list read from the enemy's AIParams. The inhale attack
 * shifts every group and item one case along Y+1 per step, swallowing what has no next case and
 * spitting swallowed groups back out with area damage. Rocks queued below the board by Attack1
 * rise one case per step until they land. The phaseTwo flag and m_phaseSuffix, set when inhaling
 * drops life below the threshold or by AttackSpecial3, change which attacks run and which idle
 * state is used. BeforeStart must run before any attack, since it measures the case size, builds
 * the inhale order and creates the laser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

public class AIBossWorm : BaseAI
{
    /// <summary>
    /// Snapshot of one occupied case, taken before an inhale step moves anything: its group and/or
    /// item plus the case one step along Y+1, which is null when that step leaves the board.
    /// </summary>
    private class MoveableEntity
    {
        public BoardCase NextCase;
        public BaseBoardItem Item;
        public MoveableBoardItem Moveable;
        public HeroGroupView Group;

        public MoveableEntity(BoardCase boardCase, BaseBoardItem item, HeroGroupView group)
        {
            NextCase = boardCase;
            Group = group;
            Item = item;
            if (Item != null)
            {
                // Moveable stays null for items without a MoveableBoardItem; MoveCaseEntity pulls
                // those into the worm instead of sliding them.
                Moveable = item.GetComponent<MoveableBoardItem>();
            }
        }

    }

    /// <summary>
    /// A rock spawned below the board; Offset counts the inhale steps left before it reaches
    /// BoardCase and becomes a normal board rock.
    /// </summary>
    private class OutOfBoardRock
    {
        public int Offset;
        public RockBoardItem Rock;
        public BoardCase BoardCase;

        public OutOfBoardRock(RockBoardItem rock, int offset)
        {
            Rock = rock;
            Offset = offset;
        }

        /// <summary>
        /// Tweens the rock up by one case size and uses up one step of Offset, so a rock created
        /// with offset 3 lands after three inhale steps.
        /// </summary>
        public void MoveUp(float time)
        {
            LeanTween.moveY(Rock.gameObject, Rock.transform.position.y + m_caseSize, time);
            Offset--;
        }
    }

    /// <summary>
    /// Static so the nested OutOfBoardRock can read it; BeforeStart replaces the default with the
    /// measured distance between Cases[0] and Cases[1].
    /// </summary>
    static float m_caseSize = 0.25f;

    public int InhaleSteps;
    public float InhalePerSec;
    public AttackType SandStormDamage;
    public AttackType LaserDamage;
    public AttackType BombDamage;
    public AIAttackDefinition Attack;

    private BoardCase m_boardCase;

    private Vector3 m_idlePosition;

    private bool phaseTwo = false;

    /// <summary>
    /// Rebuilt on every inhale step and kept afterwards; Attack3 and AttackSpecial3 read what is
    /// left in it to destroy landed rocks.
    /// </summary>
    List<MoveableEntity> m_entitiesToMove = new List<MoveableEntity>();

    List<HeroGroupView> m_swallowedGroups = new List<HeroGroupView>();

    private LaserBeam m_laser;
    private BoxCollider2D m_laserCollider;

    List<BoardCase> m_orderedCases = new List<BoardCase>();

    /// <summary>
    /// Rocks still below the board, filled by Attack1 and raised by MoveOutOfBoardRocks during
    /// inhales.
    /// </summary>
    List<OutOfBoardRock> m_outRocks = new List<OutOfBoardRock>();

    /// <summary>
    /// Appended to state and action names such as Idle and Attack; AttackSpecial3 switches it to
    /// Phase2.
    /// </summary>
    private string m_phaseSuffix = "Phase1";

    /// <summary>
    /// AIParams is read by position and must hold at least five entries: entry 0 gives the spit
    /// attack and the inhale step count, entry 1 the action list and seconds per inhale step, and
    /// entries 2 to 4 the sandstorm, laser and bomb damage types.
    /// </summary>
    public AIBossWorm(EnemyView enemy) : base(enemy)
    {
        List<FieldData> actionsData = enemy.Informations.AIParams;

        Attack = actionsData[0].AttackDefinition;
        ListActions = actionsData[1].ListSequenceActions;
        InhaleSteps = actionsData[0].IntValue;
        InhalePerSec = actionsData[1].FloatValue;

        SandStormDamage = actionsData[2].AttackTypeValue;
        LaserDamage = actionsData[3].AttackTypeValue;
        BombDamage = actionsData[4].AttackTypeValue;
    }

    public override void BeforeStart()
    {
        // Vertical distance between two neighbouring cases, used to place and raise rocks below
        // the board.
        m_caseSize = MainGameplay.Instance.Board.Cases[1].transform.position.y - MainGameplay.Instance.Board.Cases[0].transform.position.y;

        // Fixes the order in which each inhale step first collects, and then moves, the entities
        // of the nine cases.
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[2]);
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[5]);
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[8]);

        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[1]);
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[4]);
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[7]);

        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[0]);
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[3]);
        m_orderedCases.Add(MainGameplay.Instance.Board.Cases[6]);

        // Saved so AttackSpecial3 can put the worm back here after the phase change.
        m_idlePosition = m_enemy.transform.position;

        m_laser = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.BossWormLaser);
        // The laser deals damage through its MagicBarrier component, whose collider stays disabled
        // until Attack2 fires.
        m_laser.GetComponent<MagicBarrier>().Damage = GetDamage(LaserDamage);
        m_laser.transform.parent = m_enemy.SpriteRenderer.transform.Find("LaserBeamPosition").transform;
        m_laser.transform.localPosition = Vector3.zero;
        m_laserCollider = m_laser.GetComponent<BoxCollider2D>();
        m_laserCollider.enabled = false;

        // Keep-alive stays set until DeathRoutine clears it near its end.
        m_specialDeath = true;
        m_enemy.SetKeepAlive(true);
    }

    protected override IEnumerator Start()
    {
        yield return PhaseAIBehavior(ListActions, 50);
    }

    /// <summary>
    /// Inhale attack: runs up to InhaleSteps steps, each collecting every occupied case first and
    /// only then moving, so an entity moves at most one case per step. The loop ends early when no
    /// hero group is left on the board, or when life falls below m_lifeThreshold, which also turns
    /// on phase two. Example: with InhalePerSec 0.5, a group two cases before the last one along
    /// Y+1 is swallowed on the third step, one second after the first.
    /// </summary>
    protected override IEnumerator AttackSpecial1()
    {
        m_swallowedGroups.Clear();

        m_enemy.SetState("Inhale");

        int move = 0;

        while (move < InhaleSteps)
        {
            m_entitiesToMove.Clear();

            foreach (BoardCase boardCase in m_orderedCases)
            {
                GetMoveableEntities(boardCase);
            }

            // Counts only hero groups, so items left alone on the board do not keep the inhale
            // going.
            int moveableEntitiesCount = 0;

            foreach (MoveableEntity entity in m_entitiesToMove)
            {
                if (entity.Group != null)
                {
                    moveableEntitiesCount++;
                }
            }

            if (moveableEntitiesCount == 0)
                break;

            foreach (MoveableEntity entity in m_entitiesToMove)
            {
                MoveCaseEntity(entity);
            }

            // Called after the moves, so rocks landing this step join the list without being moved
            // in this step.
            MoveOutOfBoardRocks();

            move++;

            yield return new WaitForSeconds(InhalePerSec);

            // Checked after the wait, so the step just taken stands; phaseTwo changes how
            // AttackCase and Attack3 behave.
            if (m_enemy.Life < m_lifeThreshold)
            {
                phaseTwo = true;
                break;
            }
        }

        // Each swallowed group is spat out in its own coroutine on MainGameplay, so this routine
        // does not wait for them to land.
        foreach (HeroGroupView group in m_swallowedGroups)
        {
            MainGameplay.Instance.StartCoroutine(SpitHero(group, 0.2f));
        }

        yield return new WaitForSeconds(0.2f);

        // The state returns to IdlePhase1 here whatever phaseTwo holds.
        m_enemy.PlayAction("InhaleToIdle");
        m_enemy.SetState("IdlePhase1");
    }

    private void GetMoveableEntities(BoardCase boardCase)
    {
        // Null when Y+1 is off the board, which MoveCaseEntity treats as being swallowed.
        BoardCase nextCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y + 1);

        HeroGroupView group = boardCase.CurrentGroup;
        BaseBoardItem item = boardCase.CurrentItemOnTile;

        // A case holding both a group and an item gives a single entity, and MoveCaseEntity then
        // moves only the group.
        if (group != null || item != null)
        {
            m_entitiesToMove.Add(new MoveableEntity(nextCase, item, group));
        }
    }

    /// <summary>
    /// Groups slide to NextCase or, with none, fly into the worm, are hidden and stunned when the
    /// 0.25 s flight ends, and are kept for spitting. Items with a MoveableBoardItem slide, or are
    /// pulled in and destroyed over 0.2 s; other items are always pulled in over 0.6 s whatever
    /// NextCase holds.
    /// </summary>
    private void MoveCaseEntity(MoveableEntity entity)
    {
        if (entity.Group != null)
        {
            if (entity.NextCase != null)
            {
                entity.Group.SetCase(entity.NextCase);
            }
            else
            {
                entity.Group.MoveFly(m_enemy.transform.position, 0.25f);
                MainGameplay.Instance.StartCoroutine(HideHeroGroup(entity.Group, 0.25f));
                m_swallowedGroups.Add(entity.Group);

                AchievementsManager.Instance.FailAchievement(AchievementType.NeverBeEatenWorm);
            }
        }
        else if (entity.Item != null)
        {
            if (entity.Moveable != null)
            {
                if (entity.NextCase != null)
                {
                    entity.Moveable.SetCase(entity.NextCase);
                }
                else
                {
                    LeanTween.move(entity.Moveable.gameObject, m_enemy.transform.position, 0.2f);
                    GameObject.Destroy(entity.Moveable.gameObject, 0.2f);
                }
            }
            else
            {
                LeanTween.move(entity.Item.gameObject, m_enemy.transform.position, 0.6f);
                GameObject.Destroy(entity.Item.gameObject, 0.6f);
            }
        }
    }

    private void MoveOutOfBoardRocks()
    {
        // Walks backwards so RemoveAt does not skip the following rock.
        for (int i = m_outRocks.Count - 1; i >= 0; i--)
        {
            m_outRocks[i].MoveUp(0.1f);
            if (m_outRocks[i].Offset <= 0)
            {
                // A rock at offset 0 is placed on its case as a normal board item.
                m_outRocks[i].Rock.Initialize(m_outRocks[i].BoardCase, false);
                m_outRocks[i].Rock.SetIdle();
                m_entitiesToMove.Add(new MoveableEntity(m_outRocks[i].BoardCase, m_outRocks[i].Rock, null));
                m_outRocks.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Flies the group to a free case, shows it at once, waits until it stops moving, then has it
    /// deal AreaDamage using the damage from Attack.AttackValue.
    /// </summary>
    private IEnumerator SpitHero(HeroGroupView heroGroup, float time)
    {
        BoardCase boardCase = MainGameplay.Instance.Board.GetFreeCase();

        heroGroup.MoveFly(boardCase, time);
        yield return ShowHeroGroup(heroGroup);

        while (heroGroup.IsMoving())
        {
            yield return new WaitForEndOfFrame();
        }

        heroGroup.AreaDamage(GetDamage(Attack.AttackValue));
    }

    /// <summary>
    /// Undoes HideHeroGroup: after the delay it ends the stun and shows the sprite and bars.
    /// </summary>
    private IEnumerator ShowHeroGroup(HeroGroupView heroGroup, float time = 0f)
    {
        yield return new WaitForSeconds(time);
        heroGroup.StopStun();
        heroGroup.ShowRenderer();
        heroGroup.ShowBars();
    }

    private IEnumerator HideHeroGroup(HeroGroupView heroGroup, float time = 0f)
    {
        yield return new WaitForSeconds(time);
        heroGroup.StartStun();
        heroGroup.HideRenderer();
        heroGroup.HideBars();
    }

    /// <summary>
    /// Sandstorm, phase one only: fades in a sand overlay, then drops 50 bullets around the worm at
    /// random gaps of 0.05 to 0.075 s, so the volley lasts about 2.5 to 3.75 s before a further 2 s
    /// wait. Each bullet falls almost straight down with a tilt matching its drift: xDir 0.05 gives
    /// direction (0.05, -1) and a 9 degree rotation.
    /// </summary>
    protected override IEnumerator Attack3()
    {
        if (!phaseTwo)
        {
            GameObject sand = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Sandstorm);
            LeanTween.alpha(sand, 1.0f, 0.8f);

            m_enemy.SetState("StormCycle");

            for (int i = 0; i < 50; i++)
            {
                float xDir = UnityEngine.Random.Range(-0.05f, 0.05f);
                Bullet bullet = ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, ResourcesFight.BulletSandStorm);
                bullet.Damage = GetDamage(SandStormDamage);
                bullet.Direction = new Vector3(xDir, -1);
                bullet.transform.rotation = Quaternion.Euler(new Vector3(0, 0, xDir * 180));
                bullet.transform.position = m_enemy.transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.1f, 0.5f));
                // Made transparent at once, then faded in over 0.2 s.
                LeanTween.alpha(bullet.gameObject, 0, 0);
                LeanTween.alpha(bullet.gameObject, 1, 0.2f);
                BaseGameEvent.ShakeCameraLittle(0.2f);

                yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.075f));
            }

            yield return new WaitForSeconds(2.0f);

            LeanTween.alpha(sand, 0, 1.0f);
            GameObject.Destroy(sand, 1.0f);

            m_enemy.SetState("Idle" + m_phaseSuffix);

            // Rocks recorded by the last inhale step are destroyed once the storm ends.
            foreach (MoveableEntity moveableEntity in m_entitiesToMove)
            {
                if (moveableEntity.Moveable != null)
                {
                    (moveableEntity.Moveable as RockBoardItem).DestroyRock();
                }
            }
        }
    }

    /// <summary>
    /// Drops up to three rocks on free cases, skipping any try where no free case is found, then
    /// queues rocks below the board for the next inhale to raise into place. The second loop starts
    /// at the number already queued plus one and stops before InhaleSteps: with InhaleSteps 5 and
    /// none queued it adds offsets 1 to 4, and with two still queued it adds offsets 3 and 4.
    /// </summary>
    protected override IEnumerator Attack1()
    {
        for (int i = 0; i < 3; i++)
        {
            m_boardCase = MainGameplay.Instance.Board.GetFreeCase();

            if (m_boardCase != null)
            {
                RockBoardItem rock = ResourcesManager.Instance.Instantiate<RockBoardItem>(ResourcesCollection.Fight, Attack.BulletResource);
                rock.Initialize(m_boardCase, false);

                CreateTarget(m_boardCase.transform.position, ResourcesFight.TargetAnimation, 1.0f);

                MainGameplay.Instance.StartCoroutine(RockSpawn(rock));
                yield return new WaitForSeconds(0.1f);
            }
        }

        for (int i = m_outRocks.Count+1; i < InhaleSteps; i++)
        {
            // Random.Range with int bounds excludes the upper one, so the index is 0, 1 or 2.
            m_boardCase = MainGameplay.Instance.Board.GetCaseAroundFromIndex(UnityEngine.Random.Range(0, 3));

            RockBoardItem rock = ResourcesManager.Instance.Instantiate<RockBoardItem>(ResourcesCollection.Fight, Attack.BulletResource);
            OutOfBoardRock oRock = new OutOfBoardRock(rock, i);
            oRock.BoardCase = m_boardCase;

            // Placed i case sizes below its target, so i MoveUp calls bring it level with the
            // case.
            rock.transform.position = m_boardCase.transform.position + new Vector3(0, -m_caseSize * i);

            MainGameplay.Instance.StartCoroutine(RockSpawn(rock));

            m_outRocks.Add(oRock);
            yield return new WaitForSeconds(0.1f);
        } 
    }

    /// <summary>
    /// Shows the rock after a 0.5 s delay.
    /// </summary>
    private IEnumerator RockSpawn(RockBoardItem rock)
    {
        yield return new WaitForSeconds(0.5f);
        rock.Show();
    }

    /// <summary>
    /// In phase two a hit aimed at index 4 is redirected to one of the other listed cases. The bomb
    /// runs in its own coroutine, so this attack returns at once.
    /// </summary>
    protected override IEnumerator AttackCase(int index)
    {
        if (phaseTwo && index == 4)
        {
            int[] newIndex = { 0, 1, 3, 5, 6, 8 };

            index = newIndex[UnityEngine.Random.Range(0, newIndex.Length)];
        }

        m_boardCase = MainGameplay.Instance.Board.Cases[index];

        MainGameplay.Instance.StartCoroutine(BombDrop(m_boardCase));
        yield break;
    }

    /// <summary>
    /// Marks the case and its up to four neighbours for 2 s, then, 1.8 s later, sends a bomb from
    /// the worm to the case. After a further 0.3 s it sends a bomb from that case to each neighbour
    /// that exists.
    /// </summary>
    private IEnumerator BombDrop(BoardCase boardCase)
    {
        if (m_enemy == null)
            yield break;

        // Captured before the waits, so the first bomb starts where the worm was when the attack
        // began.
        var position = m_enemy.transform.position;
        var leftCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
        var rightCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
        var topCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y + 1);
        var bottomCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 1);

        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, 2.0f);

        if (leftCase != null)
            CreateTarget(leftCase.transform.position, ResourcesFight.TargetAnimation, 2.0f);

        if (rightCase != null)
            CreateTarget(rightCase.transform.position, ResourcesFight.TargetAnimation, 2.0f);

        if (topCase != null)
            CreateTarget(topCase.transform.position, ResourcesFight.TargetAnimation, 2.0f);

        if (bottomCase != null)
            CreateTarget(bottomCase.transform.position, ResourcesFight.TargetAnimation, 2.0f);

        yield return new WaitForSeconds(0.8f);

        if (!phaseTwo)
        {
            if (m_enemy != null)
                m_enemy.PlayAction("Attack" + m_phaseSuffix);
        }
        else
            BaseGameEvent.ShakeCameraBig();

        yield return new WaitForSeconds(1.0f);

        // LaunchBomb takes 0.3 s, so the next wait lets the centre bomb land before the spread
        // bombs leave.
        MainGameplay.Instance.StartCoroutine(LaunchBomb(position, boardCase));

        yield return new WaitForSeconds(0.3f);

        if (leftCase != null)
            MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, leftCase));

        if (rightCase != null)
            MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, rightCase));

        if (topCase != null)
            MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, topCase));

        if (bottomCase != null)
            MainGameplay.Instance.StartCoroutine(LaunchBomb(boardCase.transform.position, bottomCase));
    }

    /// <summary>
    /// Moves the bomb to the case over 0.3 s while its Visual hops up 0.4 and back within the same
    /// time, then explodes it on arrival.
    /// </summary>
    private IEnumerator LaunchBomb(Vector3 position, BoardCase boardCase)
    {
        MoveableBombPoison bomb = ResourcesManager.Instance.Instantiate<MoveableBombPoison>(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison);
        bomb.transform.position = position;
        bomb.BoardCase = boardCase;
        bomb.Damage = GetDamage(BombDamage);

        LeanTween.move(bomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
        LeanTween.moveLocalY(bomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);

        yield return new WaitForSeconds(0.3f);

        bomb.Explode();
    }

    /// <summary>
    /// Switches the fight to phase two: inhales all player groups, destroys every queued and landed
    /// rock known to the worm and pulls in other items. Under a fade to black it changes the
    /// environment, teleports the groups above case 4 and sets the Phase2 states; after fading back
    /// in, each group flies to a free case.
    /// </summary>
    protected override IEnumerator AttackSpecial3()
    {
        m_enemy.SetState("Inhale");
        yield return new WaitForSeconds(0.5f);

        foreach (HeroGroupView heroGroup in MainGameplay.Instance.PlayerGroups)
        {
            heroGroup.MoveFly(m_enemy.transform.position, 0.5f);
            heroGroup.HideBars();
        }

        foreach (OutOfBoardRock oRock in m_outRocks)
        {
            oRock.Rock.DestroyRock();
        }

        foreach (MoveableEntity moveableEntity in m_entitiesToMove)
        {
            if (moveableEntity.Moveable != null)
            {
                (moveableEntity.Moveable as RockBoardItem).DestroyRock();
            }
        }

        foreach (BoardCase caseBoard in MainGameplay.Instance.Board.Cases)
        {
            if (caseBoard.CurrentItemOnTile != null)
            {
                // Rocks are not pulled in here; DestroyRock handles the ones the worm tracks.
                if (!(caseBoard.CurrentItemOnTile is RockBoardItem))
                {
                    LeanTween.move(caseBoard.CurrentItemOnTile.gameObject, m_enemy.transform.position, 0.3f);
                    GameObject.Destroy(caseBoard.CurrentItemOnTile.gameObject, 0.3f);
                }
            }
        }

        yield return new WaitForSeconds(0.7f);

        MainGameplayUI.Instance.FadeToBlack(0.5f);

        yield return new WaitForSeconds(0.5f);

        // Cleared only after the fade; the rocks themselves were destroyed above.
        m_outRocks.Clear();

        MainGameplay.Instance.GameHistory.HideThenSetEnvironment(ResourcesWorld.EnvironmentWorld3Worm);

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.ShowBars();
            playerGroup.Teleport(MainGameplay.Instance.Board.Cases[4].transform.position + new Vector3(0, 1.5f, 0));
        }

        phaseTwo = true;
        m_phaseSuffix = "Phase2";

        m_enemy.SetState("Idle" + m_phaseSuffix);
        m_enemy.HideShadow(0);

        m_enemy.transform.position = m_idlePosition;

        yield return new WaitForSeconds(1.0f);
        MainGameplayUI.Instance.FadeToGame(0.5f);

        yield return new WaitForSeconds(0.4f);

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase(), 0.5f);
        }

        yield return new WaitForSeconds(0.5f);

        BaseGameEvent.ShakeCameraLittle(0);
    }

    /// <summary>
    /// Plays the laser action, waits for its full duration, then fires. StopLaser ends the beam
    /// after 2 s, while this loop redraws it one unit straight down from the emitter every frame
    /// until IsShooting turns false.
    /// </summary>
    protected override IEnumerator Attack2()
    {
        m_enemy.SetState("LaserCycle");

        m_enemy.PlayAction("AttackLaser");

        yield return new WaitForSeconds(m_enemy.GetActionDuration("AttackLaser"));

        m_laser.StartLaser();

        MainGameplay.Instance.StartCoroutine(StopLaser(2.0f));
        m_laserCollider.enabled = true;

        BaseGameEvent.ShakeCameraBig(0.2f);

        while (m_laser.IsShooting())
        {
            m_laser.DrawLaser(m_laser.transform.position, m_laser.transform.position + new Vector3(0, -1));
            yield return new WaitForEndOfFrame();
        }

        m_enemy.SetState("Idle" + m_phaseSuffix);
    }

    /// <summary>
    /// Disables the damage collider, stops the beam and restores the phase's idle state; Attack2
    /// also sets idle once IsShooting turns false.
    /// </summary>
    protected IEnumerator StopLaser(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_laserCollider.enabled = false;
        m_laser.StopLaser();

        m_enemy.SetState("Idle" + m_phaseSuffix);
    }

    /// <summary>
    /// Scripted death: makes play invincible, plays the vomit effect, clears the board under a
    /// fade, restores the hidden environment and puts the worm on case 4 with the groups teleported
    /// onto it. The groups then fly above it, keep-alive is cleared, and the groups fly to the
    /// corner cases. The game then runs at 0.2 speed for one real second before their bars return.
    /// </summary>
    internal override IEnumerator DeathRoutine()
    {
        MainGameplay.Instance.GlobalInvincibility = true;
        m_enemy.PlayAction("DeathIn");

        yield return new WaitForSeconds(0.3f);

        GameObject vomit = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.WormVomit);

        LeanTween.moveLocalY(vomit, 5, 1.5f).setEaseInSine();
        BaseGameEvent.ShakeCameraBig();

        yield return new WaitForSeconds(1);

        MainGameplayUI.Instance.FadeToBlack(0.2f);

        yield return new WaitForSeconds(0.2f);

        GameObject.Destroy(vomit);
        ClearBoard();

        MainGameplay.Instance.GameHistory.SetHidedEnvironment();
        m_enemy.SetState("StormCycle");

        m_enemy.transform.position = MainGameplay.Instance.Board.Cases[4].transform.position;

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.Teleport(m_enemy.transform.position);
        }

        MainGameplayUI.Instance.FadeToGame(0.1f);

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.HideBars();
        }

        yield return new WaitForSeconds(1);

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.MoveFly(m_enemy.transform.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 1.3f), 0.5f);
        }

        yield return new WaitForSeconds(1.10f);

        m_enemy.SetKeepAlive(false);

        yield return new WaitForSeconds(0.4f);

        // One corner per group, in PlayerGroups order; the array has four entries.
        int[] cases = { 0, 2, 6, 8 };

        int moveCounter = 0;

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.MoveFly(GameplayTools.GetCaseByIndex(cases[moveCounter]), 0.5f);
            moveCounter++;
        }

        yield return new WaitForSeconds(1.40f);
        
        // WaitForSecondsRealtime ignores timeScale, so the slow motion lasts one real second,
        // about 0.2 s of game time.
        Time.timeScale = 0.2f;
        yield return new WaitForSecondsRealtime(1.0f);
        Time.timeScale = 1f;
        

        foreach (HeroGroupView playerGroup in MainGameplay.Instance.PlayerGroups)
        {
            playerGroup.ShowBars();
        }
    }

    /// <summary>
    /// Destroys the object of every item standing on the board's cases.
    /// </summary>
    public void ClearBoard()
    {
        foreach (BoardCase item in MainGameplay.Instance.Board.Cases)
        {
            if (item.CurrentItemOnTile != null)
            {
                GameObject.Destroy(item.CurrentItemOnTile.gameObject);
            }
        }
    }
}
