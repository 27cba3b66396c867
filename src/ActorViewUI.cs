/*
 * Animates a UI Image from sprite lists for one actor, tying each Unity component to an Entity
 * that owns an ActorComponent. Awake builds that Entity, copies the serialized Actions and States
 * into the component, and selects state 0. The component keeps the state and action timers, and
 * UpdateAnimation turns those timers into sprite indices. UpdateView advances the entity, copies
 * the transform position, refreshes the sprite and then updates every linked view. PlayAction
 * overrides the state animation until EndAction clears the current action.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ActorViewUI : MonoBehaviour, IActorView, IEntityView {
    public Image ImageComponent;

    /// <summary>
    /// Each of these is updated right after this view, every time UpdateView runs.
    /// </summary>
    public List<ActorView> LinkedActorViews;
    /// <summary>
    /// A state's position in this list is its ID, so States[CurrentStateID] maps the component's
    /// state back to its sprites.
    /// </summary>
    public List<ActorStateView> States;
    public List<ActorActionView> Actions;

    private ActorComponent m_actor;
    private ActorStateView m_currentState;
    private ActorActionView m_currentAction;
    /// <summary>
    /// Index of the sprite now shown; EndAction sets it to -1 so the next computed state frame
    /// always differs and gets applied.
    /// </summary>
    private int m_currentFrame;
    private bool m_reverseAction;

    #region Entity
    protected Entity m_entity;
    public Entity Entity {
        get { return m_entity; }
        set { m_entity = value; }
    }
    #endregion


    public int CurrentStateID {
        get { return m_actor.CurrentStateID; }
    }

    public ActorState CurrentState {
        get { return m_actor.CurrentState; }
    }

    public ActorAction CurrentAction {
        get { return m_actor.CurrentAction; }
    }


    public void OnEvent(int eventType, float value = 0.0f) {
    }

    public void Initialize() {
        
    }
    
    internal bool IsActionPlaying() {
        return m_currentAction != null;
    }

    private void Awake() {
        m_entity = new Entity(0, 0);
        m_entity.View = this;

        var actorComponent = new ActorComponent(m_entity);
        m_entity.MainComponent = actorComponent;

        m_actor = m_entity.GetComponent<ActorComponent>();

        // Actions are copied in list order, but lookups by name still search the serialized
        // Actions list through GetAction.
        foreach (var action in Actions) {
            var actorAction = new ActorAction();
            actorAction.Definition = new ActorActionDefinition();
            actorAction.Definition.Duration = action.Duration;
            actorAction.Definition.Name = action.Name;

            m_actor.Actions.Add(actorAction);
        }

        int i = 0;
        foreach (var state in States) {
            var actorState = new ActorState();
            actorState.ID = i;
            actorState.Name = state.Name;
            m_actor.States.Add(actorState);
            i++;
        }

        // Needs at least one state with sprites. Starting on a random frame lets instances begin
        // at different points of the same loop.
        SetState(0);

        m_currentFrame = UnityEngine.Random.Range(0, m_currentState.Animation.Sprites.Count);
        ImageComponent.sprite = m_currentState.Animation.Sprites[m_currentFrame];
    }

    public Sprite GetFirstSprite() {
        return States[0].Animation.Sprites[0];
    }

    public void Start() {
        StartInternal();
    }

    public void AwakeEditor() {
        Awake();
    }

    public void UpdateEditor() {
        UpdateAnimation();
    }

    protected virtual void StartInternal() {

    }

    protected void UpdateAnimation() {
        if (m_currentAction != null) {
            // Example: a Duration of 2 with 4 sprites gives 0.5 per sprite, and a timer of 1.2
            // gives frame 2, or 4-1-2 = 1 when reversed.
            var spriteDuration = m_actor.CurrentAction.Definition.Duration / m_currentAction.Animation.Sprites.Count;

            var currentFrame = (int)(m_actor.CurrentAction.CurentTimer / spriteDuration);

            // Frames are clamped, so once the timer passes the duration the last sprite shown (the
            // first sprite when reversed) stays on screen.
            if (m_reverseAction) {
                currentFrame = m_currentAction.Animation.Sprites.Count - 1 - currentFrame;
                if (currentFrame < 0) {
                    currentFrame = 0;
                }
            } else {
                if (currentFrame >= m_currentAction.Animation.Sprites.Count) {
                    currentFrame = m_currentAction.Animation.Sprites.Count - 1;
                }
            }

            // The sprite is only reassigned when the index changes, not on every call.
            if (currentFrame != m_currentFrame) {
                m_currentFrame = currentFrame;
                if (m_currentAction.Animation.Sprites.Count > 0) {
                    ImageComponent.sprite = m_currentAction.Animation.Sprites[m_currentFrame];
                }
            }
        } else if (m_currentState != null) {
            // Loops through the state's sprites: a StateTimer of 1.3 at speed 10 with 4 sprites
            // gives 13 % 4 = frame 1.
            var currentFrame = (int)(m_actor.StateTimer * m_currentState.AnimationSpeed % m_currentState.Animation.Sprites.Count);

            if (currentFrame != m_currentFrame) {
                m_currentFrame = currentFrame;
                if (m_currentState.Animation.Sprites.Count > m_currentFrame && m_currentFrame >= 0) {
                    ImageComponent.sprite = m_currentState.Animation.Sprites[m_currentFrame];
                }
            }
        }
    }

    private ActorActionView GetAction(string name) {
        foreach (var action in Actions) {
            if (action.Name == name) {
                return action;
            }
        }
        return null;
    }

    internal void UpdateView() {
        m_entity.Update(Time.deltaTime);

        OnLateUpdate(Time.deltaTime);

        if (LinkedActorViews != null) {
            LinkedActorViews.ForEach((ActorView a) => {
                a.UpdateView();
            });
        }
    }

    public void OnLateUpdate(float elapsedTime) {
        if (!enabled) return;

        m_entity.Position = transform.position;

        UpdateAnimation();
    }

    internal bool HasAction(string name) {
        var action = GetAction(name);
        return action != null;
    }

    public void PlayAction(string name, bool reverse = false) {
        // This is set before any check, so it also applies to the running action when the call
        // returns early.
        m_reverseAction = reverse;

        var action = GetAction(name);
        if (action == null) {
            Debug.LogError("Can't find action " + name);
            return;
        }

        // A running action with a strictly higher Weight blocks the new one; an equal or lower
        // weight is replaced.
        if (m_currentAction != null && m_currentAction.Weight > action.Weight) {
            return;
        }

        m_actor.PlayAction(name);

        m_currentAction = GetAction(name);

        if (m_currentAction == null) {
            Debug.LogError("Can't find action " + name);
            return;
        }

        if (!reverse) {
            m_currentFrame = 0;

            if (m_currentAction.Animation.Sprites.Count > 0 && ImageComponent != null) {
                ImageComponent.sprite = m_currentAction.Animation.Sprites[0];
            }
        } else {
            // Returning here also skips the sound for the starting frame.
            if (m_currentAction.Animation.Sprites.Count == 0 || ImageComponent == null) {
                return;
            }

            m_currentFrame = m_currentAction.Animation.Sprites.Count - 1;
            ImageComponent.sprite = m_currentAction.Animation.Sprites[m_currentFrame];
        }

        // Sounds are only checked here, at the start of an action, so only those keyed to the
        // first frame shown will play.
        PlaySoundAtCurrentFrame();
    }

    private void PlaySoundAtCurrentFrame() {
        if (m_currentAction == null) {
            return;
        }

        foreach (var sound in m_currentAction.Sounds) {
            if (sound.Frame == m_currentFrame) {
                SoundsManager.PlaySound(sound.Sound);
            }
        }
    }

    public void EndAction() {
        m_currentFrame = -1;
        m_currentAction = null;
    }

    public float GetActionDuration(string name) {
        return m_actor.GetActionDuration(name);
    }

    public void SetState(string name) {
        m_actor.SetState(name);

        if (m_actor != null &&
           States != null &&
            States.Count > m_actor.CurrentStateID) {
            m_currentState = States[m_actor.CurrentStateID];

            // A running action keeps its frame; otherwise the state's first sprite is shown at
            // once.
            if (m_currentAction == null) {
                ImageComponent.sprite = m_currentState.Animation.Sprites[0];
            }
        }
    }

    public void SetState(int index) {
        // Unlike the name overload, this does not change the sprite; Awake sets it right after
        // calling this.
        m_actor.SetState(index);

        if (m_actor != null &&
           States != null &&
            States.Count > m_actor.CurrentStateID) {
            m_currentState = States[m_actor.CurrentStateID];
        }
    }

    public void Destroy() {
        Destroy(gameObject);
    }
}
