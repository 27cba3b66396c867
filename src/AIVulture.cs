/*
 * Runs a vulture enemy's attack as a timed coroutine sequence. The vulture rises, marks target
 * cases and sends a tornado that pushes every hero group one column sideways, then dives down one
 * column and dives again from its shadow. A group that cannot move, because its target case is
 * missing or occupied, takes tornado area damage instead. During each dive a polling coroutine is
 * started and later stopped; it hits any hero within 0.08 units of the enemy's transform, once per
 * dive. Tuning values come from the enemy's AIParams, and all coroutines run on
 * MainGameplay.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AIVulture : BaseAI
{
    /// <summary>
    /// Damage type dealt by group.AreaDamage to groups the tornado could not push.
    /// </summary>
    public AttackType TornadoDamage;

    /// <summary>
    /// Its AttackValue sets the per-hero damage of the dive hits in CheckDamage.
    /// </summary>
    public AIAttackDefinition Attack;
    /// <summary>
    /// Seconds between the push and the first dive; the constructor overwrites this default from
    /// AIParams.
    /// </summary>
    public float DelayTornadoRush = 0.5f;
    /// <summary>
    /// Both the tornado's travel time and its lifetime before destruction.
    /// </summary>
    public float TornadoMovementDuration = 1f;

    /// <summary>
    /// Keeps the CheckDamage loop polling; cleared after each dive together with StopRoutine.
    /// </summary>
    private bool m_attackCheck;
    private int m_selfDamageOnRock;
    private int m_targetCaseIndex;
    /// <summary>
    /// Heroes already hit in the current dive, so each is damaged at most once per dive.
    /// </summary>
    private List<HeroView> m_unitsHit = new List<HeroView>();
    private int m_pathLength;
    private RockBoardItem m_rock;
    /// <summary>
    /// Groups that failed to move during the current push; filled by MoveGroup.
    /// </summary>
    private List<HeroGroupView> m_groupsToDamage = new List<HeroGroupView>();

    public AIVulture(EnemyView enemy) : base(enemy)
    {
        // Needs at least three entries: entries 0 and 1 each supply two values, and entry 2
        // supplies the tornado damage type.
        List<FieldData> fields = enemy.Informations.AIParams;
        this.Attack = fields[0].AttackDefinition;
        this.ListActions = fields[1].ListSequenceActions;
        DelayTornadoRush = fields[0].FloatValue;
        TornadoMovementDuration = fields[1].FloatValue;
        TornadoDamage = fields[2].AttackTypeValue;
    }

    protected override IEnumerator ReturnToStartPosition()
    {
        // Change position after walk animation
        m_enemy.transform.position = m_startPosition;

        // Flying up animation, half sec
        m_enemy.SpriteRenderer.transform.position += new Vector3(0, 2, 0);
        // The sprite starts 2 units above the start height and tweens down over 0.5 s, which
        // matches the wait below.
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_startPosition.y, 0.5f);

        // Wait until animation is over
        m_enemy.Attackable = true;
        m_enemy.SetState("Idle");
        yield return new WaitForSeconds(0.5f);
    }

    protected override IEnumerator Attack1()
    {
        m_enemy.Attackable = false;
        // With int bounds Random.Range excludes the maximum, so it returns 0 or 1 and dir is -1 or
        // 1 with equal odds.
        int dir = Random.Range(0, 2) > 0 ? 1 : -1;
        // Saved for the shadow phases and ReturnToStartPosition, which work from this height and
        // position.
        m_startPosition = m_enemy.transform.position;

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_soar_01");

        // Fly up animiation
        yield return FlyUp(1);

        // Show AOE target
        int index = 0;
        for (int i = 0; i < 3; i++)
        {
            // With dir -1 the markers land on cases 6, 7 and 8; with dir 1 they land on 0, 1 and
            // 2.
            if (i == 0 && dir < 0)
            {
                // Decale frame when character on right side
                index = 6;
            }
            CreateTarget(MainGameplay.Instance.Board.Cases[index].transform.position, ResourcesFight.TargetAnimation, 0.5f);
            ++index;
        }
        yield return new WaitForSeconds(0.5f);
        SoundsManager.PlaySound("event:/SFX/Enemy/vulture/SFX_Vulture_attack_01");

        SpriteRenderer tornado = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_Tornado).GetComponent<SpriteRenderer>();
        // Example with dir 1: the tornado starts 1 unit right of case 4, and MoveTornado slides it
        // 2 units left, matching the -1 push in MoveDirection.
        tornado.transform.position = MainGameplay.Instance.Board.Cases[4].transform.position + new Vector3(dir, 0, 0);
        MoveTornado(tornado.gameObject, dir);

        yield return new WaitForSeconds(0.5f);
        // Must be emptied before MoveDirection, which refills it through MoveGroup.
        m_groupsToDamage.Clear();
        MoveDirection(dir);
        yield return new WaitForSeconds(DelayTornadoRush);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_tornado_01");
        // Going down animation
        m_enemy.SetState("IdleAttack");
        // Column 1 - dir: with dir 1 the dive happens at column 0, with dir -1 at column 2; the
        // height stays unchanged.
        m_enemy.transform.position = new Vector3(MainGameplay.Instance.Board.GetCaseAt(1 - dir, 0).transform.position.x, m_enemy.transform.position.y, 0);
        m_enemy.ShowShadow(0.5f);
        Coroutine damageCoroutine = StartRoutine(this.CheckDamage());

        yield return FlyDown(1f);
        // Stopping the coroutine and clearing the flag both end the loop. The next CheckDamage
        // resets m_unitsHit, so one hero can be hit in both dives.
        StopRoutine(damageCoroutine);
        m_attackCheck = false;
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_soar_01");
        // Going up in shadow animation
        yield return FlyUpShadow(1f, 1);

        SoundsManager.PlaySound("event:/SFX/Enemy/vulture/SFX_Vulture_attack_01");
        damageCoroutine = StartRoutine(this.CheckDamage());

        // Shadow going down animation
        yield return FlyDownAfterShadow(1f);
        StopRoutine(damageCoroutine);
        m_attackCheck = false;

        yield return ReturnToStartPosition();
    }

    protected IEnumerator FlyDown(float time)
    {
        // Going down animation
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0, time / 2);
        yield return new WaitForSeconds(time / 2f);
        // The whole enemy then drops 2 units in world space, and this moves the transform that
        // CheckDamage measures from.
        LeanTween.moveY(m_enemy.gameObject, m_enemy.transform.position.y - 2f, time / 2f);
        yield return new WaitForSeconds(time / 2f);
    }

    protected IEnumerator FlyDownAfterShadow(float time)
    {
        m_enemy.SpriteRenderer.enabled = true;
        // Drops to 2 units below the saved start height, whatever the current height;
        // ReturnToStartPosition then snaps back to the start.
        LeanTween.moveY(m_enemy.gameObject, m_startPosition.y - 2f, time);

        yield return new WaitForSeconds(time);
    }

    IEnumerator FlyUp(float time)
    {
        // Fly up animiation
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 2, time).setEaseInSine();
        m_enemy.HideShadow(time / 2);

        // Wait until animation is over
        yield return new WaitForSeconds(time);
    }

    IEnumerator FlyUpShadow(float time, int caseX)
    {
        // The sprite is hidden so only the shadow shows while the transform moves to column caseX
        // and rises to 1 unit above the start.
        m_enemy.SpriteRenderer.enabled = false;
        m_enemy.transform.position = new Vector3(MainGameplay.Instance.Board.GetCaseAt(caseX, 0).transform.position.x, m_enemy.transform.position.y, 0);
        LeanTween.moveY(m_enemy.gameObject, m_startPosition.y + 1f, time);

        // Show AOE target
        yield return new WaitForSeconds(time / 2);
        // Marks cases 3, 4 and 5 halfway through the rise.
        for (int i = 3; i < 6; i++)
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[i].transform.position, ResourcesFight.TargetAnimation, 0.5f);
        }

        // Wait until animation is over
        yield return new WaitForSeconds(time / 2);
    }

    private void MoveTornado(GameObject tornado, int dir)
    {
        // Bouger en attaque
        LeanTween.moveLocalX(tornado, tornado.transform.localPosition.x - dir * 2, TornadoMovementDuration);
        GameObject.Destroy(tornado, TornadoMovementDuration);
    }

    private Coroutine StartRoutine(IEnumerator routine)
    {
        // Coroutines are hosted on MainGameplay.Instance, so StopRoutine stops them through that
        // same instance.
        return MainGameplay.Instance.StartCoroutine(routine);
    }

    private void StopRoutine(Coroutine routine)
    {
        if (routine != null)
            MainGameplay.Instance.StopCoroutine(routine);
    }

    private IEnumerator CheckDamage()
    {
        m_attackCheck = true;
        m_unitsHit.Clear();

        while (m_attackCheck)
        {
            bool hit = false;
            foreach (var hero in MainGameplay.Instance.PlayerUnits)
            {
                // Groups that can evade are skipped each frame but not recorded, so they can still
                // be hit on a later frame once they can no longer evade.
                if (hero.GetGroup().CanAvoidAttack) // Evasion skill
                    continue;
                if (m_unitsHit.Contains(hero))
                    continue;
                Vector3 diff = m_enemy.transform.position - hero.transform.position;
                diff.z = 0f;
                float dist = diff.sqrMagnitude;
                
                // Squared distance in the XY plane: 0.0064 is 0.08 squared, so a hero is hit
                // within 0.08 units of the enemy's transform.
                if (dist < 0.0064f)
                {
                    hero.Hit(GetDamage(Attack.AttackValue, false), HitType.FightNormal, true);
                    m_unitsHit.Add(hero);
                    hit = true;
                }
            }

            // Shake and time stop fire once per frame, however many heroes were hit in it.
            if (hit)
            {
                BaseGameEvent.ShakeCameraLittle(0.2f);
                TimeManager.Instance.StopTime(0.1f);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void MoveDirection(int dir)
    {
        int directionX = 0;
        int directionY = 0;

        if (dir < 0)
        {
            directionX = 1;
            // MoveGroup takes its coordinates as (y, x), so this outer loop actually walks board
            // columns 2 down to 0. The column nearest the push side moves first and frees cases
            // for the groups behind it.
            for (int y = 2; y >= 0; y--)
            {
                for (int x = 2; x >= 0; x--)
                {
                    MoveGroup(directionX, directionY, x, y);
                }
            }
        }
        else if (dir > 0)
        {
            directionX = -1;
            // The push goes toward -1 here, so columns are visited 0 up to 2, again starting from
            // the push side.
            for (int y = 0; y < 3; y++)
            {
                for (int x = 2; x >= 0; x--)
                {
                    MoveGroup(directionX, directionY, x, y);
                }
            }
        }

        // Becomes true when at least one group was blocked.
        bool playSFX = false;
        foreach (var group in m_groupsToDamage)
        {
            playSFX = true;
            // Each unit's sprite nudges 0.2 units in the push direction and back over 0.1 s to
            // mimic an impact.
            foreach (var hero in group.Units)
            {
                // Fake hit
                LeanTween.moveLocal(hero.SpriteRenderer.gameObject, new Vector3(directionX, directionY) * 0.2f, 0.1f).setLoopPingPong(1);
            }
        }
        if (playSFX)
        {
            foreach (var group in m_groupsToDamage)
            {
                // Destroy Group
                group.AreaDamage(GetDamage(TornadoDamage, false), true, true);

                GameObject slash = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SlashSource);
                slash.transform.position = group.GetUnit(0).SpriteRenderer.transform.position + new Vector3(0, 0.05f, 0);
                // Drawn above other sprites and animated ignoring time scale, because StopTime
                // below pauses time.
                slash.GetComponentInChildren<SpriteRenderer>().sortingOrder = 8000;
                slash.GetComponentInChildren<SpriteAnimation>().IgnoreTimeScale = true;
                BaseGameEvent.ShakeCameraLittle(0f);
                TimeManager.Instance.StopTime(0.1f);
                // Ends the stun started in MoveGroup, so it lasts only until this damage is dealt.
                group.StopStun();
            }
        }
    }

    /// <summary>
    /// Moves the group at (x, y) into the neighbouring case if that case exists and is empty;
    /// otherwise the group is recorded for damage and stunned. Example with a push of +1: groups at
    /// (2,0) and (1,0) are visited in that order. If (3,0) is missing, the first group stays put,
    /// and the second then finds (2,0) still occupied, so both take damage.
    /// </summary>
    void MoveGroup(int directionX, int directionY, int y, int x)
    {
        HeroGroupView group = MainGameplay.Instance.Board.GetCaseAt(x, y).CurrentGroup;
        if (group != null)
        {
            BoardCase targetCase = MainGameplay.Instance.Board.GetCaseAt(x + directionX, y + directionY);
            if (targetCase != null && targetCase.CurrentGroup == null)
            {
                group.SetCase(targetCase);
            }
            else
            {
                m_groupsToDamage.Add(group);
                group.StartStun();
            }
        }
    }
}
