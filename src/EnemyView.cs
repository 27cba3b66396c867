/*
 * Drives one enemy on the board. Initialize(type) builds its EnemyInformation, scales its life,
 * instantiates the visual prefab and caches the renderer, visual and actor views. InitializeScene
 * then creates the AI through AIFactory, and StartFight starts the AI's sequence, kept in
 * m_aiRoot. Both LateUpdateInternal and the AI calls depend on that order. Hits show floating text
 * and a colour flash, and Stun freezes the actors and AI until UpdateGameplay's timer runs out.
 * Reaching zero life goes through OnLifeZero to Kill, which can be deferred while KeepAlive is
 * set, and ends by flagging the unit destroyable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class EnemyView : UnitView
{
    public EnemyInformation Informations;
    public bool KeepAlive;

    public int CurrentCell;

    public bool IsAlive
    {
        get
        {
            return m_isAlive;
        }
        set
        {
            m_isAlive = value;
        }
    }

    public override float LifeMax
    {
        get
        {
            return Informations.LifeMax;
        }
        set
        {
            Informations.LifeMax = value;
        }
    }

    private bool m_attackable;

    [HideInInspector]
    public bool Attackable
    {
        get { return m_attackable; }
        set { m_attackable = value; }
    }

    [HideInInspector]
    public bool HasShield;
    [HideInInspector]
    public bool RequestPause;
    [HideInInspector]
    public bool IsInitialized;

    private List<ColorModifier> m_bodies = new List<ColorModifier>();

    private Coroutine m_stunRoutine;
    private int m_stunLockProtection;

    private BaseAI m_ai;

    private UnitShaker m_unitShaker;
    private SequentialRoot m_aiRoot;
    /// <summary>
    /// Null whenever the enemy is not stunned; UpdateGameplay counts it down only while it has a
    /// value.
    /// </summary>
    private float? m_stunTimer;
    private GameObject m_stunFx;

    private EnemyVisual m_visual;
    /// <summary>
    /// Every ActorView under this object, collected in Initialize, so Stun and UnStun can freeze
    /// and unfreeze all of them.
    /// </summary>
    private ActorView[] m_actors;
    private Coroutine m_waitToKillRoutine;

    public BaseAI GetAI()
    {
        return m_ai;
    }

    /// <summary>
    /// count different case indices of the board, drawn at random (fewer if the board is smaller).
    /// </summary>
    public List<int> ReturnRandomCase(int count)
    {
        List<int> indices = new List<int>();
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            indices.Add(i);
        }

        List<int> cases = new List<int>();
        // Picks without replacement by removing each chosen index from the pool, so no index
        // repeats; a count of zero or less returns an empty list.
        while (cases.Count < count && indices.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, indices.Count);
            cases.Add(indices[index]);
            indices.RemoveAt(index);
        }
        return cases;
    }

    public EnemyVisual Visual
    {
        get { return m_visual; }
    }

    internal void InitializeScene()
    {
        // Each call builds a new AI and replaces the previous one; the IsInitialized flag is
        // handed over before the AI sets up its scene.
        m_ai = AIFactory.GetAI(Informations.EnemyAi, this);
        m_ai.SetInitialized(IsInitialized);
        m_ai.InitializeScene();
    }

    internal void InitializeScene(SpecialGameplayType specialGameplay)
    {
        m_ai = AIFactory.GetAI(Informations.EnemyAi, this);
        m_ai.SetInitialized(IsInitialized);
        m_ai.InitializeScene(specialGameplay);
    }

    internal void HarderFightMoreDamage(bool state)
    {
        // The null check lets this be called before InitializeScene without failing.
        if (m_ai != null)
        {
            m_ai.SetMoreDamage(state);
        }
    }

    public void StartFight()
    {
        // Requires InitializeScene to have run and a UnitShaker under this object, since both are
        // used without null checks.
        Attackable = true;

        m_unitShaker = GetComponentInChildren<UnitShaker>();
        // Shaking moves the sprite's transform, not the unit, so the board position is unaffected.
        m_unitShaker.Target = SpriteRenderer.transform;
        m_aiRoot = m_ai.StartFight();
    }

    public void StartFightDebug(IEnumerator aiAction)
    {
        m_unitShaker = GetComponentInChildren<UnitShaker>();
        m_unitShaker.Target = SpriteRenderer.transform;
        
        m_ai.BeforeStart();
        m_aiRoot = SequentialManager.Instance.PlaySequence("AI" + this.GetInstanceID(), aiAction);
    }

    internal void Initialize(EnemyType type)
    {
        if (!EnemyInformations.Instance.EnemiesDic.ContainsKey(type))
        {
            // Only logs the missing type; the dictionary lookup on the next line still throws
            // KeyNotFoundException for it.
            Debug.LogError("CANT FIND " + type);
        }

        EnemyData data = EnemyInformations.Instance.EnemiesDic[type];
        Informations = new EnemyInformation(data);
        if (MainGameplay.Instance != null)
        {
            // Example: a life stat of 100 with a health modifier of 1.5 gives 150, and the enemy
            // starts at full life. The LifeMax setter already writes into Informations, and this
            // block is skipped when no MainGameplay exists.
            LifeMax = MainGameplay.Instance.Datas.GetStatValue(data.Life) * MainGameplay.Instance.GetEnemyHealthModifier();
            Informations.LifeMax = LifeMax;
            Life = Informations.LifeMax;
        }

        // The prefab sits at this object's local origin, and its ActorView's renderer becomes the
        // renderer that the ColorModifier here flashes.
        GameObject instanceVisual = Instantiate(data.GetOrLoadVisual());
        instanceVisual.transform.SetParent(transform);
        instanceVisual.transform.localPosition = Vector3.zero;
        this.SpriteRenderer = instanceVisual.GetComponent<ActorView>().SpriteRenderer;

        GetComponent<ColorModifier>().SpriteRenderer = this.SpriteRenderer;
        m_visual = instanceVisual.GetComponent<EnemyVisual>();

        if (!m_visual.ShowShadow)
        {
            // A zero duration hides the shadow at once rather than fading it.
            HideShadow(0f);
        }

        m_actors = GetComponentsInChildren<ActorView>();
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_spawn_01");
        if (m_visual.SoundSpawn != string.Empty)
        {
            SoundsManager.PlaySound(m_visual.SoundSpawn);
        }
    }

    public override void UpdateGameplay()
    {
        if (m_stunTimer != null)
        {
            // Example: a 2-second stun ends on the first gameplay update at which the accumulated
            // frame time reaches 2 seconds.
            m_stunTimer -= Time.deltaTime;
            if (m_stunTimer != null && m_stunTimer <= 0)
            {
                UnStun();
            }
        }
    }

    protected override void LateUpdateInternal()
    {
        // Sorting follows world position plus the visual's offset, so the enemy layers by its
        // place on the board.
        this.SpriteRenderer.sortingOrder = GraphicsTool.GetSorting(this.transform.position) + m_visual.SortOffset;
    }

    public void Attack()
    {
        m_actor.PlayAction("Attack");
    }

    internal void PlayAction(string actionName, bool reversed = false)
    {
        m_actor.PlayAction(actionName, reversed);
    }

    internal float GetActionDuration(string actionName)
    {
        return m_actor.GetActionDuration(actionName);
    }

    public bool IsPlayingAction()
    {
        return m_actor.CurrentAction != null;
    }

    public bool IsPlayingAction(string name)
    {
        return m_actor.CurrentAction != null && m_actor.CurrentAction.Definition.Name == name;
    }

    protected override bool CanBeHit(float damage)
    {
        // A shield blocks every hit, whatever the damage.
        return !HasShield;
    }

    public void AddBodies(List<ColorModifier> bodies)
    {
        m_bodies.AddRange(bodies);
    }

    protected override void HitInternal(float damage)
    {
        // The text appears up to 0.1 units off centre and 0.25 above; damage is truncated, so 12.7
        // shows as "-12".
        Vector3 offset = UnityEngine.Random.insideUnitCircle * 0.1f + new Vector2(0f, 0.25f);
        MainGameplayUI.Instance.AddTextFeedback(this.transform.position + offset, string.Format("-{0}", (int)damage), Color.red, new Vector3(1f, 1f, 1f), false, 0.2f);
        StartCoroutine(HitColor());
    }

    internal void SetState(string state)
    {
        m_actor.SetState(state);
    }

    IEnumerator HitColor()
    {
        // Flashes this object and every registered body for 0.1 seconds, skipping destroyed
        // bodies. End leaves each renderer black, the ColorModifier's resting tint.
        GetComponent<ColorModifier>().Begin();

        foreach (var item in m_bodies)
        {
            if (item != null)
            {
                item.Begin();
            }
        }

        yield return new WaitForSeconds(0.1f);
        GetComponent<ColorModifier>().End();

        foreach (var item in m_bodies)
        {
            if (item != null)
            {
                item.End();
            }
        }
    }

    private void Kill()
    {
        // Frees the cell in AIManager before the death sequence, while the shadow fades and any
        // stun effect is removed.
        AIManager.Instance.UnLockCell(CurrentCell);
        StartCoroutine(KillEnumerator());
        HideShadow();

        if (m_stunFx != null)
        {
            Destroy(m_stunFx);
        }
    }

    IEnumerator KillEnumerator()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_death_01");
        if (m_visual.SoundDeath != string.Empty)
        {
            SoundsManager.PlaySound(m_visual.SoundDeath);
        }

        // With a Death action, the enemy waits for it to finish, then shrinks, fades and drifts up
        // and right over 0.5 seconds. Otherwise it tints white and bobs 0.055 up and back over 0.2
        // seconds, then waits 0.4 seconds.
        if (m_actor.HasAction("Death"))
        {
            m_actor.PlayAction("Death");
            m_actor.SetState("Dead");

            while (m_actor.IsActionPlaying())
            {
                yield return new WaitForEndOfFrame();
            }

            LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEaseInBounce();
            LeanTween.color(this.SpriteRenderer.gameObject, new Color(1f,1f,1f,0.0f), 0.5f);
            LeanTween.moveY(this.SpriteRenderer.gameObject, this.SpriteRenderer.transform.position.y + 0.6f, 0.5f).setEaseInOutCubic();
            LeanTween.moveX(this.SpriteRenderer.gameObject, this.SpriteRenderer.transform.position.x + 0.15f, 0.5f).setEaseInOutQuad();
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            LeanTween.color(this.SpriteRenderer.gameObject, Color.white, 0.3f);
            LeanTween.moveY(this.SpriteRenderer.gameObject, this.SpriteRenderer.transform.position.y + 0.055f, 0.1f);
            LeanTween.moveY(this.SpriteRenderer.gameObject, this.SpriteRenderer.transform.position.y, 0.1f).setDelay(0.1f);
            yield return new WaitForSeconds(0.4f);
        }

        // Even after the animation, the unit is not flagged destroyable while KeepAlive stays set.
        while (KeepAlive == true)
        {
            yield return new WaitForEndOfFrame();
        }

        m_canBeDestroyed = true;
    }

    protected override void OnLifeZero()
    {
        if (m_stunFx != null)
        {
            Destroy(m_stunFx);
        }

        // Stopping an earlier wait routine ensures only one deferred kill is pending.
        if (m_waitToKillRoutine != null)
        {
            StopCoroutine(m_waitToKillRoutine);
        }

        if (!KeepAlive)
        {
            Kill();
        }
        else
        {
            // WaitToKill checks KeepAlive every frame and calls Kill once it is cleared.
            m_waitToKillRoutine = StartCoroutine(WaitToKill());
        }
    }

    IEnumerator WaitToKill()
    {
        while (true)
        {
            if (KeepAlive == false)
            {
                Kill();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void SetKeepAlive(bool keepAlive)
    {
        KeepAlive = keepAlive;
    }

    public void ShowShadow(float time = 0.6f)
    {
        if (SpriteRendererShadow != null)
        {
            LeanTween.alpha(SpriteRendererShadow.gameObject, 1f, time);
        }
    }

    public void HideShadow(float time = 0.6f)
    {
        if (SpriteRendererShadow != null)
        {
            LeanTween.alpha(SpriteRendererShadow.gameObject, 0f, time);
        }
        else
        {
            Debug.Log("No Shadow Found");
        }
    }

    public void Stun(float time, bool stunProtection = true)
    {
        MainGameplayUI.Instance.AddTextFeedback(transform.position, "STUN", Color.red, new Vector3(1, 1, 1), true, 0.15f);
        foreach (ActorView actor in m_actors)
        {
            actor.enabled = false;
        }

        m_ai.OnPause();

        // The stun effect is created once and reused by repeated stuns; UnStun and death destroy
        // it.
        if (m_stunFx == null)
        {
            m_stunFx = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.StunFX);
        }

        if (m_visual != null)
        {
            m_stunFx.transform.position = m_visual.StunPosition.position;
        }
        else
        {
            m_stunFx.transform.position = transform.position + new Vector3(0f, 0.25f, 0f);
        }

        // The effect sits at the visual's StunPosition, or 0.25 above the unit when there is no
        // visual.
        StartCoroutine(StunEnumerator(time, stunProtection));
    }

    IEnumerator StunEnumerator(float time, bool stunProtection)
    {
        // m_stunRoutine only ever holds StunProtectionDown, so stopping it keeps the protection
        // counter from resetting during a chain of stuns.
        if (m_stunRoutine != null)
        {
            StopCoroutine(m_stunRoutine);
        }

        if (stunProtection)
        {
            for (int i = 0; i < m_stunLockProtection; i++)
            {
                // Each earlier stun in the chain scales the time once. Example: with a reduction
                // of 50 and two earlier stuns, 4 seconds becomes 4 × 0.5 × 0.5 = 1 second.
                time = time * MainGameplay.Instance.Datas.StunSpamReduction / 100f;
            }

            m_stunLockProtection++;
        }

        if (m_stunTimer == null)
        {
            // Set only for the first stun; a stun arriving while one is running replaces the
            // remaining time instead of adding to it.
            RequestPause = true;
        }

        // The timer starts only once the AI sequence reports paused, there is no sequence, or
        // UnPauseAI clears RequestPause.
        while (m_aiRoot != null && m_aiRoot.Paused == false && RequestPause==true)
        {
            yield return new WaitForEndOfFrame();
        }

        m_stunTimer = time;
    }

    public void UnStun()
    {
        if (m_aiRoot != null)
        {
            m_aiRoot.Paused = false;
        }

        m_ai.OnResume();

        foreach (ActorView actor in m_actors)
        {
            actor.enabled = true;
        }

        if (m_stunFx != null)
        {
            Destroy(m_stunFx);
        }

        m_stunTimer = null;
        // After StunSpamReductionTimer seconds without a new stun, the protection counter returns
        // to zero.
        m_stunRoutine = StartCoroutine(StunProtectionDown());
    }

    public IEnumerator StunProtectionDown()
    {
        yield return new WaitForSeconds(MainGameplay.Instance.Datas.StunSpamReductionTimer);
        m_stunLockProtection = 0;
    }

    public void PauseAI()
    {
        if (m_aiRoot != null)
        {
            m_aiRoot.Paused = true;
        }
    }

    public void UnPauseAI()
    {
        if (m_aiRoot != null)
        {
            m_aiRoot.Paused = false;
        }

        // Clearing RequestPause also ends the wait loop in StunEnumerator.
        RequestPause = false;
    }

    public bool IsPaused()
    {
        if (m_aiRoot == null)
        {
            // Reports unpaused until StartFight or StartFightDebug has created a sequence.
            return false;
        }

        return m_aiRoot.Paused;
    }

    public void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
        // Needs InitializeScene to have created the AI first.
        m_ai.OnGameplayEvent(gameplayEvent);
    }
}
