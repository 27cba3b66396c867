/*
 * Runs a battleship-style attack over the nine board cases. Each attack shows a column letter and
 * a row number on two label views, then fires at one case, a whole column or a whole row.
 * BeforeStart must run first: it fills the label-to-case tables and records the label rest
 * positions that AttackCase, Attack1 and AttackAnim rely on. The chosen target is held as an
 * unstarted iterator until AttackAnim has played the launch and the label slide, and only then
 * started. Each targeted case gets a marker, and after TargetBombDelay a bullet is dropped on it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AIGameNavalBattle : BaseAI
{
    /// <summary>
    /// Seconds the chosen coordinates stay on screen before the launch starts; read from the first
    /// AI parameter.
    /// </summary>
    public float ShowCoordTargetDelay;
    /// <summary>
    /// Seconds between a case's target marker appearing and its bullet being created; read from the
    /// second AI parameter.
    /// </summary>
    public float TargetBombDelay;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Maps a row key 0–2 to its number label; AttackCase reads it with 2 - Y, so Y 0 shows "3".
    /// </summary>
    private Dictionary<int, string> m_rows = new Dictionary<int, string>();
    private Dictionary<int, string> m_cols = new Dictionary<int, string>();

    /// <summary>
    /// Maps a label pair to a board case index: letters A, B and C take indices 0–2, 3–5 and 6–8,
    /// and within a letter number 1 is the highest index, e.g. "B1" is 5 and "B3" is 3.
    /// </summary>
    private Dictionary<string, int> m_caseIndex = new Dictionary<string, int>();

    /// <summary>
    /// Local x positions of the two label views; the hidden positions lie 0.08 to the left for
    /// letters and 0.08 to the right for numbers.
    /// </summary>
    private float m_letterHidedX;
    private float m_letterShownX;
    private float m_numberHidedX;
    private float m_numberShownX;

    private ActorViewStandAlone m_lettersView;
    private ActorViewStandAlone m_numbersView;

    public AIGameNavalBattle(EnemyView enemy) : base(enemy)
    {
        // Needs at least two entries: the first gives the attack and the show delay, the second
        // the action list and the bomb delay.
        List<FieldData> infos = enemy.Informations.AIParams;
        Attack = infos[0].AttackDefinition;
        ListActions = infos[1].ListSequenceActions;
        ShowCoordTargetDelay = infos[0].FloatValue;
        TargetBombDelay = infos[1].FloatValue;
    }

    protected override void InitializeSceneInternal()
    {
        var go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BoardNaval);
        // Places the naval board on case 4, the case the label tables name B2.
        go.transform.position = MainGameplay.Instance.Board.Cases[4].transform.position;
        AddGameplayGameObject(go);
    }

    public override void BeforeStart()
    {
        m_enemy.HideShadow(0);

        // Dictionary.Add throws on a repeated key, so this method can run only once per instance.
        m_rows.Add(0, "1");
        m_rows.Add(1, "2");
        m_rows.Add(2, "3");

        m_cols.Add(0, "A");
        m_cols.Add(1, "B");
        m_cols.Add(2, "C");

        m_caseIndex.Add("A1", 2);
        m_caseIndex.Add("A2", 1);
        m_caseIndex.Add("A3", 0);
        m_caseIndex.Add("B1", 5);
        m_caseIndex.Add("B2", 4);
        m_caseIndex.Add("B3", 3);
        m_caseIndex.Add("C1", 8);
        m_caseIndex.Add("C2", 7);
        m_caseIndex.Add("C3", 6);

        m_lettersView = m_enemy.SpriteRenderer.transform.Find("Letters").GetComponent<ActorViewStandAlone>();
        m_numbersView = m_enemy.SpriteRenderer.transform.Find("Numbers").GetComponent<ActorViewStandAlone>();

        m_letterShownX = m_lettersView.transform.localPosition.x;
        m_letterHidedX = m_letterShownX - 0.08f;
        m_numberShownX = m_numbersView.transform.localPosition.x;
        m_numberHidedX = m_numberShownX + 0.08f;
    }

    /// <summary>
    /// Blanks both label views and returns them to their shown positions, undoing the slide left
    /// over from the previous AttackAnim, while the enemy plays its attack cycle.
    /// </summary>
    private void AttackCycleAnimation()
    {
        m_lettersView.SetState("None");
        m_numbersView.SetState("None");
        m_enemy.SetState("AttackCycle");
        m_lettersView.transform.SetLocalX(m_letterShownX);
        m_numbersView.transform.SetLocalX(m_numberShownX);
    }

    protected override IEnumerator AttackCase(int index)
    {
        AttackCycleAnimation();
        yield return new WaitForSeconds(1f);

        m_enemy.SetState("Idle");

        IEnumerator attackRoutine = null;
        string rowColChain = string.Empty;

        BoardCase boardCase = MainGameplay.Instance.Board.Cases[index];

        rowColChain += m_cols[boardCase.X];
        m_lettersView.SetState(m_cols[boardCase.X]);
        // Example: X 1, Y 0 gives "B" and m_rows[2], which is "3", so the key is "B3" and the case
        // index is 3.
        rowColChain += m_rows[2 - boardCase.Y];
        m_numbersView.SetState(m_rows[2 - boardCase.Y]);

        // Case only builds an iterator here; nothing fires until AttackAnim starts it.
        attackRoutine = Case(m_caseIndex[rowColChain]);

        yield return AttackAnim(attackRoutine);
    }

    protected override IEnumerator Attack1()
    {
        AttackCycleAnimation();
        yield return new WaitForSeconds(1f);

        m_enemy.SetState("Idle");

        IEnumerator attackRoutine = null;
        string rowColChain = string.Empty;
        // Values 0–2 pick a single case and 3–5 a full line, so each path has a one-in-two chance.
        int rng = UnityEngine.Random.Range(0, 6);
        if (rng > 2)
        {
            int a = UnityEngine.Random.Range(0, 2);

            rng -= 3;

            if (rng == 0)
            {
                if (a > 0)
                {
                    attackRoutine = Row1();
                    rowColChain += "1";
                }
                else
                {
                    attackRoutine = ColA();
                    rowColChain += "A";
                }
            }
            else if (rng == 1)
            {
                if (a > 0)
                {
                    attackRoutine = Row2();
                    rowColChain += "2";
                }
                else
                {
                    attackRoutine = ColB();
                    rowColChain += "B";
                }
            }
            else
            {
                if (a > 0)
                {
                    attackRoutine = Row3();
                    rowColChain += "3";
                }
                else
                {
                    attackRoutine = ColC();
                    rowColChain += "C";
                }
            }

            // The key is one character, so a letter goes to the letters view and a digit to the
            // numbers view; the other view keeps its "None" state.
            if (m_lettersView.HasState(rowColChain))
            {
                m_lettersView.SetState(rowColChain);
            }
            else if(m_numbersView.HasState(rowColChain))
            {
                m_numbersView.SetState(rowColChain);
            }
        }
        else
        {
            // Here rng 0–2 is reused as the column key and then redrawn for the row, e.g. 2 then 0
            // gives "C1", case 8.
            rowColChain += m_cols[rng];
            m_lettersView.SetState(m_cols[rng]);

            rng = UnityEngine.Random.Range(0, 3);
            rowColChain += m_rows[rng];
            m_numbersView.SetState(m_rows[rng]);

            attackRoutine = Case(m_caseIndex[rowColChain]);
        }

        yield return AttackAnim(attackRoutine);
    }

    /// <summary>
    /// Returns right after starting the routine, so the calling attack ends without waiting for the
    /// markers or bullets.
    /// </summary>
    private IEnumerator AttackAnim(IEnumerator routine)
    {
        yield return new WaitForSeconds(ShowCoordTargetDelay);

        string soundName = "event:/SFX/Enemy/battleship/SFX_Battleship_attack_01";
        SoundsManager.PlaySound(soundName);
        m_enemy.PlayAction("Launch", false);
        yield return new WaitForSeconds(0.5f);

        LeanTween.moveLocalX(m_lettersView.gameObject, m_letterHidedX, 0.16f);
        LeanTween.moveLocalX(m_numbersView.gameObject, m_numberHidedX, 0.16f);

        // Counting from the start of Launch, 0.5 plus this wait equals its duration minus 0.08, so
        // the 0.08-second slide back ends together with the Launch action.
        yield return new WaitForSeconds(m_enemy.GetActionDuration("Launch") - .58f);

        LeanTween.moveLocalX(m_lettersView.gameObject, m_letterShownX, 0.08f);
        LeanTween.moveLocalX(m_numbersView.gameObject, m_numberShownX, 0.08f);

        StartRoutine(routine);
    }

    private IEnumerator Case(int caseIndex)
    {
        StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[caseIndex]));
        yield break;
    }

    /// <summary>
    /// The column iterators hit indices 0–2, 3–5 and 6–8, which match letters A, B and C in
    /// m_caseIndex.
    /// </summary>
    private IEnumerator ColA()
    {
        for (int i = 0; i < 3; i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    private IEnumerator ColB()
    {
        for (int i = 3; i < 6; i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    private IEnumerator ColC()
    {
        for (int i = 6; i < 9; i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    private IEnumerator Row1()
    {
        // The step adds 3, so this visits 2, 5 and 8, the cases labelled with number 1; Row2
        // visits 1, 4, 7 and Row3 visits 0, 3, 6.
        for (int i = 2; i < 9; i += 2, i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    private IEnumerator Row3()
    {
        for (int cam = 0; cam < 7; cam += 2, cam++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[cam]));
        }
        yield break;
    }

    private IEnumerator Row2()
    {
        for (int i = 1; i < 8; i += 2, i++)
        {
            StartRoutine(AttackOnCase(MainGameplay.Instance.Board.Cases[i]));
        }
        yield break;
    }

    /// <summary>
    /// Routines run on MainGameplay.Instance rather than on this AI.
    /// </summary>
    private void StartRoutine(IEnumerator routine)
    {
        MainGameplay.Instance.StartCoroutine(routine);
    }

    private IEnumerator AttackOnCase(BoardCase boardCase)
    {
        // The marker is created at once and the bullet only after TargetBombDelay, so the marker
        // is on screen for that long before any bullet exists.
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetNaval, 0.8f);
        StartRoutine(OnBulletDown(boardCase, TargetBombDelay));
        yield break;
    }

    private IEnumerator OnBulletDown(BoardCase boardCase, float delay)
    {
        yield return new WaitForSeconds(delay);

        CreateBullet(boardCase);
    }

    private void CreateBullet(BoardCase boardCase)
    {
        BulletAreaCase bullet = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, Attack.BulletResource);
        bullet.Damage = GetDamage(Attack.AttackValue, false);
        bullet.SetDestination(boardCase);
        // The bullet starts 5 units above the case and is given the case as its destination.
        bullet.transform.position = boardCase.transform.position + new Vector3(0, 5, 0);
    }
}
