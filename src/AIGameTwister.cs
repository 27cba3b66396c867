/*
 * Runs a colour attack on the three-by-three board. Nine tinted sprites, one per case, are split
 * among purple, orange and blue, and each attack names one colour and explodes on every case of
 * the other two. InitializeSceneInternal creates the sprites and calls ShuffleCasesColor, which
 * fills the three colour lists that Attack1 reads; AttackSpecial1 reshuffles them. TwisterCase
 * pairs a board case with its sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIGameTwister : BaseAI
{
    public float DelayColorAttack = 0.5f;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Holds the cases hit by the current Attack1; it is rebuilt on each call from two of the
    /// colour lists.
    /// </summary>
    private List<TwisterCase> m_targetCases = new List<TwisterCase>();
    private List<TwisterCase> m_blueCases = new List<TwisterCase>();
    private List<TwisterCase> m_orangeCases = new List<TwisterCase>();
    private List<TwisterCase> m_purpleCases = new List<TwisterCase>();
    private List<TwisterCase> m_allCases = new List<TwisterCase>();

    private BoardCase m_currentCase;

    private Color m_blueColor;
    private Color m_orangeColor;
    private Color m_purpleColor;

    public AIGameTwister(EnemyView enemy) : base(enemy)
    {
        List<FieldData> infos = enemy.Informations.AIParams;
        Attack = infos[0].AttackDefinition;
        ListActions = infos[1].ListSequenceActions;
        // Both the attack and the colour delay come from the first AI parameter; the second
        // supplies the action list.
        DelayColorAttack = infos[0].FloatValue;
    }

    protected override void InitializeSceneInternal()
    {
        SpriteRenderer sr = null;
        // Creates exactly nine sprites, which ShuffleCasesColor indexes row by row, so id = y * 3
        // + x.
        for(int i = 0; i < 9; i++)
        {
            sr = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, (System.Enum)Attack.BulletResource).GetComponent<SpriteRenderer>();
             m_allCases.Add(new TwisterCase(null, sr));
            AddGameplayGameObject(sr.gameObject);
        }

        m_blueColor = new Color32(46, 221, 255, 255);
        m_orangeColor = new Color32(255, 158, 46, 255);
        m_purpleColor = new Color32(255, 46, 248, 255);

        ShuffleCasesColor();
    }

    protected void ShuffleCasesColor()
    {
        m_orangeCases.Clear();
        m_purpleCases.Clear();
        m_blueCases.Clear();

        var id = 0;
        for(var y = 0; y < 3; y++)
        {
            // Each value is removed after use, so every row gets one case of each colour and each
            // colour list ends with three cases.
            var rnd = new List<int>() { 0, 1, 2 };

            for(var x = 0; x < 3; x++)
            {
                m_allCases[id].Case = MainGameplay.Instance.Board.GetCaseAt(x, y);

                int randomValue = rnd[Random.Range(0, rnd.Count)];
                if (randomValue == 0)
                {
                    m_purpleCases.Add(m_allCases[id]);
                    m_allCases[id].Visual.color = m_purpleColor;
                }
                else if (randomValue == 1)
                {
                    m_orangeCases.Add(m_allCases[id]);
                    m_allCases[id].Visual.color = m_orangeColor;
                }
                else
                {
                    m_allCases[id].Visual.color = m_blueColor;
                    m_blueCases.Add(m_allCases[id]);

                }
                rnd.Remove(randomValue);

                // Moves the sprite onto its newly assigned board case.
                m_allCases[id].Initialize();

                id++;
            }
        }
    }

    /// <summary>
    /// Stores the colour of the previous attack; -1 means no attack has run yet.
    /// </summary>
    int _rng = -1;

    protected override IEnumerator Attack1()
    {
        m_targetCases.Clear();

        var rnd = new List<int>() { 0, 1, 2 };
        // Removing the last colour means the same colour is never picked twice in a row; on the
        // first call -1 is not in the list, so all three colours are possible.
        rnd.Remove(_rng);
        _rng = rnd[Random.Range(0, rnd.Count)];

        // The named colour is the safe one, e.g. 0 plays the purple attack and targets the six
        // blue and orange cases.
        if (_rng == 0)
        {
            m_enemy.SetState("IdlePurple");
            m_enemy.PlayAction("AttackPurple", false);
            m_targetCases.AddRange(m_blueCases);
            m_targetCases.AddRange(m_orangeCases);
        }
        else if (_rng == 1)
        {
            m_enemy.SetState("IdleOrange");
            m_enemy.PlayAction("AttackOrange", false);
            m_targetCases.AddRange(m_purpleCases);
            m_targetCases.AddRange(m_blueCases);
        }
        else
        {
            m_enemy.SetState("IdleBlue");
            m_enemy.PlayAction("AttackBlue", false);
            m_targetCases.AddRange(m_purpleCases);
            m_targetCases.AddRange(m_orangeCases);
        }

        yield return new WaitForSeconds(DelayColorAttack);

        // The sprite rises 0.5 in 0.15 s and returns in 0.1 s, so the 0.25 s wait below ends as it
        // lands.
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.transform.position.y + 0.5f, 0.15f);
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.transform.position.y, 0.1f).setDelay(0.15f);

        yield return new WaitForSeconds(.25f);

        BaseGameEvent.ShakeCameraBig(0f);

        foreach (TwisterCase c in m_targetCases)
        {
            CheckDamage(c.Case);
        }

        yield return new WaitForSeconds(1f);
    }

    protected override IEnumerator AttackSpecial1()
    {
        ShuffleCasesColor();
        yield break;
    }

    private void CheckDamage(BoardCase targetCase)
    {
        string soundName = "event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_bomb_explode_01";
        SoundsManager.PlaySound(soundName);

        var obj = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, (System.Enum)ResourcesFight.CaseExplosion);
        obj.transform.position = targetCase.transform.position;

        // Damage needs a group on the case and a passing CanDamage check; the explosion and sound
        // play either way.
        if (targetCase.CurrentGroup != null && targetCase.CanDamage(GetDamage(Attack.AttackValue, false)))
        {
            targetCase.DoDamage(GetDamage(Attack.AttackValue, false));
        }
    }
}

public class TwisterCase
{
    public BoardCase Case;
    public SpriteRenderer Visual;

    public TwisterCase(BoardCase boardCase = null, SpriteRenderer visual = null)
    {
        Case = boardCase;
        Visual = visual;
    }

    /// <summary>
    /// Case must already be set, as ShuffleCasesColor does before calling this.
    /// </summary>
    public void Initialize()
    {
        Visual.transform.position = Case.transform.position;
    }
}
