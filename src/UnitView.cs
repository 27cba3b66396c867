/*
 * Base MonoBehaviour for fighting units: it holds life, applies damage, detects death and drives
 * the linked ActorView each frame. Unity callbacks forward to the Internal virtuals, so subclasses
 * extend them without replacing the base steps. Life, LifeMax and Damage are virtual properties
 * for subclasses to back. After death, the unit marks itself destroyable once the actor stops
 * playing an action.
 */
using System;
using UnityEngine;

public class UnitView : MonoBehaviour
{
    protected ActorView m_actor;
    protected bool m_isAlive;
    protected bool m_canBeDestroyed;

    public SpriteRenderer SpriteRenderer;
    public SpriteRenderer SpriteRendererShadow;

    public Action OnLifeChange;

    /// <summary>
    /// Floor that damage cannot push Life below; with the default 0, a unit can still die.
    /// </summary>
    public float LifeMin = 0;

    public UnitView() { }

    // ---------------------------------------------------
    // GET & SET
    // ---------------------------------------------------

    public bool CanBeDestroyed
    {
        get { return m_canBeDestroyed; }
    }

    public virtual float Life { get; set; }

    public virtual float LifeMax { get; set; }

    public virtual float Damage { get; set; }

    #region UNITY_FUNCTION

    // ---------------------------------------------------
    // UNITY
    // ---------------------------------------------------

    void Awake()
    {
        m_isAlive = true;

        // Call inheritance
        AwakeInternal();
    }

    protected virtual void AwakeInternal() {}

    void Start()
    {
        // Looks for ActorView on this object first, then on its children.
        m_actor = GetComponent<ActorView>();
        if (m_actor == null)
        {
            m_actor = GetComponentInChildren<ActorView>();
        }
        if (m_actor == null)
        {
            Debug.LogError("Can't find Actor view component");
        }

        // Call inheritance
        StartInternal();
    }

    protected virtual void StartInternal()
    {
    }

    public void Update()
    {
        // The unit becomes destroyable only when it is dead and its actor has no action playing,
        // such as the death action.
        if (!m_isAlive && !m_actor.IsActionPlaying())
        {
            m_canBeDestroyed = true;
        }

        UpdateInternal();

        m_actor.UpdateView();
    }

    void LateUpdate()
    {
        LateUpdateInternal();
    }

    #endregion // UNITY_FUNCTION

    #region DAMAGE_FUNCTION

    // ---------------------------------------------------
    // DAMAGE
    // ---------------------------------------------------

    public virtual void UpdateGameplay() {}

    protected virtual void LateUpdateInternal()
    {
        // Update sorting
        SpriteRenderer.sortingOrder = GraphicsTool.GetSorting(transform.position);
    }

    /// <summary>
    /// Called when an unit is hit by another
    /// </summary>
    /// <returns>Return false if the hit has been denied</returns>
    protected virtual bool CanBeHit(float damage)
    {
        return true;
    }

    public virtual bool Hit(float damage, HitType hitType = HitType.FightNormal, bool canRedirect = true)
    {
        // Dead units reject hits. A hit refused by CanBeHit shows a BLOCKED text and also returns
        // false.
        if (!m_isAlive)
            return false;

        if (!CanBeHit(damage))
        {
            MainGameplayUI.Instance.AddTextFeedback(transform.position + new Vector3(0, 0.25f), "BLOCKED", Color.white, new Vector3(1f, 1f, 1f), true, 0.15f);
            return false;
        }

        // Damage is clamped so Life stays at LifeMin or above. For example, Life 10, LifeMin 1 and
        // damage 15 deal 9, leave Life at 1 and keep the unit alive.
        if (Life - damage < LifeMin)
        {
            damage = Life - LifeMin;
        }
        Life = Life - damage;
        HitInternal(damage);

        // Listeners are notified after the life change and before death handling.
        if (OnLifeChange != null)
        {
            OnLifeChange();
        }

        // Death fires when Life reaches 0 or less, which needs LifeMin at 0 or below.
        if (Life <= 0)
        {
            m_isAlive = false;
            OnLifeZero();
        }

        return true;
    }

    /// <summary>
    /// Uses the same clamp and death steps as Hit, but skips the alive and CanBeHit checks, so it
    /// cannot be blocked and returns no result.
    /// </summary>
    public void ForceDamage(float damage)
    {
        if (Life - damage < LifeMin)
        {
            damage = Life - LifeMin;
        }
        Life -= damage;

        HitInternal(damage);

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }

        if (Life <= 0)
        {
            m_isAlive = false;
            OnLifeZero();
        }
    }

    public virtual void ForceLifeUpdate()
    {
        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
    }

    /// <summary>
    /// Forwards to Hit, so an overridden Hit applies here too.
    /// </summary>
    public virtual bool DoDamage(float damage, HitType hitType = HitType.FightNormal)
    {
        return Hit(damage, hitType);
    }

    /// <summary>
    /// Fetches the ActorView again if Start has not set it yet, then plays Death and sets the Dead
    /// state. The shadow fades to transparent over 0.6 seconds.
    /// </summary>
    protected virtual void OnLifeZero()
    {
        if (m_actor == null)
        {
            m_actor = GetComponent<ActorView>();
        }

        if (m_actor != null)
        {
            m_actor.PlayAction("Death", false);
            m_actor.SetState("Dead");
        }

        if (SpriteRendererShadow != null)
        {
            LeanTween.alpha(SpriteRendererShadow.gameObject, 0, 0.6f);
        }
    }

    protected virtual void HitInternal(float damage) {}

    #endregion // DAMAGE_FUNCTION

    // ---------------------------------------------------
    // UPDATE
    // ---------------------------------------------------

    protected virtual void UpdateInternal() {}

    public ActorView ActorView
    {
        get { return m_actor; }
    }
}
