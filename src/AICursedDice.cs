/*
 * Runs a dice-shaped enemy's attacks on a nine-case board. The constructor reads its settings from
 * the enemy's AIParams, and BeforeStart stores the start position, two midpoints between cases and
 * the first animation suffix. The special attacks jump to a midpoint, mark six cases in pairs,
 * throw a sliding bullet straight down and jump back. The dice attacks pick a face, switch the
 * animation suffix to match it, then drop bullets on fixed cases, each after a half-second marker.
 * All timed steps run as coroutines started on MainGameplay.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICursedDice : BaseAI
{
    /// <summary>
    /// The declaration order matters: Attack1 and AttackCase cast integers 0 to 8 straight into
    /// this enum.
    /// </summary>
    private enum DicePattern
    {
        One,
        Two,
        TwoReversed,
        Three,
        ThreeReversed,
        Four,
        Five,
        Six,
        SixReversed,
    }

    public AttackType DamageDice;
    public float DelayJumpThrow = 0.5f;
    public AIAttackDefinition Attack;

    /// <summary>
    /// Midpoint on x between cases 2 and 5, at the start height with z at 0; if case 2 is at x = 1
    /// and case 5 at x = 3, this lands at x = 2.
    /// </summary>
    private Vector3 m_interCaseLeft;
    /// <summary>
    /// The same kind of midpoint, taken between cases 5 and 8.
    /// </summary>
    private Vector3 m_interCaseRight;
    private DicePattern m_currentPattern;

    /// <summary>
    /// Appended to every animation and state name, so the visuals match the current face. It is
    /// only recomputed from m_currentPattern.
    /// </summary>
    private string m_suffix;

    public AICursedDice(EnemyView enemy) : base(enemy)
    {
        // AIParams needs at least two entries. Entry 0 supplies both the attack definition and the
        // jump-to-throw delay, and entry 1 supplies both the action list and the throw's damage
        // type.
        List<FieldData> fields = enemy.Informations.AIParams;

        Attack = fields[0].AttackDefinition;
        ListActions = fields[1].ListSequenceActions;
        DelayJumpThrow = fields[0].FloatValue;
        DamageDice = fields[1].AttackTypeValue;
    }

    public override void BeforeStart()
    {
        m_startPosition = m_enemy.transform.position;
        m_interCaseLeft = new Vector3((MainGameplay.Instance.Board.Cases[2].transform.position.x + MainGameplay.Instance.Board.Cases[5].transform.position.x) / 2, m_startPosition.y, 0);
        m_interCaseRight = new Vector3((MainGameplay.Instance.Board.Cases[5].transform.position.x + MainGameplay.Instance.Board.Cases[8].transform.position.x) / 2, m_startPosition.y, 0);
        m_currentPattern = DicePattern.One;

        m_suffix = GetAnimSuffix();
    }

    protected override IEnumerator AttackSpecial1()
    {
        yield return JumpTo(m_interCaseLeft);
        yield return Rush(true);
    }

    protected override IEnumerator AttackSpecial2()
    {
        yield return JumpTo(m_interCaseRight);
        yield return Rush(false);
    }

    protected override IEnumerator AttackSpecial3()
    {
        // The integer Random.Range excludes its upper bound, so choice is 0 or 1. A value of 0
        // picks the left midpoint and is also passed on as left = true.
        int choice = Random.Range(0, 2);
        if (choice == 0)
        {
            yield return JumpTo(m_interCaseLeft);
        }
        else
        {
            yield return JumpTo(m_interCaseRight);
        }
        yield return Rush(choice == 0);
    }

    private IEnumerator CreateRushTargets(bool left)
    {
        // The left side marks cases 5, 2, 4, 1, 3 and 0; the right side marks 5, 8, 4, 7, 3 and 6.
        List<int> targets = new List<int> {
            5,
            left ? 2 : 8,
            4,
            left ? 1 : 7,
            3,
            left ? 0 : 6,
        };

        int i = 0;
        for (; i < targets.Count; i++)
        {
            // The code pauses before indices 2 and 4 only. The markers therefore appear in three
            // pairs, 0.2 s apart: (5,2), (4,1), (3,0) on the left side.
            if (i != 0 && i % 2 == 0)
            {
                yield return new WaitForSeconds(0.2f);
            }
            CreateTarget(MainGameplay.Instance.Board.Cases[targets[i]].transform.position, ResourcesFight.TargetNaval, 1f);
        }
    }

    protected IEnumerator Rush(bool left)
    {
        // This call is not yielded, so the markers keep appearing while the DelayJumpThrow wait
        // runs.
        MainGameplay.Instance.StartCoroutine(CreateRushTargets(left));
        yield return new WaitForSeconds(DelayJumpThrow);

        SoundsManager.PlaySound("event:/SFX/Enemy/cursedDice/SFX_CursedDice_attack_01");
        m_enemy.SetState("IdleEmpty");
        m_enemy.PlayAction("Throw" + m_suffix);
        yield return new WaitForSeconds(0.48f);

        var bullet = ResourcesManager.Instance.Instantiate<BulletLargeStick>(ResourcesCollection.Fight, Attack.BulletResource);
        // Disabling the component stops its per-frame updates during the 0.2 s drop; it is
        // switched back on once the sprite lands.
        bullet.enabled = false;
        bullet.Damage = GetDamage(DamageDice);
        bullet.Direction = new Vector3(0, -1, 0);
        bullet.Speed = Attack.BulletSpeed;
        // Subtracting a negative y places the bullet 0.2 units above the enemy.
        bullet.transform.position = m_enemy.transform.position - new Vector3(0, -0.2f, 0);

        // The sprite starts 0.5 units up and is tweened down to 0 over 0.2 s, which matches the
        // wait before the bullet is enabled.
        bullet.SpriteRenderer.transform.localPosition = new Vector3(0, 0.5f, 0);
        var actorView = bullet.transform.GetChild(0).GetComponent<ActorViewStandAlone>();
        actorView.SetState("Idle" + m_suffix);

        LeanTween.moveLocalY(bullet.SpriteRenderer.gameObject, 0, 0.2f).setEaseInSine();
        BaseGameEvent.ShakeCameraBig(0.2f);
        yield return new WaitForSeconds(0.2f);
        bullet.enabled = true;
        actorView.SetState("Slide" + m_suffix);

        // Destroying the object after 2 s is what ends the wait loop below, because Unity's null
        // check becomes true for a destroyed object.
        Object.Destroy(bullet.gameObject, 2);

        while (bullet != null)
        {
            yield return new WaitForEndOfFrame();
        }
        m_enemy.PlayAction("Throw" + m_suffix, true);
        m_enemy.SetState("Idle" + m_suffix);
        yield return new WaitForSeconds(0.2f);

        BaseGameEvent.ShakeCameraBig(0);
        yield return new WaitForSeconds(0.5f);

        yield return JumpTo(m_startPosition);
        yield return new WaitForSeconds(0.5f);
    }

    protected IEnumerator JumpTo(Vector3 position)
    {
        // The enemy rises to 0.5 above the target in 0.15 s while x moves over 0.25 s. It then
        // drops for 0.1 s, so both axes finish at 0.25 s, but the coroutine returns at 0.15 s,
        // before the drop ends.
        LeanTween.moveY(m_enemy.gameObject, position.y + 0.5f, 0.15f);
        LeanTween.moveX(m_enemy.gameObject, position.x, 0.25f);

        yield return new WaitForSeconds(0.15f);

        LeanTween.moveY(m_enemy.gameObject, position.y, 0.1f);
        BaseGameEvent.ShakeCameraBig(0.1f);
    }

    protected override IEnumerator AttackCase(int index)
    {
        yield return DiceAttack((DicePattern)index);
    }

    protected override IEnumerator Attack1()
    {
        // The integer range 0 to 8 covers all nine faces.
        yield return DiceAttack((DicePattern)Random.Range(0, 9));
    }

    private IEnumerator DiceAttack(DicePattern pattern)
    {
        m_currentPattern = pattern;

        SoundsManager.PlaySound("event:/SFX/Enemy/cursedDice/SFX_CursedDice_attack_02");
        // "Change" still uses the old face's suffix, because the suffix is only recomputed on the
        // next line.
        m_enemy.PlayAction("Change" + m_suffix);

        m_suffix = GetAnimSuffix();
        m_enemy.SetState("Idle" + m_suffix);

        yield return new WaitForSeconds(0.72f);

        m_enemy.PlayAction("Attack" + m_suffix);
        yield return new WaitForSeconds(0.8f);
        // Faces are built from the smaller routines. For example, Five runs One, Two and
        // TwoReversed and hits cases 4, 2, 6, 0 and 8.
        switch (pattern)
        {
            case DicePattern.One:
                StartRoutine(One());
                break;
            case DicePattern.Two:
                StartRoutine(Two());
                break;
            case DicePattern.TwoReversed:
                StartRoutine(TwoReversed());
                break;
            case DicePattern.Three:
                StartRoutine(One());
                StartRoutine(Two());
                break;
            case DicePattern.ThreeReversed:
                StartRoutine(One());
                StartRoutine(TwoReversed());
                break;
            case DicePattern.Four:
                StartRoutine(Two());
                StartRoutine(TwoReversed());
                break;
            case DicePattern.Five:
                StartRoutine(One());
                StartRoutine(Two());
                StartRoutine(TwoReversed());
                break;
            case DicePattern.Six:
                StartRoutine(SixReversed());
                break;
            case DicePattern.SixReversed:
                StartRoutine(Six());
                break;
        }
    }

    protected IEnumerator One()
    {
        StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[4]));
        yield break;
    }

    protected IEnumerator Two()
    {
        StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[2]));
        StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[6]));
        yield break;
    }

    protected IEnumerator TwoReversed()
    {
        StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[0]));
        StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[8]));
        yield break;
    }

    protected IEnumerator Six()
    {
        // Hits cases 0, 1, 2, 6, 7 and 8.
        for (int i = 0; i < 3; i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        for (int i = 6; i < 9; i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    protected IEnumerator SixReversed()
    {
        // The comma step adds 2 and then 1, so i advances by 3. The first loop hits cases 2, 5 and
        // 8, and the second hits 0, 3 and 6.
        for (int i = 2; i < 9; i = i + 2, i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        for (int i = 0; i < 7; i = i + 2, i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    /// <summary>
    /// Every routine is hosted by MainGameplay, so it follows that object's lifetime, not the
    /// enemy's.
    /// </summary>
    private void StartRoutine(IEnumerator routine)
    {
        MainGameplay.Instance.StartCoroutine(routine);
    }

    private IEnumerator AttackOnCase(BoardCase boardCase)
    {
        // The marker lasts 0.5 s, and the bullet is spawned after the same 0.5 s delay.
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, 0.5f);
        StartRoutine(OnBulletDown(boardCase, 0.5f));
        yield break;
    }

    private IEnumerator OnBulletDown(BoardCase boardCase, float delay)
    {
        yield return new WaitForSeconds(delay);

        CreateBullet(boardCase);
    }

    private void CreateBullet(BoardCase boardCase)
    {
        var bullet = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, ResourcesFight.CannonBullet);
        bullet.Damage = GetDamage(Attack.AttackValue);
        bullet.SetDestination(boardCase);
        // The bullet spawns 5 units above its target case and is given that case as its
        // destination.
        bullet.transform.position = boardCase.transform.position + new Vector3(0, 5, 0);
    }

    /// <summary>
    /// An out-of-range value, such as AttackCase(9), returns null. Concatenation then leaves the
    /// names bare, for example "Idle".
    /// </summary>
    private string GetAnimSuffix()
    {
        switch (m_currentPattern)
        {
            case DicePattern.One:
                return "1";
            case DicePattern.Two:
                return "2";
            case DicePattern.TwoReversed:
                return "2B";
            case DicePattern.Three:
                return "3";
            case DicePattern.ThreeReversed:
                return "3B";
            case DicePattern.Four:
                return "4";
            case DicePattern.Five:
                return "5";
            case DicePattern.Six:
                return "6";
            case DicePattern.SixReversed:
                return "6B";
            default:
                return null;
        }
    }
}
