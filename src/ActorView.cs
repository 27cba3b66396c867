/*
 * Unity behaviour that connects authored sprite animations to an Entity driven by an
 * ActorComponent. Awake creates the entity and copies action names and durations, along with state
 * names and list positions, into the component. After that, UpdateView advances the entity, syncs
 * the position from the transform and redraws. Action frames are derived from the component's
 * action timer over the action duration, and state frames loop from StateTimer scaled by
 * AnimationSpeed. Action weights decide which action may interrupt another. Sound events fire on
 * frame changes, and linked views are updated recursively after this one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorView : MonoBehaviour , IActorView{
    public SpriteRenderer SpriteRenderer;
    public List<ActorView> LinkedActorViews;
    public List<ActorStateView> States;
    public List<ActorActionView> Actions;

    /// <summary>
    /// Holds the component's action timer captured by PauseAction, which ResumeAction writes back.
    /// </summary>
    private float m_actionTimer;
    private bool m_pauseAction;

    private ActorComponent m_actor;

    private ActorStateView m_currentState;
    private ActorActionView m_currentAction;

    private bool m_reverseAction = false;
    /// <summary>
    /// Set to -1 by EndAction, which can match no computed frame, so the next state frame is always
    /// redrawn.
    /// </summary>
    private int m_currentFrame;
    protected Entity m_entity;

    public Entity Entity { get { return m_entity; } set { m_entity = value; } }
    public int CurrentStateID { get { return this.m_actor.CurrentStateID; } }
    public ActorState CurrentState { get { return this.m_actor.CurrentState; } }
    public ActorAction CurrentAction { get { return this.m_actor.CurrentAction; } }

    public void OnEvent(int eventType, float value = 0f) {
        
    }
    public void Initialize() {

    }

    internal bool IsActionPlaying() {
        return !(m_currentAction == null);
    }

    /// <summary>
    /// Requires States to be non-empty and its first state to have at least one sprite. SetState(0)
    /// and the random start frame both index into that state.
    /// </summary>
    void Awake() {
        m_entity = new Entity(0, 0);
        m_entity.View = this;
        m_entity.MainComponent = new ActorComponent(m_entity);
        m_actor = m_entity.GetComponent<ActorComponent>();

        foreach (ActorActionView action in this.Actions) {
            var actorAction = new ActorAction();
            actorAction.Definition = new ActorActionDefinition();
            actorAction.Definition.Duration = action.Duration;

            actorAction.Definition.Name = action.Name;
            m_actor.Actions.Add(actorAction);
        }

        // IDs follow list order, so ActorComponent.SetState(int) and this view's States list refer
        // to the same entry by the same index.
        int index = 0;
        foreach (ActorStateView state in this.States) {
            var actorState = new ActorState();
            actorState.ID = index;
            actorState.Name = state.Name;
            m_actor.States.Add(actorState);
            index++;
        }
        SetState(0);
        // Random.Range with int arguments excludes the upper bound, so the frame stays within 0 to
        // Count - 1. Idle actors therefore start on different frames.
        m_currentFrame = Random.Range(0, this.m_currentState.Animation.Sprites.Count);
        SpriteRenderer.sprite = this.m_currentState.Animation.Sprites[m_currentFrame];
    }

    /// <summary>
    /// Assumes the first state has at least one sprite.
    /// </summary>
    public Sprite GetFirstSprite() {
        return this.States[0].Animation.Sprites[0];
    }

    /// <summary>
    /// States are searched before actions, so a name used by both returns the state's sprites. The
    /// result is a new array, or null when nothing matches.
    /// </summary>
    public Sprite[] GetAnimSprites(string animName)
    {
        foreach (ActorStateView s in States)
        {
            if (s.Name == animName)
            {
                return s.Animation.Sprites.ToArray();
            }
        }
        foreach (ActorActionView s in Actions)
        {
            if(s.Name == animName)
            {
                return s.Animation.Sprites.ToArray();
            }
        }
        return null;
    }

    public Sprite GetBaseSprite() {
        return this.SpriteRenderer.sprite;
    }

    public void Start() {
        StartInternal();
    }

    public void AwakeEditor() {
        this.Awake();
    }

    public void UpdateEditor() {
        this.UpdateAnimation();
    }

    /// <summary>
    /// Stores a fraction of the loop rather than a time. With 12 sprites, frame 3 stores 0.25, and
    /// UpdateAnimation then shows (int)(0.25 * AnimationSpeed % 12).
    /// </summary>
    internal void SetFrame(int frameIndex) {
        m_actor.StateTimer = (float)frameIndex / this.m_currentState.Animation.Sprites.Count;
    }

    internal void SetRandomFrame() {
        SetFrame(Random.Range(0, this.m_currentState.Animation.Sprites.Count));
    }

    protected virtual void StartInternal() {

    }

    /// <summary>
    /// The action branch needs m_actor.CurrentAction to be set whenever m_currentAction is set.
    /// PlayAction sets both, and EndAction clears this side when the component ends the action.
    /// </summary>
    protected void UpdateAnimation() {
        if (m_currentAction != null) {
            if (m_pauseAction || this.m_currentAction.Animation.Sprites.Count == 0) {
                return;
            }
            // With Duration 1 and 4 sprites, each frame lasts 0.25. A timer of 0.6 gives frame 2,
            // and reversed play shows 4 - 1 - 2 = 1. Both results are clamped to valid indices.
            float actionFrameDuration = m_actor.CurrentAction.Definition.Duration / this.m_currentAction.Animation.Sprites.Count;
            int animationFrame = (int)(m_actor.CurrentAction.CurentTimer / actionFrameDuration);

            if (m_reverseAction) {
                animationFrame = m_currentAction.Animation.Sprites.Count - 1 - animationFrame;
                if (animationFrame < 0) {
                    animationFrame = 0;
                }
            } else if (animationFrame >= this.m_currentAction.Animation.Sprites.Count) {
                animationFrame = m_currentAction.Animation.Sprites.Count - 1;
            }
            

            // Sounds play only when the frame changes, so a frame held over several updates
            // triggers its sounds once.
            if (animationFrame != m_currentFrame) {
                m_currentFrame = animationFrame;
                this.SpriteRenderer.sprite =
                    this.m_currentAction.Animation.Sprites[m_currentFrame];
                PlaySoundAtCurrentFrame();
            }
        }
        else if (m_currentState != null) {

            // With StateTimer 0.5, AnimationSpeed 20 and 6 sprites, 10 % 6 gives frame 4. The
            // guard below stops an empty sprite list from being indexed.
            int animationFrame = (int)((m_actor.StateTimer) *
                        this.m_currentState.AnimationSpeed %
                        this.m_currentState.Animation.Sprites.Count);

            if (animationFrame != m_currentFrame) {
                m_currentFrame = animationFrame;
                if (this.m_currentState.Animation.Sprites.Count > this.m_currentFrame && m_currentFrame >= 0) {
                    this.SpriteRenderer.sprite = this.m_currentState.Animation.Sprites[m_currentFrame];
                }
            }
        }
    }

    private ActorActionView GetAction(string name) {
        foreach (ActorActionView action in Actions) {
            if (action.Name == name) {
                return action;
            }
        }
        return null;
    }

    /// <summary>
    /// The entity update runs first, so an action that finishes this frame is already cleared
    /// through EndAction before the redraw. Linked views then update recursively after this one.
    /// </summary>
    internal void UpdateView() {
        m_entity.Update(Time.deltaTime);
        OnLateUpdate(Time.deltaTime);

        if (null != LinkedActorViews) {
            this.LinkedActorViews.ForEach(a => a.UpdateView());
        }
    }

    /// <summary>
    /// A disabled view skips both the transform-to-entity position copy and the redraw, while its
    /// entity still advances in UpdateView.
    /// </summary>
    public void OnLateUpdate(float elapsedTime) {
        if (!enabled) {
            return;
        }
        m_entity.Position = transform.position;
        UpdateAnimation();
    }

    internal bool HasAction(string name) {
        ActorActionView action = GetAction(name);
        return !(action == null);
    }

    /// <summary>
    /// A running action blocks the new one only if its weight compares greater. Equal or lower
    /// weights are replaced, and replaying the same action restarts it.
    /// </summary>
    public void PlayAction(string name, bool reverse = false) {
        m_reverseAction = reverse;
        ActorActionView action = GetAction(name);
        if (action == null) {
            Debug.LogError("Can't find action " + name);
            return;
        }

        if (m_currentAction != null && m_currentAction.Weight > action.Weight) {
            return;
        }
        // The component restarts the timer at 0 here, which lets UpdateAnimation derive frames
        // from the start.
        m_actor.PlayAction(name);
        m_currentAction = GetAction(name);

        if (m_currentAction == null) {
            Debug.LogError("Can't find action " + name);
            return;
        }

        if (!reverse) {
            m_currentFrame = 0;

            if (m_currentAction.Animation.Sprites.Count > 0 && this.SpriteRenderer != null) {
                this.SpriteRenderer.sprite =
                    this.m_currentAction.Animation.Sprites[0];
            }
        }
        else {
            // With reverse play and no sprites or renderer, the method returns before setting a
            // frame or playing sounds.
            if (m_currentAction.Animation.Sprites.Count == 0 || this.SpriteRenderer == null) {
                return;
            }

            m_currentFrame = m_currentAction.Animation.Sprites.Count - 1;
            this.SpriteRenderer.sprite =
                this.m_currentAction.Animation.Sprites[m_currentFrame];
        }
        PlaySoundAtCurrentFrame();
    }

    private void PlaySoundAtCurrentFrame() {
        if (m_currentAction == null) {
            return;
        }
        // Every sound event on the current frame plays, so several events on one frame all fire.
        foreach (var sound in m_currentAction.Sounds) {
            if (sound.Frame == m_currentFrame)
                SoundsManager.PlaySound(sound.Sound);
        }
    }

    /// <summary>
    /// While paused, UpdateAnimation stops redrawing, but the component's timer keeps running.
    /// Resume writes the captured value back, so play continues from the paused point. Both methods
    /// require an action to be running in the component.
    /// </summary>
    public void PauseAction() {
        m_pauseAction = true;
        m_actionTimer = m_actor.CurrentAction.CurentTimer;
    }

    public void ResumeAction() {
        m_pauseAction = false;
        m_actor.CurrentAction.CurentTimer = m_actionTimer;
    }

    /// <summary>
    /// The component calls this when an action's duration runs out.
    /// </summary>
    public void EndAction() {
        m_currentFrame = -1;
        m_currentAction = null;
    }

    public float GetActionDuration(string name) {
        return m_actor.GetActionDuration(name);
    }

    /// <summary>
    /// Unlike SetState(int), this also shows the state's first sprite at once when no action is
    /// playing, so that state needs at least one sprite.
    /// </summary>
    public void SetState(string name) {
        m_actor.SetState(name);
        if (m_actor != null && null != States && States.Count > m_actor.CurrentStateID) {
            this.m_currentState = this.States[m_actor.CurrentStateID];
            if (m_currentAction == null) {
                this.SpriteRenderer.sprite = m_currentState.Animation.Sprites[0];
            }
        }
    }

    public void SetState(int index) {
        m_actor.SetState(index);
        if (m_actor != null && null != States && States.Count > m_actor.CurrentStateID) {
            this.m_currentState = this.States[m_actor.CurrentStateID];
        }
    }

    /// <summary>
    /// Searches the component's states, which Awake built from States, with an exact,
    /// case-sensitive name match.
    /// </summary>
    internal bool HasState(string name) {
        foreach (var state in m_actor.States) {
            if (state.Name.Equals(name)) {
                return true;
            }
        }
        return false;
    }

    public void Destroy() {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}

/// <summary>
/// Drives itself from Unity's per-frame Update instead of needing UpdateView to be called from
/// outside.
/// </summary>
public class ActorViewStandAlone : ActorView {
    public void Update() {
        UpdateView();
        UpdateAnimation();
    }
}
